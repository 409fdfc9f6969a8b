/*
 * Lets a 2D object be picked up, dragged and dropped into containers, and sets its draw order from
 * where it lands. MouseDown detaches the item from any Container and lifts its renderers to a drag
 * layer. It also turns off the colliders of containers it may not enter, and the matching MouseUp
 * call turns them back on through tempContainers. MouseDrag moves the item after the pointer,
 * clamped to the camera view, and stores the container under it in hitTarget, which MouseUp then
 * reads to decide whether to call Receive. After a drop, either the container takes over or the
 * trigger and collision callbacks finish the landing, play the drop sound once and re-sort. The
 * order is MouseDown, then MouseDrag on each frame, then MouseUp.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera {

	/// <summary>
	/// Awake and the drop and collision code use all three components, so Unity adds them whenever
	/// this script is attached.
	/// </summary>
	[RequireComponent (typeof (Rigidbody2D))]
	[RequireComponent (typeof (BoxCollider2D))]
	[RequireComponent (typeof (PolygonCollider2D))]
	public class PickController : MonoBehaviour {
		
		/// <summary>
		/// Raised in MouseUp when the last drag hit a container whose tag is in targetContainers,
		/// before Receive is considered.
		/// </summary>
		public System.Action<Container> OnMouseUpCollHit;
		/// <summary>
		/// Raised on each drag frame while over a listed container; neither this nor
		/// OnMouseDragNoCollHit fires when targetContainers is empty.
		/// </summary>
		public System.Action<Container> OnMouseDragCollHit;
		public System.Action OnMouseDragNoCollHit;
		public System.Action OnMouseDown;
		public System.Action OnMouseUp;
		public System.Action OnMouseDrag;
		/// <summary>
		/// Raised from OnTriggerStay2D once a dropped item has zero vertical velocity, with the
		/// collider it rests in.
		/// </summary>
		public System.Action<Collider2D> OnGround;
		/// <summary>
		/// Raised from OnCollisionEnter2D only for objects tagged "Collider".
		/// </summary>
		public System.Action<Collision2D> OnHitGround;
		public System.Action OnReset;
		public System.Action OnSelfDestroy;
		
		/// <summary>
		/// The three events below are raised by the matching TriggerWas methods, with the container
		/// passed in.
		/// </summary>
		public System.Action<Container> OnWasAccepted;
		public System.Action<Container> OnWasRemoved;
		public System.Action<Container> OnWasDiscarded;
		
		/// <summary>
		/// A character keeps its sorting layer while dragged, gets no finger lift, is re-sorted on
		/// every drag frame, has its scale set to one, and is not kept above the menu margin.
		/// </summary>
		public bool IsCharacter;
		/// <summary>
		/// When set, the mouse handlers skip moving, parenting and sorting; only sounds and events
		/// still run.
		/// </summary>
		public bool disableMove;
		/// <summary>
		/// On release, a parent object checks the point under its collider for the L_FREEZE layer
		/// to choose between staying put and falling.
		/// </summary>
		public bool isParentObject = true;
		/// <summary>
		/// A ball stays dynamic after OnCollisionEnter2D; other items turn kinematic again.
		/// </summary>
		public bool isBall;
		/// <summary>
		/// When set, MouseUp leaves the rigidbody's kinematic flag as it is.
		/// </summary>
		public bool hasForce;
		/// <summary>
		/// Largest upward lift added to the dragged position; fingerOffset climbs to this value.
		/// </summary>
		public float pickupOffset = 1f;

		public float HoldingOffsetY;
		public float HoldingOffsetX;
		public bool IgnoreSounds;
		
		/// <summary>
		/// Chooses the branch in SetSpritesSortingOrders: true sorts by screen height, false sorts
		/// by raycasting to the surface below.
		/// </summary>
		public bool onFreezeLayer { get; set; }

		public bool showBounds;

		public bool SortingOrderOnStart;

		public AudioClip PickupSound;
		public AudioClip DropSound;
		
		/// <summary>
		/// Awake gives it a default sound name that PickupSound's name replaces; DropSoundName is
		/// only set when DropSound is assigned.
		/// </summary>
		private string PickupSoundName;
		private string DropSoundName;
		
		[System.Serializable]
		public class TargetContainer
		{
			/// <summary>
			/// A container tag this item may be dropped into.
			/// </summary>
			public TagName tagName;
			/// <summary>
			/// When true, containers with this tag only raise the hover and drop events; Receive is
			/// not called.
			/// </summary>
			public bool onlyDetectHover;
		}
		public List<TargetContainer> targetContainers;


		public SpriteRenderer MainSprite;
		public SpriteRenderer[] SpritesObj { get; set; }
		public OverriderSortOrder[] OverWrite { get; set; }
		public Rigidbody2D RigidbodyObj { get; set; }
		public PolygonCollider2D PolyColliderObj { get; set; }
		public BoxCollider2D BoxColliderObj { get; set; }
		/// <summary>
		/// Local y of the polygon's lowest point plus the collider's y offset; it starts at 0, so
		/// it is never above the offset.
		/// </summary>
		public float PolyCollBasePoint { get; set;}

		/// <summary>
		/// Layers that SetSpritesSortingOrders raycasts down onto to find the surface under the
		/// item.
		/// </summary>
		public LayerMask interactLayers;
		/// <summary>
		/// Objects tagged "Collider" on these layers get their collisions with the polygon collider
		/// ignored.
		/// </summary>
		public LayerMask ignoredColliders;

		/// <summary>
		/// Both ends of the polygon's bottom edge: the min and max x, both at min y.
		/// </summary>
		private Vector2 boundsMin;
		private Vector2 boundsMax;
		
		private RaycastHit2D floor;
		/// <summary>
		/// Item position minus pointer position at grab time, so the item does not jump to the
		/// pointer; with the item at (2,3) and the pointer at (1.5,2) it is (0.5,1).
		/// </summary>
		private Vector3 clickOffset;
		private float fingerOffset;

		/// <summary>
		/// Last computed sorting order, also used to spread the children's z values.
		/// </summary>
		private int autoLayerOrder;
		
		/// <summary>
		/// Set on each drag frame and read by MouseUp, so a drop only targets a container if
		/// MouseDrag ran first.
		/// </summary>
		private RaycastHit2D hitTarget;
		/// <summary>
		/// Offsets from the transform: x to the right sprite edge, y to the left, z to the top, w
		/// to the bottom.
		/// </summary>
		Vector4 spritesBound;

		/// <summary>
		/// Armed by MouseUp when the item has no Container parent; OnTriggerStay2D clears it once
		/// the item settles, so the landing runs once.
		/// </summary>
		public bool checkTrigger;
		/// <summary>
		/// Climbs from 0 to 1 over about 0.1 s of dragging; the finger lift starts only when it
		/// reaches 1.
		/// </summary>
		private float delayTimeOffset;

		/// <summary>
		/// Cleared on each grab so only one of the trigger or collision handlers plays the drop
		/// sound.
		/// </summary>
		public bool oneTimeSound;
		/// <summary>
		/// Containers whose BoxCollider2D this item turned off during the drag, kept so they can be
		/// turned back on.
		/// </summary>
		private List<Container> tempContainers;

		private OverriderSortOrder[] allOverWriters;
		private Renderer[] allRenderers;

		/// <summary>
		/// Filled by DisablePick with only the colliders that were enabled, so EnablePick restores
		/// just those.
		/// </summary>
		private List<Collider2D> tmpCollList;

		/// <summary>
		/// Scale at Awake; restored when a container accepts or removes the item and its scale's z
		/// differs.
		/// </summary>
		private Vector3 baseScale;

		void Awake()
		{
			this.baseScale = transform.localScale;
			tmpCollList = new List<Collider2D>();
			checkTrigger = false;

			RigidbodyObj = GetComponent<Rigidbody2D>();
			PolyColliderObj = GetComponent<PolygonCollider2D>();
			BoxColliderObj = GetComponent<BoxCollider2D>();
			SpritesObj = GetComponentsInChildren<SpriteRenderer>(true);
			//Default
			RigidbodyObj.isKinematic = true;
			RigidbodyObj.fixedAngle = true;
			RigidbodyObj.gravityScale = 12f;
			RigidbodyObj.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

			BoxColliderObj.isTrigger = true;
			IgnoredColliders();


			if(PolyColliderObj != null) {
				CalculatePolyCollBasePoint();
			}

			// Forces the screen-height sorting branch for the first sort.
			if(SortingOrderOnStart) {
				onFreezeLayer = true;
				SetSpritesSortingOrders();
			}

			this.PickupSoundName = "General Pickup Sound 1";
			if (this.PickupSound != null) this.PickupSoundName = this.PickupSound.name;
			if (this.DropSound != null) this.DropSoundName = this.DropSound.name;
		}

		/// <summary>
		/// Example: points with y 0.5, -0.3 and -1.2 and an offset.y of 0.2 give -1.2 + 0.2 = -1.0.
		/// </summary>
		public void CalculatePolyCollBasePoint()
		{
			PolyCollBasePoint = 0;
			foreach (var point in PolyColliderObj.points)
			{
				if (point.y < PolyCollBasePoint)
					PolyCollBasePoint = point.y;
			}
			
			PolyCollBasePoint += PolyColliderObj.offset.y;
		}

		void OnEnable()
		{
			// Runs again on each enable, catching only the tagged objects that are active at that
			// moment.
			IgnoredColliders();
		}

		void OnDrawGizmosSelected()
		{
			// Editor only: selecting the object moves it to the L_PICK layer.
			gameObject.layer = LayerMask.NameToLayer("L_PICK");
		}

		//OnMouse-------------------------------------------------
		public void MouseDown()
		{
			// Clears any pending landing check from an earlier drop so it cannot fire mid-drag.
			this.checkTrigger = false;
			RecalculateBounds();
			allRenderers = GetComponentsInChildren<Renderer>(true);
			this.oneTimeSound = false;
			
			// Leaves the current container before the item is unparented below.
			if (transform.parent != null && transform.parent.GetComponent<Container>() != null)
				transform.parent.GetComponent<Container>().Remove(this);
			
			if(!disableMove)
			{
				if(!IsCharacter)
				{
					// Non-characters switch to the S_DRAG layer while held;
					// SetSpritesSortingOrders later sets them back to S_PICK.
					foreach(var render in allRenderers)
					{
						render.sortingLayerName = "S_DRAG";
					}
					
				}
				
				fingerOffset = 0;
				delayTimeOffset = 0;
				spritesBound = CalculateSpritesBound();
				// Kinematic so gravity does not fight the position set on each drag frame.
				RigidbodyObj.isKinematic = true;
				transform.SetParent(null);
				if (IsCharacter) {
					transform.localScale = Vector3.one;
				}
				clickOffset = (Vector2)transform.position - Utilities.MousePosition;
				// Turns off the containers this item may not enter, so the drag raycast only
				// reaches valid targets.
				NonTaggedContainers(true);
			}

			if (!this.IgnoreSounds)
				SoundManager.Instance.Play (SoundManager.SoundType.Effect, this.PickupSoundName);

			if(OnMouseDown != null)
				OnMouseDown();
			
			SetSoundPositionZ();
		}

		/// <summary>
		/// Sets each child's z to -autoLayerOrder - index*0.1; with an order of 400, child 2 gets z
		/// -400.2.
		/// </summary>
		public void UpdateCollider(Dollhouse.Core.DHLineCollider col) {
			if (col != null) {
				for(int i = 0; i < col.transform.childCount; ++i) {
					col.transform.GetChild(i).position = new Vector3(col.transform.GetChild(i).position.x, col.transform.GetChild(i).position.y, -(float)autoLayerOrder - i * 0.1f);
				}
			}
		}
		
		public void MouseDrag()
		{
			// Hovers the first active button whose distance from the pointer, both at the button's
			// z, is under 1 unit.
			foreach(ButtonGoToScene hoverButton in GameManager.Instance.buttons)
			{
				if(!hoverButton.gameObject.activeInHierarchy)
					continue;
				
				var dir = InputManager.Instance.GetMousePosition;
				dir.z = hoverButton.transform.position.z;
				var distance = Vector3.Distance(hoverButton.transform.position, dir);
				if(distance < 1)
				{
					hoverButton.Over();
					break;
				}
			}
			
			// Any re-sort during the drag takes the raycast branch; MouseUp sets this again for
			// parent objects.
			onFreezeLayer = false;

			if(!disableMove)
			{
				//CreateDelay-------------------------------------------------
				delayTimeOffset = Mathf.Clamp(delayTimeOffset + Time.deltaTime * 10, 0f, 1f);
				//---------------------------------------

				if(!IsCharacter && delayTimeOffset == 1)
					fingerOffset = Mathf.Clamp(fingerOffset + Time.deltaTime * 10, 0f, pickupOffset);

				MoveObject(Utilities.MousePosition.x, Utilities.MousePosition.y);
				if(IsCharacter) {
					// Characters re-sort on every frame, which can also parent them to the surface
					// found below.
					SetSpritesSortingOrders();
				}
				
				// Looks for an interactable collider at the item's own position, not at the
				// pointer.
				hitTarget = Utilities.Ray2DCustom(LayerMask.GetMask("L_INTERACT"), transform.position);
				
					if(targetContainers.Count > 0)
					{
						if(hitTarget.collider != null && OnMouseDragCollHit != null)
						{
							var _container = hitTarget.transform.GetComponent<Container>();
							
							if(_container != null && DoeasTargetContainersContainThis(_container.tagName))
								OnMouseDragCollHit(_container);
							else if(OnMouseDragNoCollHit != null)
								OnMouseDragNoCollHit();
						}
						else if(OnMouseDragNoCollHit != null)
							OnMouseDragNoCollHit();
					}
			}
			
			if(OnMouseDrag != null)
				OnMouseDrag();

		}
		
		public void MouseUp()
		{
			if (IsCharacter) {
				transform.localScale = Vector3.one;
			}
			
			if(!disableMove)
			{
				if(isParentObject)
				{
					// Bottom centre of the polygon bounds; a collider there on L_FREEZE keeps the
					// item kinematic where it is, and none lets it fall under gravity.
					var point = (Vector2)PolyColliderObj.bounds.center - new Vector2(0,PolyColliderObj.bounds.extents.y);
					var collider = Physics2D.OverlapPoint(point, LayerMask.GetMask("L_FREEZE"));
					if (!hasForce)
						RigidbodyObj.isKinematic = collider;
                    onFreezeLayer =  collider;
				}
				
				RigidbodyObj.velocity = Vector2.zero;

				// May parent the item to the surface under it, so the GetComponentInParent check
				// below sees the new parent.
				SetSpritesSortingOrders();



				if(hitTarget.collider != null && targetContainers.Count > 0)
				{
					var _container = hitTarget.transform.GetComponent<Container>();
					
					if(_container != null && DoeasTargetContainersContainThis(_container.tagName))
					{
						if(OnMouseUpCollHit != null)
							OnMouseUpCollHit(_container);
						
						// Hover-only tags stop here; otherwise the container takes the item.
						if(!OnlyDetectHover(_container.tagName))
							_container.Receive(this);
					}
				}
				
				// Items with no container parent wait for OnTriggerStay2D to confirm the landing.
				if(GetComponentInParent<Container>() == null)
					checkTrigger = true;
				
				NonTaggedContainers(false);
			}
			
			if(OnMouseUp != null)
				OnMouseUp();



			SetSoundPositionZ();
		}

		void OnTriggerStay2D(Collider2D coll)
		{
			if(!checkTrigger)
				return;
			
			
			// Zero vertical velocity counts as settled; a kinematic drop passes at once because
			// MouseUp set its velocity to zero.
			if(RigidbodyObj.velocity.y == 0)
			{
				checkTrigger = false;

				if(!oneTimeSound)
				{
					this.oneTimeSound = true;

					// The drop sound is skipped when the item sits in a container tagged CharHandL
					// or CharHandR.
					if (this.transform.GetComponentInParent<Container>() == null ||
						(this.transform.GetComponentInParent<Container>() != null && this.transform.GetComponentInParent<Container>().tagName != TagName.CharHandL && this.transform.GetComponentInParent<Container>().tagName != TagName.CharHandR))
						SoundManager.Instance.Play(SoundManager.SoundType.Effect, this.DropSoundName);
				}

				if(OnGround != null)
					OnGround(coll);
			}
			
		}
		void OnCollisionEnter2D(Collision2D coll)
		{
			var _sort = coll.gameObject.GetComponent<OverriderSortOrder>();
			if(_sort != null)
			{
				// Adopts the draw order of the object hit when that object carries one.
				SetSortingOrderTo(_sort.sortingOrder);
			}
			else 
			{
				// Lifts the item by the gap between its collider bottom and the other object's y
				// plus 0.1 (other at 0, bottom at -0.5 gives 0.6), re-sorts, applies the gap again
				// and makes the body dynamic.
				transform.position = new Vector3(transform.position.x, transform.position.y + (coll.transform.position.y - PolyColliderObj.bounds.min.y) + 0.1f, transform.position.z) ;
				SetSpritesSortingOrders();
				transform.position = new Vector3(transform.position.x, transform.position.y + (coll.transform.position.y - PolyColliderObj.bounds.min.y), transform.position.z) ;
				transform.GetComponent<Rigidbody2D>().isKinematic = false;

			}


			// Non-ball items are made kinematic again after the dynamic setting above, so only
			// balls keep falling.
			if(!isBall)
				RigidbodyObj.isKinematic = true;
			
			if(coll.gameObject.tag == "Collider")
			{
				if(!oneTimeSound)
				{
					this.oneTimeSound = true;

					SoundManager.Instance.Play(SoundManager.SoundType.Effect, this.DropSoundName);
				}

				if(OnHitGround != null)
					OnHitGround(coll);
			}
		}
		
		//---------------------------------------

		public void TriggerWasAccepted(Container container)
		{
			// The container now owns the item, so the pending landing check is dropped.
			this.checkTrigger = false;
			SetSoundPositionZ();

			if(!disableMove)
			{
				// Only z is compared: a baseScale of (0.8,0.8,1) that a grab set to (1,1,1) has
				// equal z and is not restored.
				if(this.baseScale.z != this.transform.localScale.z)
				{
					this.transform.localScale = this.baseScale;
				}
			}

			if(OnWasAccepted != null)
				OnWasAccepted(container);
		}
		
		public void TriggerWasRemoved(Container container)
		{
			if(!disableMove)
			{
				if(this.baseScale.z != this.transform.localScale.z)
				{
					this.transform.localScale = this.baseScale;
				}
			}

			if(OnWasRemoved != null)
				OnWasRemoved(container);
		}
		
		public void TriggerWasDiscarded(Container container)
		{
			// Re-sorts only when a discard handler is attached.
			if(OnWasDiscarded != null) {
				OnWasDiscarded(container);
				SetSpritesSortingOrders();
			}
		}

		public void EnablePick() {
			foreach(var coll in tmpCollList)
				coll.enabled = true;
		}

		public void DisablePick() {
			// Rebuilt on each call, so it holds just the colliders this call turned off.
			tmpCollList = new List<Collider2D>();

			RigidbodyObj.isKinematic = true;
			foreach(var coll in GetComponents<Collider2D>()){
				if (coll.enabled) {
					coll.enabled = false;
					tmpCollList.Add(coll);
				}
			}
		}
		
		public void SelfDestroy()
		{
			if(OnSelfDestroy != null)
				OnSelfDestroy();
			
			if(gameObject != null)
			{
				// Turns the hidden containers back on before destruction so their colliders are
				// not left off.
				NonTaggedContainers(false);
				Destroy(gameObject);
			}
		}

		public void SetSoundPositionZ()
		{
			// Moves each child AudioController to the main camera's z while keeping its x and y.
			foreach (var audio in GetComponentsInChildren<AudioController>())
			{
				audio.transform.position = new Vector3 (audio.transform.position.x, audio.transform.position.y, Camera.main.transform.position.z);
			}
		}

		
		//------------------------------------------------------------------
		
		//MOVE OBJECT---------------------------------------
		
		
		public void SetSpritesOrderToPick()
		{
			allRenderers = GetComponentsInChildren<Renderer>(true);
			foreach(var render in allRenderers)
			{
				render.sortingLayerName = "S_PICK";
			}	
		}
		
		/// <summary>
		/// Sets every renderer to S_PICK, then picks the sorting order either from screen height or
		/// from the surface under both bottom corners, parenting to that surface in the second
		/// case.
		/// </summary>
		public void SetSpritesSortingOrders()
		{
			allOverWriters = GetComponentsInChildren<OverriderSortOrder>(true);
			allRenderers = GetComponentsInChildren<Renderer>(true);
			foreach(var render in allRenderers)
			{
				render.sortingLayerName = "S_PICK";
			}
			
			foreach(var sort in allOverWriters)
				sort.sortingLayerName = OverriderSortOrder.sortNameType.S_PICK;	
			
			if(PolyColliderObj != null)
			{
				boundsMin = new Vector2(PolyColliderObj.bounds.min.x, PolyColliderObj.bounds.min.y); 
				boundsMax = new Vector2(PolyColliderObj.bounds.max.x, PolyColliderObj.bounds.min.y); 
			}
			
			if(onFreezeLayer)
			{
				boundsMin.y -= MenuCanvas.Instance.bonusHeight;
				// A lower point on screen gives a larger order, so it draws in front; a viewport y
				// of 0.3 gives (1-0.3)*1000 = 700.
				autoLayerOrder = (int)((1 - Camera.main.WorldToViewportPoint((Vector3)boundsMin).y) * 1000);
				
				foreach(var render in allRenderers)
				{
					render.sortingOrder = autoLayerOrder;
				}
				
				foreach(var sort in allOverWriters)
					sort.sortingOrder = autoLayerOrder;
				Debug.DrawLine(boundsMin, boundsMin, Color.yellow, 1);
			}
			else
			{
				var boundsMinHit = Utilities.Ray2DCustomDown(interactLayers, boundsMin);
				var boundsMaxHit = Utilities.Ray2DCustomDown(interactLayers, boundsMax);
				// Both corners must hit a surface; otherwise the order and parent stay unchanged.
				if(boundsMinHit.collider != null && boundsMaxHit.collider != null)
				{
					Transform parent = null;
					var boundMinSort = boundsMinHit.collider.GetComponent<OverriderSortOrder>();
					var boundMaxSort = boundsMaxHit.collider.GetComponent<OverriderSortOrder>();
					if(boundMinSort != null || (boundMaxSort != null))
					{
						// A sort overrider on the left hit wins over one on the right.
						if(boundMinSort != null) {
							autoLayerOrder = boundMinSort.sortingOrder;
							parent = boundsMinHit.transform;
						} else if (boundMaxSort != null) {
							autoLayerOrder = boundMaxSort.sortingOrder;
							parent = boundsMaxHit.transform;
						}
					}
					else {
						Vector2 posM = boundsMinHit.point;
						Vector2 posP = boundsMaxHit.point;
						posM.y -= MenuCanvas.Instance.bonusHeight;
						posP.y -= MenuCanvas.Instance.bonusHeight;

						int M = (int)((1 - Camera.main.WorldToViewportPoint(posM).y) * 1000);
						int P = (int)((1 - Camera.main.WorldToViewportPoint(posP).y) * 1000);
						
						// The smaller value, meaning the higher hit point, wins; M=650 and P=700
						// give 650 and the left surface as parent.
						if(M < P) {
							autoLayerOrder = M;
							parent = boundsMinHit.transform;
						} else {
							autoLayerOrder = P;
							parent = boundsMaxHit.transform;
						}
					}

					foreach(var render in allRenderers)
					{
						render.sortingOrder = autoLayerOrder;
					}
					
					foreach(var sort in allOverWriters)
						sort.sortingOrder = autoLayerOrder;

					transform.SetParent(parent);

					// Spreads the z of every sibling under the new parent by index; with an order
					// of 650, index 3 gets z -650.3.
					for(int i = 0; i < parent.childCount; ++i) {
						parent.GetChild(i).position = new Vector3(parent.GetChild(i).position.x, parent.GetChild(i).position.y, -(float)autoLayerOrder - i * 0.1f);
					}
					foreach (var audio in GetComponentsInChildren<AudioController>())
					{
						audio.transform.position = new Vector3 (audio.transform.position.x, audio.transform.position.y, Camera.main.transform.position.z);
					}
					Debug.DrawLine(boundsMin, boundsMinHit.point, Color.yellow, 1);
					Debug.DrawLine(boundsMax, boundsMaxHit.point, Color.yellow, 1); 
				}
			}
		}
		
		public void RecalculateBounds()
		{
			spritesBound = CalculateSpritesBound();
		}
		
		public void SetSortingOrderTo(int SortingNr, string sortingLayer = "S_PICK")
		{
			allOverWriters = GetComponentsInChildren<OverriderSortOrder>(true);
			allRenderers = GetComponentsInChildren<Renderer>(true);
			foreach(var render in allRenderers)
			{
				render.sortingOrder = SortingNr;
				render.sortingLayerName = sortingLayer;
			}
			
			foreach(var sort in allOverWriters)
			{
				sort.sortingOrder = SortingNr;
				// Enum.Parse throws ArgumentException unless sortingLayer matches a sortNameType
				// name.
				sort.sortingLayerName = (OverriderSortOrder.sortNameType)System.Enum.Parse(typeof(OverriderSortOrder.sortNameType),sortingLayer);
			}
		}
		
		
		/// <summary>
		/// Clamps a target position so the sprite edges stay inside the camera; with camTopleft.x
		/// -5, camTopRight.x 5 and x offsets of ±1, x is kept in [-4, 4].
		/// </summary>
		Vector3 MoveBetweenBounds(float moveX, float moveY)
		{
			float posXRigthPoint = transform.position.x + spritesBound.x;
			float posYUpPoint = transform.position.y + spritesBound.w;
			float posXLeftPoints = transform.position.x + spritesBound.y;
			float posYBotPoints = transform.position.y + spritesBound.z;
			
			// Camera corners are refreshed on each call, so a moving camera is followed.
			ScreenManager.Instance.CalculateCameraBounds();

			float fixForMenu = 0f;
			if (!IsCharacter) {
				// Non-characters must stay bonusHeight above the bottom of the view.
				fixForMenu = MenuCanvas.Instance.bonusHeight;
			}

			
			return new Vector3(Mathf.Clamp(moveX, ScreenManager.Instance.camTopleft.x - spritesBound.y, ScreenManager.Instance.camTopRight.x - spritesBound.x), Mathf.Clamp(moveY, ScreenManager.Instance.camBotLeft.y + fixForMenu - spritesBound.w, ScreenManager.Instance.camTopleft.y - spritesBound.z), 0);
		}
		
		
		
		void IgnoredColliders()
		{
			List<int> layerList = new List<int>();
			
			List<Collider2D> ignoredCollidersList = new List<Collider2D>();

			// Only user layers 8 to 31 are checked; Log base 2 of 1<<i gives i back.
			for (int i = 8; i < 32; i++)
			{
				int layerToCheck = 1 << i;
				
				int layerMask = ignoredColliders.value & layerToCheck;
				
				if (layerMask == layerToCheck) 
				{
					layerList.Add((int)System.Math.Log((double)layerToCheck, 2d));
				}
			}
			
			foreach(int layerCollider in layerList)
			{
				foreach(var collider in GameObject.FindGameObjectsWithTag("Collider"))
				{             
					if(collider.gameObject.layer == layerCollider && collider.gameObject.activeSelf)
						ignoredCollidersList.Add(collider.gameObject.GetComponent<Collider2D>());
				}
			}
			
			foreach(Collider2D aCollider in ignoredCollidersList)
				Physics2D.IgnoreCollision(PolyColliderObj, aCollider, true);
		}

		/// <summary>
		/// World-space box over enabled sprites not tagged NOCALC; with no such sprites every edge
		/// stays infinite.
		/// </summary>
		public Rectangle CalculateSpriteBound()
		{
			var rectangle = new Rectangle();
			
			float minX = Mathf.Infinity;
			float minY = Mathf.Infinity;
			float maxX = Mathf.NegativeInfinity;
			float maxY = Mathf.NegativeInfinity;
			
			foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
			{
				if (!spriteRenderer.enabled) continue;
				if (spriteRenderer.CompareTag("NOCALC")) continue;
				if (spriteRenderer.bounds.min.x < minX) minX = spriteRenderer.bounds.min.x;
				if (spriteRenderer.bounds.min.y < minY) minY = spriteRenderer.bounds.min.y;
				if (spriteRenderer.bounds.max.x > maxX) maxX = spriteRenderer.bounds.max.x;
				if (spriteRenderer.bounds.max.y > maxY) maxY = spriteRenderer.bounds.max.y;
			}
			
			rectangle.LeftBottomCorner = new Vector2(minX, minY);
			rectangle.LeftTopCorner = new Vector2(minX, maxY);
			rectangle.RightTopCorner = new Vector2(maxX, maxY);
			rectangle.RightBottomCorner = new Vector2(maxX, minY);
			
			rectangle.Width = maxX - minX;
			rectangle.Height = maxY - minY;
			
			rectangle.Center = new Vector2(minX + (rectangle.Width / 2), minY + (rectangle.Height / 2));
			
			rectangle.Left = new Vector2(rectangle.Center.x - (rectangle.Width / 2), rectangle.Center.y);
			rectangle.Top = new Vector2(rectangle.Center.x, rectangle.Center.y + (rectangle.Height / 2));
			rectangle.Right = new Vector2(rectangle.Center.x + (rectangle.Width / 2), rectangle.Center.y);
			rectangle.Bottom = new Vector2(rectangle.Center.x, rectangle.Center.y - (rectangle.Height / 2));
			
			return rectangle;
		}
		
		public Vector4 CalculateSpritesBound()
		{
			// The ±99999 starting values are replaced by the first sprite counted; with none, the
			// offsets come from these values.
			var position = new Vector4(-99999,-99999,99999,99999);
			
			foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
			{
				if (!spriteRenderer.enabled) continue;
				if (spriteRenderer.CompareTag("NOCALC")) continue;
				if (spriteRenderer.bounds.max.x > position.x) position = new Vector4(spriteRenderer.bounds.max.x, position.y, position.z, position.w);
				if (spriteRenderer.bounds.max.y > position.y) position = new Vector4(position.x, spriteRenderer.bounds.max.y, position.z, position.w);
				if (spriteRenderer.bounds.min.x < position.z) position = new Vector4(position.x, position.y, spriteRenderer.bounds.min.x, position.w);
				if (spriteRenderer.bounds.min.y < position.w) position = new Vector4(position.x, position.y, position.z, spriteRenderer.bounds.min.y);
			}
			
			var top = position.y - transform.position.y;
			var bot = position.w - transform.position.y;
			var left = position.x - transform.position.x;
			var right = position.z - transform.position.x;
			
			return new Vector4(left, right, top,bot);
		}
		
		void SetCollidersState(bool state)
		{
			if(BoxColliderObj != null)
				BoxColliderObj.enabled = state;
			if(PolyColliderObj != null)
				PolyColliderObj.enabled = state;
		}
		
		void MoveObject(float moveX, float moveY)
		{
			moveX += clickOffset.x;
			// Pointer plus grab offset plus finger lift, clamped; z is kept so the depth set by
			// sorting survives.
			moveY += clickOffset.y + fingerOffset;
			
			
			var fixedPosition = MoveBetweenBounds(moveX, moveY);
			
			transform.position = new Vector3(fixedPosition.x, fixedPosition.y, transform.position.z);
		}
		
		public void NonTaggedContainers(bool show)
		{
			if(show)
			{
				tempContainers = new List<Container>();
				
				foreach(var container in GameManager.Instance.allContainers)
				{
					// Non-target containers go off, and so do target containers that already hold
					// a child and do not accept multiple objects.
					if(!DoeasTargetContainersContainThis(container.tagName) && container.GetComponent<BoxCollider2D>().enabled)
					{
						tempContainers.Add(container);
						container.GetComponent<BoxCollider2D>().enabled = false;
					}
					//if not acceptmultiple, disable also the container which contains an child
					else if(DoeasTargetContainersContainThis(container.tagName) && container.transform.childCount != 0 && !container.AcceptMultipleObj && container.GetComponent<BoxCollider2D>().enabled)
					{
						tempContainers.Add(container);
						container.GetComponent<BoxCollider2D>().enabled = false;
					}
				}
			}
			else
			{
                // Guards the restore path when no drag started, for example SelfDestroy before any
                // MouseDown.
                if (tempContainers == null)
                    tempContainers = new List<Container>();

				foreach (var container in tempContainers) 
				{
					// Skips containers destroyed since the grab.
					if (container != null)
						container.GetComponent<BoxCollider2D> ().enabled = true;
				}
			}
		}
		
		bool DoeasTargetContainersContainThis(TagName tagName)
		{
			foreach(var targetContainer in targetContainers)
			{
				if(targetContainer.tagName == tagName)
					return true;
			}
			
			return false;
		}
		
		bool OnlyDetectHover(TagName tagName)
		{
			foreach(var targetContainer in targetContainers)
			{
				// True only for an entry whose tag matches and that is marked hover-only.
				if(targetContainer.tagName == tagName && targetContainer.onlyDetectHover)
					return true;
			}
			
			return false;
		}
		
		void OnDrawGizmos() 
		{
			// Editor outline of the sprite bounds, drawn when showBounds is set.
			if(showBounds)
			{
				Gizmos.color = Color.yellow;
				var rect = CalculateSpriteBound();
				Gizmos.DrawLine(rect.LeftTopCorner, rect.RightTopCorner);
				Gizmos.DrawLine(rect.LeftTopCorner, rect.LeftBottomCorner);
				Gizmos.DrawLine(rect.LeftBottomCorner, rect.RightBottomCorner);
				Gizmos.DrawLine(rect.RightTopCorner, rect.RightBottomCorner);
				
				Gizmos.DrawSphere(rect.LeftTopCorner, 0.02f);
				Gizmos.DrawSphere(rect.LeftBottomCorner, 0.02f);
				Gizmos.DrawSphere(rect.RightTopCorner, 0.02f);
				Gizmos.DrawSphere(rect.RightBottomCorner, 0.02f);
			}
		}

		public void CalculatebasePoint()
		{
			// Same calculation as CalculatePolyCollBasePoint.
			PolyCollBasePoint = 0;
			foreach (var point in PolyColliderObj.points)
			{
				if (point.y < PolyCollBasePoint)
					PolyCollBasePoint = point.y;
			}
			
			PolyCollBasePoint += PolyColliderObj.offset.y;
		}
	}
}
