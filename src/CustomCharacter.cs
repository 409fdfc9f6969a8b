/*
 * Lays a dragged character into an empty sleeping area and undoes it again, driven by the
 * character's own PickController events. While the drag overlaps such a container,
 * HandleMouseDragCollHit snaps the character into place by type, mirrors it on the right side,
 * hides outfit, feet and gloves, and opens a bed's blanket. Leaving the area runs
 * HandleMouseDragNoCollHit, which restores all of these. The blanket field links the steps: a hit
 * sets it, acceptance reads it, and leaving the area clears it.
 */
using UnityEngine;

namespace Zalmera
{
	public class CustomCharacter : MonoBehaviour 
	{
	   
			public AudioClip sound1;
			private PickController pc;
			private CharController cc;
			private HandleSleepingCharacter blanket;
			private LimitingTheHose oxygenMask;
			/// <summary>
			/// Created only when sound1 is assigned, so it stays null otherwise and the acceptance
			/// sound is skipped.
			/// </summary>
			private AudioController ac1;

		void Start()
		{
			pc = GetComponent<PickController>();
			cc = GetComponent<CharController> ();
			pc.OnMouseDragCollHit += HandleMouseDragCollHit;
			pc.OnMouseDragNoCollHit += HandleMouseDragNoCollHit;
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnMouseDrag += HandleDrag;
			if (sound1) 
			{
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1,false, transform);
			}
		}
	 
			private void HandleMouseDragCollHit(Container cont)
			{
				// Only empty sleeping areas react; an occupied one leaves the character untouched.
				if (cont.tagName == TagName.SleepingArea && cont.IsEmpty)
				{
					if (cont.tag == "RightSideSleepingArea" && GetComponentInChildren<BubbleEmiting> ()) 
					{
						// Negative y mirrors the bubble emitter to match the flipped character on
						// the right side; leaving the area sets it back to 1.1.
						GetComponentInChildren<BubbleEmiting> ().transform.localScale = new Vector3 (GetComponentInChildren<BubbleEmiting> ().transform.localScale.x, -1.1f, GetComponentInChildren<BubbleEmiting> ().transform.localScale.z);
					}
					if (cc.CharType == CharController.CharacterType.MOM || cc.CharType == CharController.CharacterType.DAD) {
						cc.transform.position = cont.tag == "RightSideSleepingArea" ? cont.transform.position : cont.transform.position;
					}
					else if (cc.CharType == CharController.CharacterType.TEENBOY || cc.CharType == CharController.CharacterType.TEENGIRL) {
						// Teens sit 0.7 units off the container's position toward its side: a
						// right area at x 5 puts them at 5.7, a left one at 4.3. Children use 0.83
						// instead.
						cc.transform.position = cont.tag == "RightSideSleepingArea" ? cont.transform.position + new Vector3 (0.7f, 0f, 0f) : cont.transform.position + new Vector3 (-0.7f, 0f, 0f);
					}
					else if (cc.CharType == CharController.CharacterType.BOY || cc.CharType == CharController.CharacterType.GIRL) {
						cc.transform.position = cont.tag == "RightSideSleepingArea" ? cont.transform.position + new Vector3 (0.83f, 0f, 0f) : cont.transform.position + new Vector3 (-0.83f, 0f, 0f);
					}

					// The character takes the sleeping area's sorting order, so the container must
					// carry an OverriderSortOrder.
					GetComponent<PickController>().SetSortingOrderTo(cont.GetComponent<OverriderSortOrder>().sortingOrder, "S_PICK");
					if (cont.GetComponent<HandleSleepingCharacter>() != null)
					{
						blanket = cont.GetComponent<HandleSleepingCharacter>();
						if (blanket.isBed)
						{
							blanket.ActivateBlanket();
						}
					}
					if (cont.tag == "RightSideSleepingArea") {
						pc.transform.localScale = new Vector3 (1f, -1f, 1f);
					}
					// When a bandage or protective suit is worn, the outfit stays visible and only
					// stops accepting items; otherwise the whole outfit slot is hidden.
					if (cc.Outfit.container.GetComponentInChildren<Bandage> () == null
						&& cc.Outfit.container.GetComponentInChildren<ProtectiveSuit>() == null) {
						cc.Outfit.container.gameObject.SetActive (false);
					} else {
						cc.Outfit.container.DoNotAcceptAnything = true;
					}
					cc.Feet.container.transform.parent.gameObject.SetActive(false);
					if (cc.GetComponentInChildren<BoxingGlove>() != null)
					{
						foreach (BoxingGlove bg in cc.GetComponentsInChildren<BoxingGlove>())
						{
							bg.gameObject.SetActive(false);
						}
					}
				}

			}

			private void HandleMouseDragNoCollHit()
			{
				if (blanket != null)
				{
					if (blanket.isBed)
					{
						blanket.DisableBlanket();

					}
					if (GetComponentInChildren<BubbleEmiting> ()) 
					{
						GetComponentInChildren<BubbleEmiting> ().transform.localScale = new Vector3 (GetComponentInChildren<BubbleEmiting> ().transform.localScale.x, 1.1f, GetComponentInChildren<BubbleEmiting> ().transform.localScale.z);
					}
					if (cc.Outfit.container.GetComponentInChildren<Bandage> () == null
						&& cc.Outfit.container.GetComponentInChildren<ProtectiveSuit>() == null) {
						GetComponent<CharController>().Outfit.container.gameObject.SetActive (true);
					} else {
						cc.Outfit.container.DoNotAcceptAnything = false;
					}
					GetComponent<CharController>().Feet.container.transform.parent.gameObject.SetActive(true);
					// The true argument also finds gloves on inactive objects, which is needed
					// because the hit handler deactivated them; each glove is re-enabled at local
					// y -1.65.
					if (cc.GetComponentInChildren<BoxingGlove>(true) != null)
					{
						foreach (BoxingGlove bg in cc.GetComponentsInChildren<BoxingGlove>(true))
						{
							bg.gameObject.SetActive(true);
							bg.transform.localPosition = new Vector3(bg.transform.localPosition.x, -1.65f, bg.transform.localPosition.z);
						}
					}
				}
				// Scale is reset and blanket cleared even when no area was hit, so a later
				// acceptance no longer sees an old blanket.
				pc.transform.localScale = Vector3.one;
				blanket = null;
			}

			private void HandleWasAccepted(Container con)
			{
				if (con.tagName == TagName.SleepingArea && blanket != null && !blanket.isBed)
				{
					// The method is called by its name after 0.1 s, so renaming DontDisableMask
					// silently stops this call.
					Invoke ("DontDisableMask", .1f);
				}
				if (con.tagName == TagName.SleepingArea)
				{
					if (con.GetComponentInParent<FireAmbulanceTruck>() == null && ac1 != null) {
						ac1.Play ();
					}
					// The feet object is switched on only around the glove discard and then off
					// again, so it stays hidden after acceptance.
					GetComponent<CharController>().Feet.container.transform.parent.gameObject.SetActive(true);
					if (GetComponentInChildren<BoxingGlove>() != null)
					{
						GetComponentInChildren<BoxingGlove>().Discard();
					}
					GetComponent<CharController>().Feet.container.transform.parent.gameObject.SetActive(false);
				}
			}

			private void HandleDrag()
			{
				if (GetComponentInChildren<LimitingTheHose>() != null) {
					oxygenMask = GetComponentInChildren<LimitingTheHose>();
					// Detaches the mask from the container holding it and hands it back to its
					// socket.
					oxygenMask.GetComponentInParent<Container>().Discard(oxygenMask.GetComponent<PickController>());
					oxygenMask.socket.Receive (oxygenMask.GetComponent<PickController> ());
					oxygenMask.socket.Receive (oxygenMask.GetComponent<PickController> ());
				}
			}

			private void DontDisableMask()
			{
				// Requires a MaskOnChar child that carries both a Container and an
				// OverriderSortOrder.
				GetComponentInChildren<MaskOnChar>().GetComponent<Container>().DoNotAcceptAnything = false;
				GetComponentInChildren<MaskOnChar>().GetComponent<OverriderSortOrder>().sortingOrder = 951;
			}
	}
}
