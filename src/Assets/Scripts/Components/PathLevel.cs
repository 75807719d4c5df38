using UnityEngine;

/// <summary>
/// Дорога уровня: каждый дочерний объект - полоса, дочерние объекты полосы - её точки пути
/// </summary>
public class PathLevel : MonoBehaviour
{
	public EngineDefine.PATH_TYPE PathType;

	// длина каждой полосы
	public float[] DistanceLength;

	private Vector2[][] Points;

	// пройденное расстояние до каждой точки полосы
	private float[][] Distances;

	public void Init()
	{
		int count = transform.childCount;
		Points = new Vector2[count][];
		Distances = new float[count][];
		DistanceLength = new float[count];
		for (int i = 0; i < count; ++i)
		{
			Transform lane = transform.GetChild(i);
			int pointCount = lane.childCount;
			Points[i] = new Vector2[pointCount];
			Distances[i] = new float[pointCount];
			for (int j = 0; j < pointCount; ++j)
			{
				Points[i][j] = lane.GetChild(j).position;
				if (j > 0)
				{
					Distances[i][j] = Distances[i][j - 1] + Vector2.Distance(Points[i][j - 1], Points[i][j]);
				}
			}
			DistanceLength[i] = Distances[i][pointCount - 1];
		}
	}

	/// <summary>
	/// Точка полосы pathIndex, t - доля длины полосы (0 - начало, 1 - конец)
	/// </summary>
	public Vector2 GetPoint(float t, int pathIndex)
	{
		Vector2[] points = Points[pathIndex];
		float[] distances = Distances[pathIndex];
		float distance = Mathf.Clamp01(t) * DistanceLength[pathIndex];
		for (int j = 1; j < points.Length; ++j)
		{
			if (distance <= distances[j])
			{
				float segment = distances[j] - distances[j - 1];
				return Vector2.Lerp(points[j - 1], points[j], segment > 0f ? (distance - distances[j - 1]) / segment : 1f);
			}
		}
		return points[points.Length - 1];
	}
}
