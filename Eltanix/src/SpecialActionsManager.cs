/*
 * Holds the per-level start and finish actions and finds the action for a given level id.
 */
using System.Collections.Generic;

namespace Eltanix 
{	
	public class SpecialActionsManager : Singleton<SpecialActionsManager> 
	{
		
		public List<SpecialActions> SpecialInitActions;
		public List<SpecialActions> SpecialFinishActions;

		/// <summary>
		/// Scans the whole list without stopping, so when two entries share a level id the last one
		/// wins; returns null when none match, and a null list throws.
		/// </summary>
		public virtual SpecialActions GetSpecialInitActionByLevel(string levelId)
		{
			SpecialActions specialAction=null;
			foreach(SpecialActions sa in SpecialInitActions)
			{
				if(sa.AffectedLevelId==levelId)
				{
					specialAction=sa;
				}
			}
			return specialAction;
		}

		/// <summary>
		/// Same lookup over the finish list: the last match wins, null means no match, and the list
		/// must be assigned.
		/// </summary>
		public virtual SpecialActions GetSpecialFinishActionByLevel(string levelId)
		{
			SpecialActions specialAction=null;
			foreach(SpecialActions sa in SpecialFinishActions)
			{
				if(sa.AffectedLevelId==levelId)
				{
					specialAction=sa;
				}
			}
			return specialAction;
		}
	}
}
