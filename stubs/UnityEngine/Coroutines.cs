// Stand-in for the engine's coroutine types, only the members this project calls.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
		/// <summary>True while a coroutine that yielded this must keep waiting.</summary>
		internal virtual bool keepWaiting { get { return false; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal int waitFrame, waitPhase;
		internal double resumeAt;
		internal bool done;
		internal override bool keepWaiting { get { return !done; } }
	}

	/// <summary>Waits the given seconds of game time (scaled by Time.timeScale).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitUntil : YieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		internal override bool keepWaiting { get { return !predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		internal override bool keepWaiting { get { return !isDone; } }
	}
}
