using UnityEngine;

/// <summary>
/// Луч лазера от точки запуска до цели
/// </summary>
public class PlasmaRenderer : MonoBehaviour
{
	public Transform trRotate;
	public LineRenderer lineRenderer;

	Transform fromTransform;
	Transform toTransform;

	public bool isTarget { get; private set; }

	void Awake()
	{
		// луча нет, пока нет цели
		lineRenderer.gameObject.SetActive(false);
	}

	public void SetTarget(Transform from, Transform to)
	{
		fromTransform = from;
		toTransform = to;
		isTarget = true;
		lineRenderer.gameObject.SetActive(true);
		UpdateBeam();
	}

	public void ClearTarget()
	{
		fromTransform = null;
		toTransform = null;
		isTarget = false;
		lineRenderer.gameObject.SetActive(false);
	}

	void LateUpdate()
	{
		if (!isTarget)
		{
			return;
		}
		// цель исчезла (погибла или вернулась в пул)
		if (toTransform == null || !toTransform.gameObject.activeSelf)
		{
			ClearTarget();
			return;
		}
		UpdateBeam();
	}

	void UpdateBeam()
	{
		if (trRotate != null)
		{
			transform.rotation = trRotate.rotation;
		}
		lineRenderer.SetVertexCount(2);
		lineRenderer.SetPosition(0, fromTransform.position);
		lineRenderer.SetPosition(1, toTransform.position);
	}
}
