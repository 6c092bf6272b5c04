/*
 * Adds no members and behaves exactly like the base GameSettingsDataController.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10GameSettingsDataController : GameSettingsDataController
    {
    }
}
