/*
 * Serializable state settings that Ben10PlayerStatesFactory reads to choose among candidate states
 * by current character and special-skill activity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    [Serializable]
    public class Ben10PlayerStateConfig: PlayerStateConfig
    {
        public bool UseWithSkill;
        public bool UseOnlyWithFixedCharacters;
        public List<string> FixedCharacterIdList = new List<string>();
        public List<TweakConfigState> TweakConfigParameters;
        public bool IsValidStateToTranform = true;
        public bool IsValidStateToBackToBen = true;
    }
}
