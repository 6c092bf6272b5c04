/*
 * Shows daily-challenge progress: a collected/total counter while the challenge is incomplete, and
 * one card per collectible type, turned face up once that type has been collected.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Eltanix
{
	public class UIDailyChallengeProgressController : MonoBehaviour 
	{
		protected const string ITEMS_COUNTER = "{0}/{1}";

		public List<Sprite> BackCards;
		public List<Sprite> FrontCards;
		public List<UnityEngine.UI.Image> Cards;
		protected List<string> CollectedItems;
		public UnityEngine.UI.Text CounterItems;

		public void Init()
		{
			CollectedItems = Singleton<DailyChallengeManager>.Instance.CollectedItems;

			if(CounterItems != null)
			{
				if(Singleton<DailyChallengeManager>.Instance.IsChallengeCompleted())
				{
					CounterItems.gameObject.SetActive(false);
				}
				else
				{
					CounterItems.gameObject.SetActive(true);
					CounterItems.text = string.Format(ITEMS_COUNTER, Singleton<DailyChallengeManager>.Instance.CollectedItems.Count.ToString(),
						Singleton<DailyChallengeManager>.Instance.TotalItems.Count.ToString());
				}
			}

			List<int> cardsIndex = new List<int>();
			foreach (string aType in CollectedItems) {
				// Each stored name is parsed back into DailyChallengeCollectibleType, and
				// Enum.Parse throws on a name the enum lacks. Red goes to card 0, Green to 1,
				// Orange to 2, Purple to 3 and Blue to 4.
				switch((DailyChallengeCollectibleType) System.Enum.Parse(typeof(DailyChallengeCollectibleType), aType))
				{
				case DailyChallengeCollectibleType.SumoRed:
					cardsIndex.Add(0);
					break;
				case DailyChallengeCollectibleType.SumoPurple:
					cardsIndex.Add(3);
					break;
				case DailyChallengeCollectibleType.SumoOrange:
					cardsIndex.Add(2);
					break;
				case DailyChallengeCollectibleType.SumoGreen:
					cardsIndex.Add(1);
					break;
				case DailyChallengeCollectibleType.SumoBlue:
					cardsIndex.Add(4);
					break;
				default:
					break;
				}
			}

			// Cards, FrontCards and BackCards are indexed in parallel, so both sprite lists need
			// at least Cards.Count entries. Example: collected SumoRed and SumoBlue give indices
			// {0, 4}, so cards 0 and 4 show fronts and cards 1 to 3 show backs.
			for (int i = 0; i < Cards.Count; i++) {
				if (cardsIndex.Contains (i)) {
					Cards [i].sprite = FrontCards [i];
				} else {
					Cards [i].sprite = BackCards [i];
				}
			}
		}
	}
}
