/*
 * Abstract base that adds no members of its own to JsonDataController.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public abstract class Ben10DataController : JsonDataController
    {
    }
}
