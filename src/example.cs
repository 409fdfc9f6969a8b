/*
 * Moves a rope end to this object's position. After a release it does this every 0.02 s for 1.5 s,
 * and on hitting the ground it moves the rope, stops following and moves it again.
 */
using UnityEngine;
using System.Collections;

namespace Zalmera
{
    public class example : MonoBehaviour {        
        public RopeController rc;
        PickController pc;

        public void Awake()
        {
            pc = GetComponent<PickController>();
            pc.OnMouseUp += new System.Action(HandleUp);
            pc.OnHitGround += new System.Action<Collision2D>(HandleGround);
        }

        private void HandleGround(Collision2D col)
        {           
            rc.MoveRope(transform.position);
            // The rope is moved both before and after stopping, so its last position matches the
            // landing point.
            StopAllCoroutines();
            rc.MoveRope(transform.position);
        }

        public void HandleUp()
        {
            StartCoroutine(follow());            
            // Following ends after 1.5 s even if the object has not landed.
            Invoke("stopCoroutines", 1.5f);
        }

        /// <summary>
        /// Each call moves the rope, waits 0.02 s and starts itself again, so it runs until the
        /// coroutines are stopped.
        /// </summary>
        IEnumerator follow()
        {
            rc.MoveRope(transform.position);
            yield return new WaitForSeconds(0.02f);
            StartCoroutine(follow());
        }

        void stopCoroutines()
        {
            StopAllCoroutines();
        }
    }

}
