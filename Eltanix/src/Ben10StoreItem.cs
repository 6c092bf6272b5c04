/*
 * Declares a store item type that adds nothing to the StoreItem it extends.
 */
using ElvaLia;

namespace Eltanix
{
	public class Ben10StoreItem : StoreItem
	{


	}
}
