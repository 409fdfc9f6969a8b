/*
 * Fades the object's child sprite out over five seconds after a short delay, then calls
 * SelfDestroy on its PickController. Disabling the object stops the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera {
    public class IceSelfDestroyed : MonoBehaviour {

        void OnEnable() {
            StartCoroutine(InvokeSelfDestroy(gameObject));
        }

        void OnDisable() {
            StopAllCoroutines();
        }

        IEnumerator InvokeSelfDestroy(GameObject gameobj) {
            yield return new WaitForSeconds(0.1f);

            float endTime = Time.time + 5.0f;

            while (Time.time <= endTime) {
                // Alpha is (endTime - now) * 0.2, so it falls from 1.0 to 0 across the 5 seconds;
                // with 2.5 s left it is 0.5.
                gameobj.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, 0 + (endTime - Time.time) * 0.2f);
                yield return null;
            }
             gameobj.GetComponent<PickController>().SelfDestroy();
        }
    }
}
