// Stand-in for Unity's engine (not rebuilt here): coroutines and what they can wait for, WWW
// answered by the server registered for the URL's host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Waits scaled time (Time.timeScale 0 holds it).</summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A wait that holds its coroutine while keepWaiting is true, checked once a frame.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	/// <summary>Waits real (unscaled) time.</summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double until;

		public WaitForSecondsRealtime(float time) { until = Time.real + time; }

		public override bool keepWaiting => Time.real + 1e-5 < until;
	}

	/// <summary>
	/// A running coroutine: a stack of routines, a nested IEnumerator running to its end before its
	/// caller goes on. Another coroutine yielding this one waits until it ends or is stopped.
	/// </summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int frame;
		bool waiting;
		object wait;
		double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		bool Ready() => Engine.frame > frame && (wait is WaitForSeconds ? Time.now + 1e-5 >= until : !(wait is Coroutine c) || c.done);

		/// <summary>Runs to the next yield once what it waits for is over (at most once a frame).</summary>
		internal void Step()
		{
			if (waiting && !Ready())
				return;
			frame = Engine.frame;
			waiting = false;
			while (!done && !waiting)
			{
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.Log.WriteLine(e); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
						done = true;
				}
				else if (top.Current is IEnumerator inner)
					stack.Push(inner);
				else
				{
					wait = top.Current;
					waiting = true;
					if (wait is WaitForSeconds w)
						until = Time.now + w.seconds;
				}
			}
		}
	}

	/// <summary>
	/// A web request: done one frame after it is made; its text is what the host registered with
	/// Engine.RegisterHost answers for the path, empty for any other host, which gives an error as
	/// an unreachable server does.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly int frame;

		public WWW(string url)
		{
			frame = Engine.frame;
			var uri = new Uri(url);
			text = Engine.hosts.TryGetValue(uri.Host, out var answer) ? answer(Uri.UnescapeDataString(uri.AbsolutePath)) : "";
			error = answer == null ? "Cannot resolve destination host" : null;
		}

		public string text { get; }
		public string error { get; }
		public override bool keepWaiting => Engine.frame <= frame;
		public void Dispose() { }
	}
}
