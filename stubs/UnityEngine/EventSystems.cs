// Stand-in for UnityEngine.EventSystems (Unity's UI event system): EventSystem.current with the selected
// object, PointerEventData, the pointer handler interfaces and EventTrigger. No pointer events are raised by
// it: the host raises them on an EventTrigger.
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

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public PointerEventData() { }
		public PointerEventData(EventSystem eventSystem) { }

		/// The pointer's screen position, in pixels from the bottom left.
		public Vector2 position;
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

	/// Calls the callbacks of its entries for the pointer events the object receives (the host raises them).
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Raise(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry entry in triggers)
				if (entry.eventID == id) entry.callback.Invoke(data);
		}

		public void OnPointerDown(PointerEventData eventData) { Raise(EventTriggerType.PointerDown, eventData); }
		public void OnPointerUp(PointerEventData eventData) { Raise(EventTriggerType.PointerUp, eventData); }
		public void OnDrag(PointerEventData eventData) { Raise(EventTriggerType.Drag, eventData); }
	}

	public interface IEventSystemHandler { }

	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
