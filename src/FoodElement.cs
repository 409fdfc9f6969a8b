/*
 * Food or drink that is shown in stages and eaten at a character's mouth. Each stage is a sprite in
 * foodStates, shown on foodSprite by SetStageto. Brought to a mouth container (TagName.CharMouth)
 * it takes one bite each time it is dragged over the mouth or dropped on it, and raises OnConsumed
 * after every bite so that the item can refit its colliders and bounds (Bbq, Chocolatte,
 * PolygonColliderFixConsumed, Glass, CoffeeCup). Food counts its stages up from FoodState.Whole (0);
 * a bite at the last stage eats the rest and the item destroys itself. A drink (countDown) counts
 * its liquid up from empty at 0 as it is filled (Glass, Bottle, CoffeeGlass), so a sip lowers the
 * stage and an empty cup stays. A disabled FoodElement is raw (Bbq, Grill, MicrowavePower enable it
 * when cooked) and cannot be eaten.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera
{
	public class FoodElement : MonoBehaviour
	{
		/// <summary>
		/// Stage numbers compared with currentState as ints.
		/// </summary>
		public static class FoodState
		{
			public const int Whole = 0;
		}

		public List<Sprite> foodStates = new List<Sprite> ();
		public int currentState = FoodState.Whole;
		/// <summary>
		/// Carries the SpriteRenderer that shows the stage; defaults to the first SpriteRenderer in
		/// the children.
		/// </summary>
		public GameObject foodSprite;
		/// <summary>
		/// True for drinks: stages count the liquid (0 empty), a sip lowers the stage and the cup
		/// is kept when empty.
		/// </summary>
		public bool countDown;

		public System.Action OnConsumed;

		PickController pc;
		/// <summary>
		/// Set once a bite was taken at the mouth during this touch; cleared when the item leaves
		/// the mouth, is pressed again or released, so one pass over the mouth is one bite.
		/// </summary>
		bool atMouth;

		void Awake ()
		{
			if (foodSprite == null) {
				SpriteRenderer sr = GetComponentInChildren<SpriteRenderer> (true);
				if (sr != null)
					foodSprite = sr.gameObject;
			}

			// Subscribed in Awake, before the items' own Start handlers, so that a handler of the
			// same drag (Cake) already sees the new stage.
			pc = GetComponent<PickController> ();
			if (pc != null) {
				pc.OnMouseDragCollHit += HandleMouseDragCollHit;
				pc.OnMouseDragNoCollHit += HandleLeftMouth;
				pc.OnMouseUpCollHit += HandleMouseUpCollHit;
				pc.OnMouseDown += HandleLeftMouth;
				pc.OnMouseUp += HandleLeftMouth;
			}
		}

		void OnDestroy ()
		{
			if (pc != null) {
				pc.OnMouseDragCollHit -= HandleMouseDragCollHit;
				pc.OnMouseDragNoCollHit -= HandleLeftMouth;
				pc.OnMouseUpCollHit -= HandleMouseUpCollHit;
				pc.OnMouseDown -= HandleLeftMouth;
				pc.OnMouseUp -= HandleLeftMouth;
			}
		}

		public void SetStageto (int stageNr)
		{
			currentState = stageNr;
			if (foodSprite == null || foodStates == null || stageNr < 0 || stageNr >= foodStates.Count)
				return;

			SpriteRenderer sr = foodSprite.GetComponent<SpriteRenderer> ();
			if (sr != null)
				sr.sprite = foodStates [stageNr];
		}

		void HandleMouseDragCollHit (Container cont)
		{
			if (cont.tagName != TagName.CharMouth) {
				atMouth = false;
				return;
			}
			if (atMouth)
				return;
			atMouth = true;
			Bite ();
		}

		void HandleMouseUpCollHit (Container cont)
		{
			// A drop on the mouth bites only if this touch has not bitten on the way in.
			if (cont.tagName == TagName.CharMouth && !atMouth) {
				atMouth = true;
				Bite ();
			}
		}

		void HandleLeftMouth ()
		{
			atMouth = false;
		}

		/// <summary>
		/// One bite or sip. Raw food (disabled) and an empty drink are refused.
		/// </summary>
		public void Bite ()
		{
			if (!enabled)
				return;

			if (countDown) {
				if (currentState <= 0)
					return;
				SetStageto (currentState - 1);
				TriggerConsumed ();
				return;
			}

			int lastStage = foodStates != null ? foodStates.Count - 1 : 0;
			if (currentState < lastStage) {
				SetStageto (currentState + 1);
				TriggerConsumed ();
				return;
			}

			TriggerConsumed ();
			EatenUp ();
		}

		void EatenUp ()
		{
			if (pc != null) {
				// The item goes while it may still be held, so the touch lets go of it.
				if (InputManager.Instance != null && InputManager.Instance.TopMost == pc)
					InputManager.Instance.TopMost = null;
				pc.SelfDestroy ();
			} else {
				Destroy (gameObject);
			}
		}

		void TriggerConsumed ()
		{
			if (OnConsumed != null)
				OnConsumed ();
		}
	}
}
