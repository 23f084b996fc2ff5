// Stand-in for the Unity engine (coroutines): a coroutine runs to its first yield at once; null
// waits a frame, WaitForSeconds game time, WaitForEndOfFrame the end of the frame, a Coroutine its
// end; it stops with its object's destruction or deactivation.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int frame;
		internal double until;
		internal object wait;
	}

	static class Coroutines
	{
		static List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			// The coroutine starts even when the owner's object is inactive, whereas Unity refuses
			// to start it there and logs an error.
			var co = new Coroutine { owner = owner, routine = routine, method = method };
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in running) if (co.owner == owner && co.method == method) co.done = true;
		}

		internal static void StopInactive()
		{
			foreach (Coroutine co in running)
				if (co.owner.destroyed || co.owner.gameObject.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
			running.RemoveAll(c => c.done);
		}

		internal static void Clear() { foreach (Coroutine co in running) co.done = true; running.Clear(); }

		static void Step(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (System.Exception e) { Host.Report(e); more = false; }
			if (!more) { co.done = true; return; }
			object w = co.routine.Current;
			co.frame = Time.frameCount;
			if (w is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)w).seconds - 1e-4;
			if (w is IEnumerator) w = Start(co.owner, (IEnumerator)w, null);
			co.wait = w;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.done) return false;
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.until;
			if (w is Coroutine) return ((Coroutine)w).done;
			return Time.frameCount > co.frame;
		}

		// Resumes every coroutine whose wait is over; a finished coroutine releases its callers at once.
		internal static void Run(bool endOfFrame)
		{
			StopInactive();
			for (int pass = 0; pass < 100; pass++)
			{
				var ready = running.Where(c => Ready(c, endOfFrame)).ToList();
				if (ready.Count == 0) break;
				foreach (Coroutine co in ready)
				{
					if (!co.owner.gameObject.activeInHierarchy || co.owner.destroyed) { co.done = true; continue; }
					Step(co);
				}
				running.RemoveAll(c => c.done);
				if (endOfFrame) break;
			}
		}
	}
}
