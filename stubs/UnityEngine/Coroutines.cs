// Stand-in for Unity: coroutines, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate
	{
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int yieldFrame;
		internal double resumeAt;
		internal bool done;

		internal Coroutine()
		{
		}
	}

	// a scene loading in the background: progress stops at 0.9 until allowSceneActivation
	public class AsyncOperation
	{
		internal string sceneName;
		int steps;
		bool finished;

		public bool allowSceneActivation = true;

		public float progress
		{
			get { return finished ? 1f : steps / 10f; }
		}

		internal bool isDone
		{
			get { return finished; }
		}

		// one step per frame; true when the scene should be activated now
		internal bool Step()
		{
			if (steps < 9)
			{
				steps++;
				return false;
			}
			return allowSceneActivation;
		}

		internal void Finish()
		{
			finished = true;
		}
	}

	internal static class Scheduler
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			owner.coroutines.Add(c);
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			if (c.done)
				return;
			c.done = true;
			running.Remove(c);
			c.owner.coroutines.Remove(c);
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				more = false;
			}
			if (c.done)
				return;
			if (!more)
			{
				Stop(c);
				foreach (Coroutine waiter in running.ToArray())
					if (!waiter.done && waiter.waitFor == c)
						Step(waiter);
				return;
			}
			object y = c.routine.Current;
			if (y is IEnumerator nested)
				y = Start(c.owner, nested);
			c.waitFor = y;
			c.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds w)
				c.resumeAt = Time.timeAsDouble + w.seconds;
		}

		static bool Ready(Coroutine c, string phase)
		{
			object y = c.waitFor;
			if (y is WaitForFixedUpdate)
				return phase == "fixed";
			if (y is WaitForEndOfFrame)
				return phase == "end";
			if (phase != "update")
				return false;
			if (y is WaitForSeconds)
				return c.yieldFrame < Time.frameCount && Time.timeAsDouble >= c.resumeAt;
			if (y is Coroutine other)
				return other.done;
			if (y is AsyncOperation op)
				return op.isDone;
			return c.yieldFrame < Time.frameCount;
		}

		// resumes every coroutine whose wait ends at this point of the frame
		internal static void Resume(string phase)
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && Ready(c, phase))
					Step(c);
		}
	}
}
