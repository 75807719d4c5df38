// Stand-in for Unity: UnityEngine.EventSystems pointer events; the host sends them to the handlers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public int pointerId { get; set; }
	}

	public enum EventTriggerType
	{
		PointerDown
	}

	// the scene's event triggers on an object (e.g. the tower buttons start placement on pointer down)
	public class EventTrigger : MonoBehaviour, IPointerDownHandler
	{
		public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public void OnPointerDown(PointerEventData eventData)
		{
			foreach (Entry entry in triggers)
				if (entry.eventID == EventTriggerType.PointerDown)
					entry.callback.Invoke(eventData);
		}
	}
}
