// Stand-in for the engine's UI Image, only the members this project calls.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		private Sprite overrideSpriteValue;
		private float fillAmountValue = 1f;

		/// <summary>The sprite shown: the override when one is set, else sprite.</summary>
		public Sprite overrideSprite
		{
			get { return overrideSpriteValue != null ? overrideSpriteValue : sprite; }
			set { overrideSpriteValue = value; }
		}

		public float fillAmount
		{
			get { return fillAmountValue; }
			set { fillAmountValue = Mathf.Clamp01(value); }
		}
	}
}
