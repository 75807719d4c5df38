// Stand-in for Unity: Animator, ParticleSystem, renderers, Light and 2D colliders keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly HashSet<string> triggers = new HashSet<string>();

		// ready once its object is active and it is enabled
		public bool isInitialized
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public bool GetBool(string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		[System.Obsolete("startSize property is deprecated. Use main.startSize instead.")]
		public float startSize { get; set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class LineRenderer : Component
	{
		Vector3[] positions = new Vector3[0];
		float startWidth, endWidth;
		Color startColor = Color.white, endColor = Color.white;

		[System.Obsolete("Use startWidth, endWidth instead")]
		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		[System.Obsolete("Use positionCount instead")]
		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref positions, count);
		}

		[System.Obsolete("Use startColor, endColor instead")]
		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Collider2D : Behaviour
	{
	}
}
