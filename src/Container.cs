/*
 * A place that takes pickable objects: a hand, a body slot, a shelf, a bed, a socket. The
 * PickController finds it under the dropped object (layer L_INTERACT) and calls Receive; pressing an
 * object that sits in it calls Remove; scripts throw an object out with Discard.
 * Receive parents the object here, places it and holds it still (kinematic), then calls
 * pc.TriggerWasAccepted and raises OnReceivedObject. Placing: a hand (CharHandL/CharHandR) puts the
 * object at the pc's HoldingOffsetX/Y; a container that takes several objects keeps the x where the
 * object was dropped and sets y to dropPoint.y; any other container puts it at dropPoint. Receiving
 * an object that is already held here does nothing, and DoNotAcceptAnything refuses every object.
 * Remove raises OnRemovedObject and pc.TriggerWasRemoved (the PickController unparents afterwards).
 * Discard unparents the object keeping its world position and lets it fall, then calls
 * pc.TriggerWasDiscarded and raises OnDiscardObject only (no remove events).
 * Every container lists itself in GameManager.allContainers from Start until it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
	[RequireComponent(typeof(BoxCollider2D))]
	public class Container : MonoBehaviour
	{
		public TagName tagName;
		public bool AcceptMultipleObj;
		public bool DoNotAcceptAnything;
		public Vector2 dropPoint;

		public System.Action<PickController> OnReceivedObject;
		public System.Action<PickController> OnRemovedObject;
		public System.Action<PickController> OnDiscardObject;

		/// <summary>
		/// The objects accepted by Receive and not yet removed or discarded.
		/// </summary>
		private List<PickController> held = new List<PickController>();

		public bool IsEmpty
		{
			get { return transform.childCount == 0; }
		}

		void Start()
		{
			if (GameManager.Instance != null && !GameManager.Instance.allContainers.Contains(this))
				GameManager.Instance.allContainers.Add(this);
		}

		void OnDestroy()
		{
			if (GameManager.Instance != null)
				GameManager.Instance.allContainers.Remove(this);
		}

		public void Receive(PickController pc)
		{
			if (pc == null)
				return;

			if (DoNotAcceptAnything)
				return;

			if (pc.transform.parent == transform && held.Contains(pc))
				return;

			pc.transform.SetParent(transform);
			Place(pc);

			Rigidbody2D body = pc.GetComponent<Rigidbody2D>();
			if (body != null)
			{
				body.isKinematic = true;
				body.velocity = Vector2.zero;
			}

			held.Remove(pc);
			held.Add(pc);

			pc.TriggerWasAccepted(this);

			// A listener of the object may have thrown it out again.
			if (!held.Contains(pc))
				return;

			if (OnReceivedObject != null)
				OnReceivedObject(pc);
		}

		public void Remove(PickController pc)
		{
			if (pc == null)
				return;

			held.Remove(pc);

			if (OnRemovedObject != null)
				OnRemovedObject(pc);

			pc.TriggerWasRemoved(this);
		}

		public void Discard(PickController pc)
		{
			if (pc == null)
				return;

			held.Remove(pc);

			pc.transform.SetParent(null);

			Rigidbody2D body = pc.GetComponent<Rigidbody2D>();
			if (body != null)
				body.isKinematic = false;

			pc.TriggerWasDiscarded(this);

			if (OnDiscardObject != null)
				OnDiscardObject(pc);
		}

		void Place(PickController pc)
		{
			// A little in front of the container, so the object draws over it when the orders tie.
			const float z = -0.01f;

			if (tagName == TagName.CharHandL || tagName == TagName.CharHandR)
				pc.transform.localPosition = new Vector3(pc.HoldingOffsetX, pc.HoldingOffsetY, z);
			else if (AcceptMultipleObj)
				pc.transform.localPosition = new Vector3(pc.transform.localPosition.x, dropPoint.y, z);
			else
				pc.transform.localPosition = new Vector3(dropPoint.x, dropPoint.y, z);
		}
	}
}
