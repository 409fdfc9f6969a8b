/*
 * A character: its type, its stance and its body slots, each slot holding the Container of that part
 * of the body. The stance follows where the character is put: accepted into a SittingArea it sits,
 * into a SleepingArea it sleeps, anywhere else (and when lifted out or thrown out) it stands.
 * ChangeStance raises OnChangeState and has the worn outfit (the Clothing on the Outfit slot's
 * container) redo its pose. Every character lists itself in GameManager.allCharacters from Start
 * until it is destroyed. Let go over the open characters strip of the bottom menu, a character goes
 * into it (MenuCanvas.AddIfOverUI).
 */
using System;
using UnityEngine;

namespace Zalmera
{
	public class CharController : MonoBehaviour
	{
		public enum CharacterType
		{
			MOM,
			DAD,
			TEENBOY,
			TEENGIRL,
			BOY,
			GIRL,
			BABYBOY,
			BABAYGIRL,
			BOYGIRLWITHBACKPACK,
			TEEN
		}

		public enum StanceTypes
		{
			STANDING,
			SITTING,
			SLEEPING
		}

		/// <summary>
		/// One place on the body where things are worn or held.
		/// </summary>
		[Serializable]
		public class BodySlot
		{
			public Container container;
		}

		public CharacterType CharType;
		public StanceTypes CurrentStance;
		public bool isDummy;

		/// <summary>
		/// Carries the Visibiliti that reports when the character comes into or leaves the view.
		/// </summary>
		public GameObject visibilityObject;

		public BodySlot LeftHand = new BodySlot();
		public BodySlot RightHand = new BodySlot();
		public BodySlot Feet = new BodySlot();
		public BodySlot Outfit = new BodySlot();
		public BodySlot Hair = new BodySlot();
		public BodySlot Hat = new BodySlot();
		public BodySlot Glasess = new BodySlot();
		public BodySlot Neck = new BodySlot();
		public BodySlot Mouth = new BodySlot();

		public Action<StanceTypes> OnChangeState;

		private PickController pc;

		void Start()
		{
			if (GameManager.Instance != null && !GameManager.Instance.allCharacters.Contains(this))
				GameManager.Instance.allCharacters.Add(this);

			pc = GetComponent<PickController>();
			if (pc != null)
			{
				pc.OnWasAccepted += HandleWasAccepted;
				pc.OnWasRemoved += HandleLeftContainer;
				pc.OnWasDiscarded += HandleLeftContainer;
				pc.OnMouseUp += HandleMouseUp;
				// A vehicle seat is no Container, so nothing reports the character leaving it: lifted, it stands.
				pc.OnMouseDown += delegate { HandleLeftContainer(null); };
			}
		}

		void OnDestroy()
		{
			if (GameManager.Instance != null)
				GameManager.Instance.allCharacters.Remove(this);
		}

		void HandleWasAccepted(Container con)
		{
			StanceTypes stance = StanceTypes.STANDING;
			if (con.tagName == TagName.SittingArea)
				stance = StanceTypes.SITTING;
			else if (con.tagName == TagName.SleepingArea)
				stance = StanceTypes.SLEEPING;

			if (stance != CurrentStance)
				ChangeStance(stance);
		}

		// Let go over the open characters strip, the character goes back into the menu.
		void HandleMouseUp()
		{
			MenuCanvas.Instance.AddIfOverUI(gameObject, MenuLayout.LayoutType.CharactersLayout, 0f);
		}

		void HandleLeftContainer(Container con)
		{
			if (CurrentStance != StanceTypes.STANDING)
				ChangeStance(StanceTypes.STANDING);
		}

		public void ChangeStance(StanceTypes stance)
		{
			CurrentStance = stance;

			if (OnChangeState != null)
				OnChangeState(stance);

			if (Outfit != null && Outfit.container != null)
			{
				Clothing clothing = Outfit.container.GetComponent<Clothing>();
				if (clothing != null)
					clothing.StanceChanged();
			}
		}

		/// <summary>
		/// Has the visibility object report again whether the character is in view, for listeners
		/// that joined while it was away (the menu and the missions place characters anew).
		/// </summary>
		public void ResetVis()
		{
			if (visibilityObject == null)
				return;

			visibilityObject.SetActive(true);
			Visibiliti vis = visibilityObject.GetComponent<Visibiliti>();
			if (vis != null)
				vis.Notify();
		}
	}
}
