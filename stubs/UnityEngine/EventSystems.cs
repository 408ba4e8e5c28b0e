// Stand-in for UnityEngine.EventSystems (Unity's UI event system): EventSystem.current with the selected
// object, PointerEventData and the pointer handler interfaces. No pointer events are raised by it.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

		/// The last EventSystem enabled that is still enabled, or null.
		public static EventSystem current
		{
			get
			{
				for (int i = enabledSystems.Count - 1; i >= 0; i--)
					if (enabledSystems[i] != null) return enabledSystems[i];
				return null;
			}
		}

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		void OnEnable() { enabledSystems.Remove(this); enabledSystems.Add(this); }

		void OnDisable() { enabledSystems.Remove(this); }
	}

	public class PointerEventData
	{
		public PointerEventData() { }
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IEventSystemHandler { }

	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
