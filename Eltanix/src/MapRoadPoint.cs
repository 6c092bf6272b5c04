using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	/// <summary>
	/// A dot of the road leading to a map base: lit like its base, on unless the base is locked
	/// and not completed.
	/// </summary>
	public class MapRoadPoint : MonoBehaviour
	{
		public Image PointImage;
		public Sprite ImageOn;
		public Sprite ImageOff;

		public bool IsOn { get; protected set; }

		public virtual void SetState(MapBaseState state)
		{
			IsOn = state.IsCompleted || !state.IsLocked;

			if (PointImage == null)
			{
				PointImage = GetComponent<Image>();
			}

			if (PointImage != null)
			{
				PointImage.overrideSprite = IsOn ? ImageOn : ImageOff;
			}
		}
	}
}
