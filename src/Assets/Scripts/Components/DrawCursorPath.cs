using UnityEngine;

/// <summary>
/// Курсор, который бежит по дороге перед началом волны и показывает, откуда пойдут юниты
/// </summary>
public class DrawCursorPath : MonoBehaviour
{
	// скорость курсора (единиц в секунду)
	private const float VELOSITY = 8f;

	private PathLevel pathLevel;

	private float distance;

	public void Init(PathLevel path)
	{
		pathLevel = path;
		distance = 0f;
		Move();
	}

	private void Update()
	{
		distance += VELOSITY * Time.deltaTime;
		if (distance > pathLevel.DistanceLength[0])
		{
			distance = 0f;
		}
		Move();
	}

	private void Move()
	{
		float length = pathLevel.DistanceLength[0];
		Vector2 position = pathLevel.GetPoint(distance / length, 0);
		Vector2 direction = pathLevel.GetPoint((distance + 0.5f) / length, 0) - position;
		transform.position = position;
		if (direction.sqrMagnitude > 0f)
		{
			transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f);
		}
	}
}
