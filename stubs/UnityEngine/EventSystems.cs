// Stand-in for Unity: UnityEngine.EventSystems pointer events; the host sends them to the handlers.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
	}

	public class PointerEventData
	{
		readonly EventSystem eventSystem;

		public PointerEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}

		public int pointerId { get; set; }
	}
}
