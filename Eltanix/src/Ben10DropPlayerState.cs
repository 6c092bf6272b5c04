/*
 * Inherits every drop behavior from DropPlayerState unchanged, adding no members.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class Ben10DropPlayerState : DropPlayerState
    {
    }
}
