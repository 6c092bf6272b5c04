namespace Eltanix
{
	/// <summary>
	/// Implementers get the frame time, so per-second rates must be scaled by deltaTime.
	/// </summary>
	public interface IUILiveController
	{
		/// <summary>
		/// Depends on the fps of the device to call the function Update()
		/// </summary>
		/// <param name="deltaTime"> Update's frame time</param>
		void UpdateAction (float deltaTime);
	}
}
