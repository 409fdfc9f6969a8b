/*
 * Moves a character received by the Container 6.5 units down (toHallway) or up over 0.5 s, then
 * switches to the Hallway or Helipad scene and drops the character in with gravity. During the
 * move, the character's collider is off, lace is off on the helipad path, and both dummyPick
 * objects are active; these are restored after another 0.5 s. Menu layouts are hidden at the
 * start, and after the scene switch the camera drops by menuHeight if the menu was restored or is
 * visible.
 */
using System.Collections;
using UnityEngine;

namespace Zalmera
{
    public class SlideToHallway : MonoBehaviour
    {
        /// <summary>
        /// Chooses the route: true slides down to the Hallway, false slides up to the Helipad.
        /// </summary>
        public bool toHallway = true;

        public EdgeCollider2D poleCollider;

        public Transform came;
        public BoxCollider2D lace;

        public Transform dummyPick;
        public Transform dummyPickOtherRoom;

        private Container cont;

        void Start()
        {
            cont = GetComponent<Container>();
            cont.OnReceivedObject += HandleReceivedObject;
        }

        void HandleReceivedObject(PickController pc)
        {
            // The character's collider stays disabled until the coroutine ends, so it can't be
            // picked up mid-move.
            pc.GetComponent<BoxCollider2D>().enabled = false;
            dummyPick.gameObject.SetActive(true);
            dummyPickOtherRoom.gameObject.SetActive(true);
            if(MenuCanvas.Instance.MenuIsActive)
            {
                MenuCanvas.Instance.HideLayouts();
            }
            if (toHallway)
            {
                StartCoroutine(MoveCharToHallway(pc));
            }
            else
            {
                lace.enabled = false;
                StartCoroutine(MoveCharToHelipad(pc));
            }
        }

        private IEnumerator MoveCharToHallway(PickController pc)
        {
            float endTime = Time.time + 0.5f;
            Vector3 startPos = pc.transform.position;
            // The end z comes from this object's local z, not from the character.
            Vector3 endPos = new Vector3(pc.transform.position.x, pc.transform.position.y - 6.5f, transform.localPosition.z);
            while (Time.time <= endTime)
            {
                // The lerp factor is 1 minus twice the remaining time. For example, 0.2 s left
                // gives 0.6, and 0 s left gives 1. The loop stops once Time.time passes endTime,
                // so the last step may fall short of endPos.
                pc.transform.position = Vector3.Lerp(startPos, endPos, 1.0f - (endTime - Time.time) * 2.0f);
                yield return null;
            }
            ScreenManager.Instance.GoToScene(Scene.Type.Hallway, 1f);
            // Restore() is called first; when it returns true, IsVisible is not evaluated.
            if (MenuCanvas.Instance.Restore() || MenuCanvas.Instance.IsVisible)
            {
                came.position -= new Vector3(0, MenuCanvas.Instance.menuHeight, 0);
            }
            // Places the character at a fixed world position of x 390.68, y 16.32, keeping its z.
            pc.transform.position = new Vector3(390.68f , 16.32f , pc.transform.position.z);
            // Releases the character from this container only after it has been placed in the
            // hallway.
            cont.Discard(pc);
            // Gravity is 3 for the first 0.5 s, then 12 once the character has settled.
            pc.GetComponent<Rigidbody2D>().gravityScale = 3f;
            yield return new WaitForSeconds(0.5f);
            pc.GetComponent<Rigidbody2D>().gravityScale = 12f;
            pc.GetComponent<BoxCollider2D>().enabled = true;
            dummyPick.gameObject.SetActive(false);
            dummyPickOtherRoom.gameObject.SetActive(false);
            pc.SetSpritesSortingOrders();
        }

        private IEnumerator MoveCharToHelipad(PickController pc)
        {
            float endTime = Time.time + 0.5f;
            Vector3 startPos = pc.transform.position;
            Vector3 endPos = new Vector3(pc.transform.position.x, pc.transform.position.y + 6.5f, transform.localPosition.z);
            while (Time.time <= endTime)
            {
                pc.transform.position = Vector3.Lerp(startPos, endPos, 1.0f - (endTime - Time.time) * 2.0f);
                yield return null;
            }
            ScreenManager.Instance.GoToScene(Scene.Type.Helipad, 1f);
            if (MenuCanvas.Instance.Restore() || MenuCanvas.Instance.IsVisible)
            {
                came.position -= new Vector3(0, MenuCanvas.Instance.menuHeight, 0);
            }
            // Parents the character to the pole and places it 2.5 units above the pole's origin.
            pc.transform.SetParent(poleCollider.transform);
            pc.transform.localPosition = new Vector3(0f, 2.5f, pc.transform.localPosition.z);
            pc.SetSpritesSortingOrders();
            // Makes the body non-kinematic so the gravity scales below take effect.
            pc.GetComponent<Rigidbody2D>().isKinematic = false;
            pc.GetComponent<Rigidbody2D>().gravityScale = 3f;
            yield return new WaitForSeconds(0.5f);
            pc.GetComponent<Rigidbody2D>().gravityScale = 12f;
            pc.GetComponent<BoxCollider2D>().enabled = true;
            lace.enabled = true;
            dummyPick.gameObject.SetActive(false);
            dummyPickOtherRoom.gameObject.SetActive(false);
        }
    }
}
