/*
 * Exit closes the window and, in the close callback, closes the pop-up while asking it to clear
 * the queue.
 */
namespace Eltanix
{
	public class UIPurchaseFailController : UIWindowController 
	{
		public virtual void Exit()
		{
			Close(false, delegate (UIWindowController windowController) 
			                      {
									ClosePopUp(true);
			                      });
		}
	}
}
