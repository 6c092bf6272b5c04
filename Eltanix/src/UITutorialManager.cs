using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Creates the screens' tutorials: one UITutorial prefab per tutorial id, loaded from
	/// Resources/&lt;TutorialsPath&gt;&lt;id&gt;. One tutorial is shown at a time.
	/// </summary>
	public class UITutorialManager : Singleton<UITutorialManager>
	{
		public string TutorialsPath = "UI/Tutorials/";

		/// <summary>
		/// The tutorial being shown; cleared when it is closed.
		/// </summary>
		public UITutorial ActualTutorial;

		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Starts without a tutorial on screen; forceInit also drops the one of a previous screen.
		/// </summary>
		public virtual void Init(bool forceInit = false)
		{
			if (!IsInitialized || forceInit)
			{
				if (ActualTutorial != null)
				{
					Destroy(ActualTutorial.gameObject);
				}
				ActualTutorial = null;
				IsInitialized = true;
			}
		}

		/// <summary>
		/// Creates the tutorial with that id and makes it the one shown; null when there is none
		/// or another tutorial is still in course.
		/// </summary>
		public virtual UITutorial InstantiateTutorial(string tutorialId)
		{
			if (string.IsNullOrEmpty(tutorialId) || (ActualTutorial != null && ActualTutorial.InCourse))
			{
				return null;
			}

			UITutorial prefab = Resources.Load<UITutorial>(TutorialsPath + tutorialId);
			if (prefab == null)
			{
				Debug.LogWarning("[UITutorialManager] No tutorial " + tutorialId);
				return null;
			}

			ActualTutorial = Instantiate(prefab);
			ActualTutorial.gameObject.name = tutorialId;
			ActualTutorial.gameObject.SetActive(true);
			return ActualTutorial;
		}
	}
}
