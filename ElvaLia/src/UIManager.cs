using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Base of the managers of a UI screen shown by the PopUpManager. PopUpType is the pop-up id
	/// the screen is shown with; windows compare it to know which pop-up was shown or dismissed.
	/// </summary>
	public class UIManager : AnimatorCallbackReceiver
	{
		public int PopUpType;
	}
}
