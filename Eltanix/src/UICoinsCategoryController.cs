/*
 * Adds nothing to UIStoreCategoryController, so loading and item setup are all inherited.
 */
namespace Eltanix
{
	public class UICoinsCategoryController : UIStoreCategoryController 
	{
	}
}
