using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Spawns the module objects of modules built during a run a few per frame instead of all at
	/// once; half as many while the performance checker reports a low frame rate.
	/// </summary>
	public class RunnerInstantiateManager : MonoBehaviour
	{
		public int ObjectsPerFrame = 10;

		protected Queue<ModuleObjectContainer> Pending = new Queue<ModuleObjectContainer>();
		protected RunnerPerformanceChecker PerformanceChecker = null;

		public virtual void Init()
		{
			Pending.Clear();
			PerformanceChecker = FindObjectOfType<RunnerPerformanceChecker>();
		}

		public virtual void AddToQueue(ModuleObjectContainer container)
		{
			Pending.Enqueue(container);
		}

		protected virtual void Update()
		{
			int count = ObjectsPerFrame;
			if (PerformanceChecker != null && PerformanceChecker.IsPerformanceLow)
			{
				count = Mathf.Max(1, count / 2);
			}

			for (int i = 0; i < count && Pending.Count > 0; i++)
			{
				ModuleObjectContainer container = Pending.Dequeue();

				// Containers of modules recycled meanwhile are skipped.
				if (container != null)
				{
					container.Spawn(Singleton<GameManager>.Instance.ModuleObjectProvider.GetModuleObject(container.ModuleObjectId));
				}
			}
		}
	}
}
