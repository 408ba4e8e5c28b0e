// Stand-in for UnityEngine.UI (Unity's UI package): Graphic, Text, Image, Selectable, Button and Scrollbar
// as state the game sets and the host reads (nothing is drawn); plus UnityEngine.CanvasRenderer.
using UnityEngine.Events;

namespace UnityEngine
{
	/// Holds the alpha that a UI Graphic is drawn with.
	public class CanvasRenderer : Component
	{
		float alpha = 1f;

		public void SetAlpha(float alpha) { this.alpha = alpha; }
		public float GetAlpha() { return alpha; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		CanvasRenderer cachedRenderer;

		public Color color { get; set; } = Color.white;

		/// The CanvasRenderer of this object (added when missing); its own one when the Graphic has no object.
		public CanvasRenderer canvasRenderer
		{
			get
			{
				if ((object)cachedRenderer == null || (gameObject != null && cachedRenderer.gameObject != gameObject))
				{
					if (gameObject == null) cachedRenderer = new CanvasRenderer();
					else cachedRenderer = gameObject.GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
				}
				return cachedRenderer;
			}
		}

		/// No fading is drawn, so the target alpha is set at once.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic { }

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		/// A click: onClick runs only while the button is interactable, enabled and on an active object.
		public void Press()
		{
			if (interactable && isActiveAndEnabled) onClick.Invoke();
		}
	}

	public class Scrollbar : Selectable
	{
		float sizeValue = 0.2f, position;

		public float size { get { return sizeValue; } set { sizeValue = Mathf.Clamp01(value); } }
		public float value { get { return position; } set { position = Mathf.Clamp01(value); } }
	}
}
