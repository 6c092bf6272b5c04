/*
 * Declares an empty data class with only a parameterless constructor.
 */
using UnityEngine;
namespace Eltanix
{
    public class UIControllerData
    {
        public UIControllerData()
        {
        }
    }
}
