/*
 * Empty subclass of the ElvaLia LevelSetting type, adding no members.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10LevelSetting : LevelSetting
    {
    }
}
