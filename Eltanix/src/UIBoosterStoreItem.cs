/*
 * Adds nothing to UIStoreItem, so all of its behavior comes from the base class.
 */
namespace Eltanix
{
	public class UIBoosterStoreItem : UIStoreItem 
	{
	}
}
