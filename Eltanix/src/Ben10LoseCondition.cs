/*
 * Gives the game its own LoseCondition type without adding any behavior.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10LoseCondition : LoseCondition
    {
    }
}
