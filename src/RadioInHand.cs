/*
 * Swaps a radio's sprite, rotation, position and collider when it is pressed, released, placed in
 * a character's hand, removed or discarded, driven by PickController events wired in Start. inHand
 * is set when a hand container accepts the radio and cleared on removal or discard; it decides
 * whether mouse-up returns the radio to the resting 90° tilt. Two AudioControllers play the sounds
 * for entering and leaving a hand, and a random voice clip plays for non-dummy characters.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Zalmera{
	public class RadioInHand : MonoBehaviour {
	
		public Sprite inHandSprite;
		public Transform tr;

		[Header("BoxCollider Settings")]
		public BoxColliderSize DefaultSize;
		public BoxColliderSize OnClickSize;
		public AudioClip sound1;
		public AudioClip sound2;
		public List<AudioClip> handSounds;

		private PickController pc;
		private SpriteRenderer sr;
		private Sprite defaultSprite;
		private bool inHand;

		private AudioController ac1;
		private AudioController ac2;



		void Start () {
			pc = GetComponent<PickController>();
			sr = GetComponentInChildren<SpriteRenderer>();
			defaultSprite = sr.sprite;

			// Objects not under a CharController start lying at 90 degrees; inside one, the
			// existing rotation is kept.
			if (GetComponentInParent<CharController>() == null)
			{
				tr.localRotation = Quaternion.Euler(0, 0, 90);
			}
			
		
			pc.OnMouseDown += HandleMouseDown;
			pc.OnMouseUp += HandleMouseUp;
			
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnWasRemoved += HandleWasRemoved;
			pc.OnWasDiscarded += HandleWasDiscarded;

			if (sound1 && sound2)
			{
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, this.transform, true);
				ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false, this.transform, true);
			}
		}
		
		private void HandleWasAccepted (Container con)
		{
			if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
			{
				sr.sprite = inHandSprite;
				if (ac1 != null) ac1.Play();
				if (!con.GetComponentInParent<CharController>().isDummy)
				{
					if (con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOYGIRLWITHBACKPACK ||
					    con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY ||
					    con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOY)
					{
						// Integer Random.Range excludes its upper bound, so boy types get index 0,
						// 1 or 2 and other types 4, 5 or 6; handSounds needs at least seven clips.
						SoundManager.Instance.Play(SoundManager.SoundType.Effect, handSounds[Random.Range(0, 3)].name, 1f, false, false, true, 0f, this.transform, true);
					}
					else
					{
						SoundManager.Instance.Play(SoundManager.SoundType.Effect, handSounds[Random.Range(4, 7)].name, 1f, false, false, true, 0f, this.transform, true);
					}
				}
				if (con.tagName == TagName.CharHandL)
				{
					tr.localRotation = Quaternion.Euler(0,0,-25);
					// The left hand tilts -25° and shifts +0.2 on x; the right hand mirrors both
					// signs.
					transform.localPosition = new Vector3(0.2f,0.19f,0f);
				}
				if (con.tagName == TagName.CharHandR)
				{
					tr.localRotation = Quaternion.Euler(0,0,25);
					transform.localPosition = new Vector3(-0.2f,0.19f,0f);
				}
				
				inHand = true;
			}
		}
		private void HandleWasRemoved (Container con)
		{
			if (con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
			{
				sr.sprite = defaultSprite;
				if (ac2 != null) ac2.Play();
				tr.localRotation = Quaternion.Euler(0,0,0);
				inHand = false;
			}
		}	
		private void HandleMouseDown ()
		{
			
			// Pressing straightens the radio and switches to the click-size collider while it is
			// dragged.
			tr.localRotation = Quaternion.Euler(0,0,0);
			GetComponent<BoxCollider2D>().size = OnClickSize.size;
			GetComponent<BoxCollider2D>().offset = OnClickSize.offset;
		}

		private void HandleMouseUp ()
		{
			// A radio held in a hand keeps its hand tilt and click collider after release.
			if (!inHand)
			{
				tr.localRotation = Quaternion.Euler(0,0,90);
				GetComponent<BoxCollider2D>().size = DefaultSize.size;
				GetComponent<BoxCollider2D>().offset = DefaultSize.offset;
			}
		}
		
		/// <summary>
		/// Discard restores every resting setting at once, whichever container the radio came from.
		/// </summary>
		private void HandleWasDiscarded (Container con)
		{
			sr.sprite = defaultSprite;
			GetComponent<BoxCollider2D>().size = DefaultSize.size;
			GetComponent<BoxCollider2D>().offset = DefaultSize.offset;
			tr.localRotation = Quaternion.Euler(0,0,90);
			inHand = false;
		}

		[System.Serializable] 
		public class BoxColliderSize {
			public Vector2 offset;
			public Vector2 size;     
		}
	}
}
