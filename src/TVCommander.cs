/*
 * Turns the TV on and off by tapping the screen and passes arrow taps to the video player as
 * previous and next.
 */
using UnityEngine;

namespace Zalmera { 
	public class TVCommander : MonoBehaviour {
		public DHEVideoPlayer videoPlayer;
		public PickController leftArrow;
		public PickController rightArrow;
		public bool tvOn;

		PickController pc;
		bool clickedArrows;
		bool firstClick = true;

		void Start () {
			pc = GetComponent<PickController>();
			pc.OnMouseDown += HandleMouseDownScreen;
			leftArrow.OnMouseDown += HandleMouseDownLeft;
			rightArrow.OnMouseDown += HandleMouseDownRight;
		}

		public void HandleMouseDownScreen() {
			if(!tvOn){
				pc.MainSprite.enabled = false;
				tvOn = !tvOn;
				// The first power-on calls Play. Later power-ons call Play again if an arrow was
				// pressed since the last toggle, and otherwise call UnPause to resume.
				if(firstClick){
					videoPlayer.Play();
					firstClick = false;
				}else if(clickedArrows){
					videoPlayer.Play();
				}else{
					videoPlayer.UnPause();
				}
				clickedArrows = false;
			}else{
				clickedArrows = false;
				pc.MainSprite.enabled = true;
				tvOn = !tvOn;
				videoPlayer.Pause();
			}
		}

		void HandleMouseDownLeft(){
			// The current on state is passed along, and the flag makes the next power-on call Play
			// rather than UnPause.
			videoPlayer.Previous(tvOn);
			clickedArrows = true;
		}

		void HandleMouseDownRight(){
			videoPlayer.Next(tvOn);
			clickedArrows = true;
		}
	}
}
