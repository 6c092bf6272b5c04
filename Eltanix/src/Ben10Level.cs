/*
 * Empty subclass of the ElvaLia Level component, adding no members.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10Level : Level
    {
    }
}
