/*
 * Keeps objects placed in the sibling Container within the width of the container's BoxCollider2D,
 * and discards any whose sprite height is too tall for it. A Flashlight dropped into a Locker is
 * ignored. An object holding a RadioInHand also has its first child rotated 90 degrees about z.
 */
using UnityEngine;

namespace Zalmera
{
    public class ContainerSlipping : MonoBehaviour
    {
        /// <summary>
        /// Extra height allowed on top of the collider height before a received object is
        /// discarded.
        /// </summary>
        public float increaseLimitHeight;

        private Container con;

        void Start()
        {
            con = GetComponent<Container>();
            con.OnReceivedObject += HandleReceived;
        }

        void HandleReceived(PickController pc)
        {
            if(pc.tag == "Flashlight" && con.tagName == TagName.Locker)
            {
                return;
            }
            // The table edges come from the collider size centred on the transform position;
            // collider offset and scale are not used.
            float leftTable = con.transform.position.x - con.GetComponent<BoxCollider2D>().size.x / 2;
            float rightTable = con.transform.position.x + con.GetComponent<BoxCollider2D>().size.x / 2;

            if(pc.GetComponent<RadioInHand>() != null)
            {
                pc.transform.GetChild(0).localRotation = Quaternion.Euler(0 , 0 , 90f);
            }

            float objLeft, ObjRight;
            Vector4 temp = pc.CalculateSpritesBound();
            // Both object edges are the object's x minus the first two components returned by
            // CalculateSpritesBound.
            objLeft = pc.transform.position.x - temp.x;
            ObjRight = pc.transform.position.x - temp.y;

            // Only one side is corrected per receipt: the left check wins when both sides
            // overflow.
            if(objLeft < leftTable)
            {
                pc.transform.position += new Vector3(leftTable - objLeft , 0 , 0);
            }
            else if(ObjRight > rightTable)
            {
                pc.transform.position -= new Vector3(ObjRight - rightTable , 0 , 0);
            }
            // Height is |z| + |w| of the bounds. For example, 0.8 + 0.7 = 1.5 exceeds a collider
            // height of 1.2 plus an increaseLimitHeight of 0.2 = 1.4, so the object is discarded.
            if(Mathf.Abs(temp.z) + Mathf.Abs(temp.w) > con.GetComponent<BoxCollider2D>().size.y + increaseLimitHeight)
            {
                con.Discard(pc);
                pc.oneTimeSound = true;
            }
        }
    }
}
