using System;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// Picks the modules that may be placed: those of one of Types (any type when empty) that
	/// belong to the asked environment (any when none is asked).
	/// </summary>
	[Serializable]
	public class ModuleFilter
	{
		public List<string> Types = new List<string>();

		public virtual bool IsValid(ModuleData data, string environment)
		{
			return data != null
				&& (Types.Count == 0 || Types.Contains(data.Type))
				&& (string.IsNullOrEmpty(environment) || data.Environments.Contains(environment));
		}
	}
}
