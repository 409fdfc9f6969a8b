/*
 * Animates a trash can lid that opens or closes over half a second when the can is clicked. The
 * lid also shuts and reopens when the can's child Container receives an object. Each animation is
 * a coroutine that starts after the caller disables the can's BoxCollider2D, so clicks cannot
 * overlap it, and enables the collider again at the end.
 */
using System.Collections;
using UnityEngine;

namespace Zalmera
{
    public class TrashCan : MonoBehaviour
    {
        public Transform trashCanTop;
        public AudioClip sound1, sound2;

        private PickController pc;
        private Container con;
        private bool isClosed = false;
        private bool isCalledFromCon = false;
        private float angle;
        private AudioController ac1, ac2;

        private void Start()
        {
            pc = GetComponent<PickController>();
            con = GetComponentInChildren<Container>();
            con.OnReceivedObject += HandleReceivedObject;
            pc.OnMouseDown += HandleMouseDown;
            // Both controllers are created only when both clips are assigned; the coroutines check
            // for null before playing.
            if (sound1 && sound2)
            {
                ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1, false, transform);
                ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1, false, transform);
            }
        }

        private void HandleReceivedObject(PickController pck)
        {
            if (!isClosed)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(CloseTrashCan());
                // Set after StartCoroutine yet still in time, because the flag is read only after
                // the close loop has run for half a second. isClosed is left unchanged since the
                // lid ends open again.
                isCalledFromCon = true;
            }
        }

        private void HandleMouseDown()
        {
            if (isClosed)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(OpenTrashCan());
                isClosed = !isClosed;
            }
            else
            {
                GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(CloseTrashCan());
                isClosed = !isClosed;
            }
        }

        IEnumerator OpenTrashCan()
        {
            float endTime = Time.time + 0.5f;
            float minAngle = 0;
            float maxAngle = -38;
            if (ac1 != null) ac1.Play();
            while (Time.time <= endTime)
            {
                // t runs from 0 at the start to 1 at endTime. A quarter second in, 1 - 0.25 * 2
                // gives 0.5 and an angle of -19.
                angle = Mathf.LerpAngle(minAngle, maxAngle, 1 - (endTime - Time.time) * 2);
                trashCanTop.eulerAngles = new Vector3(0, 0, angle);
                yield return null;
            }
            GetComponent<BoxCollider2D>().enabled = true;
        }

        IEnumerator CloseTrashCan()
        {
            float endTime = Time.time + 0.5f;
            float minAngle = -38;
            float maxAngle = 0;
            if (ac2 != null) ac2.Play();
            while (Time.time <= endTime)
            {
                angle = Mathf.LerpAngle(minAngle, maxAngle, 1 - (endTime - Time.time) * 2);
                trashCanTop.eulerAngles = new Vector3(0, 0, angle);
                yield return null;
            }
            GetComponent<BoxCollider2D>().enabled = true;
            // A lid closed because an object arrived reopens straight away, keeping the collider
            // off for the whole close-then-open sequence.
            if (isCalledFromCon)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                isCalledFromCon = false;
                StartCoroutine(OpenTrashCan());
            }
        }
    }
}
