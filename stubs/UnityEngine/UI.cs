// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): the UI components
// (UnityEngine.UI): CanvasScaler, Graphic, Image, RawImage, Text, Selectable, Button and ScrollRect.
// They keep their state; nothing is drawn. A Graphic that is active, enabled and a raycastTarget is hit
// by the EventSystem's raycasts (EventSystem.cs); a Button invokes onClick when it is clicked.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

		public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
		public float scaleFactor = 1f;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		public float matchWidthOrHeight = 0f;
		public float referencePixelsPerUnit = 100f;

		// The canvas scale factor for a screen of that size.
		internal float ScaleFor(float width, float height)
		{
			if (uiScaleMode != ScaleMode.ScaleWithScreenSize) return scaleFactor;
			if (referenceResolution.x <= 0f || referenceResolution.y <= 0f || width <= 0f || height <= 0f) return 1f;
			float wr = width / referenceResolution.x, hr = height / referenceResolution.y;
			if (screenMatchMode == ScreenMatchMode.Expand) return Mathf.Min(wr, hr);
			if (screenMatchMode == ScreenMatchMode.Shrink) return Mathf.Max(wr, hr);
			float log = Mathf.Lerp(Mathf.Log(wr, 2f), Mathf.Log(hr, 2f), matchWidthOrHeight);
			return Mathf.Pow(2f, log);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color colorValue = Color.white;
		bool raycastTargetValue = true;

		public virtual Color color { get { return colorValue; } set { colorValue = value; } }
		public virtual bool raycastTarget { get { return raycastTargetValue; } set { raycastTargetValue = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentValue)
				{
					Canvas c = t.gameObject.GetComponent<Canvas>();
					if (c != null) return c;
				}
				return null;
			}
		}
		public virtual void SetNativeSize() { }
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetLayoutDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		Sprite spriteValue;
		Sprite overrideSpriteValue;
		float fillAmountValue = 1f;

		public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }
		public Sprite overrideSprite { get { return overrideSpriteValue != null ? overrideSpriteValue : spriteValue; } set { overrideSpriteValue = value; } }
		public Type type { get; set; }
		public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }
		public bool preserveAspect { get; set; }
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			if (s != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		Texture textureValue;
		Rect uvRectValue = new Rect(0f, 0f, 1f, 1f);

		public Texture texture { get { return textureValue; } set { textureValue = value; } }
		public Rect uvRect { get { return uvRectValue; } set { uvRectValue = value; } }
		public override void SetNativeSize()
		{
			if (textureValue != null) rectTransform.sizeDelta = new Vector2(textureValue.width * uvRectValue.width, textureValue.height * uvRectValue.height);
		}
	}

	public class Text : MaskableGraphic
	{
		string textValue = "";
		int fontSizeValue = 14;

		public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }
		public int fontSize { get { return fontSizeValue; } set { fontSizeValue = value; } }
		public bool supportRichText { get; set; } = true;
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		bool interactableValue = true;
		bool pointerInside, pointerDown;

		public bool interactable { get { return interactableValue; } set { interactableValue = value; } }
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

		public virtual bool IsInteractable() { return interactableValue; }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) pointerDown = true;
		}
		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) pointerDown = false;
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { pointerInside = true; }
		public virtual void OnPointerExit(PointerEventData eventData) { pointerInside = false; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent onClickValue = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return onClickValue; } set { onClickValue = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			onClickValue.Invoke();
		}
	}

	// Keeps its state; content moves only when a script or normalizedPosition moves it (no dragging,
	// no inertia).
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;
		Vector2 velocityValue;
		ScrollRectEvent onValueChangedValue = new ScrollRectEvent();

		public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; } }
		public ScrollRectEvent onValueChanged { get { return onValueChangedValue; } set { onValueChangedValue = value; } }
		public void StopMovement() { velocityValue = Vector2.zero; }

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
		}
		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }

		RectTransform ViewRect() { return viewport != null ? viewport : transform as RectTransform; }

		// The view's rect and the content's rect, both in the view's own space.
		bool Bounds(out Rect view, out Rect contentBounds)
		{
			RectTransform viewRect = ViewRect();
			view = viewRect != null ? viewRect.rect : new Rect();
			contentBounds = new Rect();
			if (content == null || viewRect == null) return false;
			Vector3[] corners = new Vector3[4];
			content.GetWorldCorners(corners);
			Vector3 a = viewRect.InverseTransformPoint(corners[0]), b = a;
			for (int i = 1; i < 4; i++)
			{
				Vector3 p = viewRect.InverseTransformPoint(corners[i]);
				a = Vector3.Min(a, p);
				b = Vector3.Max(b, p);
			}
			contentBounds = Rect.MinMaxRect(a.x, a.y, b.x, b.y);
			return true;
		}

		float GetNormalized(int axis)
		{
			Rect view, c;
			if (!Bounds(out view, out c)) return 0f;
			float viewMin = axis == 0 ? view.xMin : view.yMin, viewSize = axis == 0 ? view.width : view.height;
			float contentMin = axis == 0 ? c.xMin : c.yMin, contentSize = axis == 0 ? c.width : c.height;
			if (contentSize <= viewSize) return viewMin > contentMin ? 1f : 0f;
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		void SetNormalized(float value, int axis)
		{
			Rect view, c;
			if (!Bounds(out view, out c)) return;
			float viewMin = axis == 0 ? view.xMin : view.yMin, viewSize = axis == 0 ? view.width : view.height;
			float contentMin = axis == 0 ? c.xMin : c.yMin, contentSize = axis == 0 ? c.width : c.height;
			float wantedMin = viewMin - value * (contentSize - viewSize);
			float shift = wantedMin - contentMin;
			if (Mathf.Abs(shift) < 0.0001f) return;
			Vector3 localShift = axis == 0 ? new Vector3(shift, 0f, 0f) : new Vector3(0f, shift, 0f);
			content.position += ViewRect().TransformVector(localShift);
			onValueChangedValue.Invoke(normalizedPosition);
		}
	}
}
