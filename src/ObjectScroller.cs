/*
 * Pages through objects one at a time. A button press puts the neighbouring object one
 * slideDistance beside the current one, activates it, and starts Scroll. Scroll slides both over
 * slideTime, deactivates the old one and updates activeSet. preventClick blocks presses until the
 * slide ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Zalmera {
public class ObjectScroller : MonoBehaviour {

		public PickController rightButton; // right button as refrence to swtich UI
		public PickController leftButton;// left button as refrence to swtich UI
		public float slideDistance; // how much objects should shift position
		public float slideTime; // how much time objets should shift
		public List<GameObject> objects; // objects to be scrolled
		public bool loop; // should the scroll loop
		public int activeSet; //the prime set that should be active by default

		GameObject next;
		GameObject current;
		bool preventClick;
		void Start () {

			rightButton.OnMouseDown += HandleRightButton;
			leftButton.OnMouseDown += HandleLeftButton;
			foreach (GameObject obj in objects) {
				obj.SetActive (false);
			}
			// Reset to 0 here, so the first list entry is shown first whatever the inspector
			// value.
			activeSet = 0;
			current = objects [activeSet];
			current.SetActive (true);


		}

		void HandleRightButton ()
		{
			// Without loop, the right button does nothing on the last entry.
			if (!loop && activeSet + 1 == objects.Count || preventClick)
				return;

			next = objects [loopCheck (activeSet + 1)];
			next.transform.position = objects [loopCheck (activeSet)].transform.position + new Vector3 (slideDistance, 0, 0);
			next.SetActive (true);
			StartCoroutine(Scroll(true));

		}
		void HandleLeftButton ()
		{
			if(!loop && activeSet-1==-1 || preventClick)
				return;

			
			next = objects[loopCheck(activeSet-1)];
			next.transform.position = objects[loopCheck(activeSet)].transform.position - new Vector3(slideDistance,0,0);
			next.SetActive(true);
			StartCoroutine(Scroll(false));
		}

		/// <summary>
		/// Wraps only one step past either end: with 4 objects and loop set, 4 becomes 0 and -1
		/// becomes 3.
		/// </summary>
		int loopCheck(int nr){
			if (loop) {
				if (nr >= objects.Count) {
					return 0;
				} else if (nr < 0) {
					return objects.Count-1;
				}
			}
			return nr;

		}
		/// <summary>
		/// slideLeft true moves both objects left, as the right button needs, since its next object
		/// starts on the right.
		/// </summary>
		IEnumerator Scroll(bool slideLeft){
			preventClick = true;
			Vector3 nextStartPos = next.transform.position;
			Vector3 currentStartPos = current.transform.position;
			Vector3 nextEndPos; 
			Vector3 currentEndPos;
			if(slideLeft){
				nextEndPos = nextStartPos - new Vector3(slideDistance,0,0);
				currentEndPos = currentStartPos - new Vector3(slideDistance,0,0);
			}else{
				nextEndPos = nextStartPos + new Vector3(slideDistance,0,0);
				currentEndPos = currentStartPos + new Vector3(slideDistance,0,0);
			}
			float endTime= Time.time+slideTime;
			while (Time.time<=endTime)
			{
				// The factor is 1 - remaining / slideTime, rising from 0 to 1; slideTime 0.5 with
				// 0.2 s left gives 0.6.
				next.transform.position = Vector3.Lerp(nextStartPos, nextEndPos, 1f - (endTime - Time.time) * (1f/slideTime));
				current.transform.position = Vector3.Lerp(currentStartPos, currentEndPos, 1f - (endTime - Time.time) * (1f/slideTime));
				yield return null;
			}
			// Snapping to the end positions corrects a last frame whose factor fell short of 1.
			next.transform.position = nextEndPos;
			current.transform.position = currentEndPos;
			current.SetActive(false);
			current = next;
			next = null;
			if(slideLeft){
				activeSet = loopCheck(activeSet + 1);
			}else{
				activeSet = loopCheck(activeSet-1);
			}
			preventClick = false;
			yield return null;
		}
	}
}
