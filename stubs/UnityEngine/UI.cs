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
		bool raycastTargetValue = true;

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
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		Sprite spriteValue;

		public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }
	}

	public class RawImage : MaskableGraphic
	{
		Texture textureValue;

		public Texture texture { get { return textureValue; } set { textureValue = value; } }
	}

	public class Text : MaskableGraphic
	{
		string textValue = "";

		public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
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
			if (!IsActive()) return;
			onClickValue.Invoke();
		}
	}

	// Keeps its state; nothing scrolls.
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public bool horizontal = true;
	}
}
