using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Shows the stories of the story scene. A story's pages are listed in its data,
	/// Resources/&lt;StoriesDataPath&gt;&lt;story id&gt; ({"pages":[{"id":"...","time":4}]}, time optional);
	/// a story without data is one page named after the story. Each page is instantiated from
	/// Resources/&lt;StoryPagesPath&gt;&lt;page id&gt; and the pages are shown one after another.
	/// </summary>
	public class StoryManager : MonoBehaviour
	{
		protected const string TAG_PAGES = "pages";
		protected const string TAG_ID = "id";
		protected const string TAG_TIME = "time";

		#region Public vars
		public string StoriesDataPath = "Stories/";
		public string StoryPagesPath = "UI/Stories/";
		public Transform PagesContainer;

		/// <summary>
		/// The pages of the story being shown, in order.
		/// </summary>
		public List<StoryPage> Pages = new List<StoryPage>();
		#endregion

		#region Public methods
		/// <summary>
		/// Removes the pages of a previous story.
		/// </summary>
		public virtual void Init()
		{
			if (PagesContainer == null)
			{
				PagesContainer = transform;
			}

			foreach (StoryPage page in Pages)
			{
				if (page != null)
				{
					Destroy(page.gameObject);
				}
			}
			Pages.Clear();
		}

		public virtual void ShowStory(string storyId)
		{
			Init();

			StoryPage previousPage = null;
			foreach (KeyValuePair<string, float> pageData in LoadPagesData(storyId))
			{
				StoryPage page = Instantiate(Resources.Load<StoryPage>(StoryPagesPath + pageData.Key), PagesContainer);
				page.gameObject.SetActive(false);
				if (pageData.Value > 0f)
				{
					page.ShowTime = pageData.Value;
				}

				if (previousPage != null)
				{
					previousPage.NextPage = page;
				}
				Pages.Add(page);
				previousPage = page;
			}

			if (Pages.Count > 0)
			{
				Pages[0].Show();
			}
		}
		#endregion

		/// <summary>
		/// The story's page ids with their times (0 = the page's own time).
		/// </summary>
		protected virtual List<KeyValuePair<string, float>> LoadPagesData(string storyId)
		{
			List<KeyValuePair<string, float>> pages = new List<KeyValuePair<string, float>>();
			TextAsset data = Resources.Load<TextAsset>(StoriesDataPath + storyId);
			Dictionary<string, object> dict = data != null ? Json.Deserialize(data.text) as Dictionary<string, object> : null;

			if (dict != null && dict.ContainsKey(TAG_PAGES) && dict[TAG_PAGES] is List<object>)
			{
				foreach (object pageObject in (List<object>)dict[TAG_PAGES])
				{
					Dictionary<string, object> pageDict = pageObject as Dictionary<string, object>;
					if (pageDict != null && pageDict.ContainsKey(TAG_ID))
					{
						float time = pageDict.ContainsKey(TAG_TIME) ? System.Convert.ToSingle(pageDict[TAG_TIME]) : 0f;
						pages.Add(new KeyValuePair<string, float>(pageDict[TAG_ID].ToString(), time));
					}
				}
			}
			else
			{
				pages.Add(new KeyValuePair<string, float>(storyId, 0f));
			}
			return pages;
		}
	}
}
