// Stand-in for Unity: an orthographic Camera (screen <-> world conversions, no drawing).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// the first active, enabled camera tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// screen pixels (z: distance from the camera) to a world point
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3(
				(p.x / Screen.width * 2f - 1f) * orthographicSize * Aspect,
				(p.y / Screen.height * 2f - 1f) * orthographicSize,
				p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(
				(local.x / (orthographicSize * Aspect) + 1f) / 2f * Screen.width,
				(local.y / orthographicSize + 1f) / 2f * Screen.height,
				local.z);
		}
	}
}
