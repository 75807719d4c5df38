using UnityEngine;

/// <summary>
/// Признак перетаскивания карты: пока он поднят, клики по башням не принимаются
/// </summary>
public class DragObject : MonoBehaviour
{
	public static bool isDrag;

	void Update()
	{
		// палец или кнопка мыши отпущены - перетаскивание закончено
		if (isDrag && !Input.GetMouseButton(0) && Input.touchCount == 0)
		{
			isDrag = false;
		}
	}
}
