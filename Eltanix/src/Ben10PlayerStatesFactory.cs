/*
 * Chooses one player state when several candidates compete. It prefers states tied to the current
 * character, then states tied to an active special skill, then general ones, and hands over to the
 * base factory when nothing applies. Only candidates whose config is a Ben10PlayerStateConfig take
 * part in the custom choice.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
    public class Ben10PlayerStatesFactory : PlayerStatesFactory
    {
        /// <summary>
        /// Sorts candidates into three lists. Additional holds fixed-character states for this
        /// character whose skill rule holds. General holds those plus states not limited to fixed
        /// characters. Skill-only holds skill states open to any character. Priority is an
        /// additional state needing the active skill, then the first additional state, then the
        /// first skill-only state, then the first general state. For example, with the skill
        /// active, an open skill state beats a plain generic state.
        /// </summary>
        protected override PlayerState SelectCorrectState(List<PlayerState> states, PlayerController playerController)
        {
            PlayerState state = null;

            if (states != null)
            {
                int statesCount = states.Count;

                // With zero or one candidate, the base selection runs directly.
                if (statesCount > 1)
                {
                    bool isSpecialSkillActive = playerController.CurrentCharacter.SpecialSkill != null && playerController.CurrentCharacter.SpecialSkill.CurrentState.Equals(CharacterSkillState.Active);
                    string actualCharacterId = playerController.CurrentCharacter.Id;

                    List<PlayerState> aditionalStates = new List<PlayerState>();
                    List<PlayerState> generalPurposesStates = new List<PlayerState>();
                    List<PlayerState> ignoringlFixedCharactersStates = new List<PlayerState>();

                    //Get all additionals states to jump
                    foreach (PlayerState playerState in states)
                    {
                        if (playerState != null)
                        {
                            if (playerState.StateConfig != null)
                            {
                                if (playerState.StateConfig is Ben10PlayerStateConfig)
                                {
                                    Ben10PlayerStateConfig stateConfig = (Ben10PlayerStateConfig)playerState.StateConfig;

                                    // A state that requires the skill qualifies only while the
                                    // skill is active; one that does not require it qualifies
                                    // regardless.
                                    bool isValidFixedStateToJump = stateConfig.UseOnlyWithFixedCharacters &&
                                                                      stateConfig.FixedCharacterIdList != null &&
                                                                      stateConfig.FixedCharacterIdList.Count > 0 &&
                                                                      stateConfig.FixedCharacterIdList.Contains(actualCharacterId) &&
                                                                      (!stateConfig.UseWithSkill || isSpecialSkillActive);

                                    if (isValidFixedStateToJump)
                                    {
                                        aditionalStates.Add(playerState);
                                        generalPurposesStates.Add(playerState);
                                    }
                                    else if (!stateConfig.UseOnlyWithFixedCharacters)
                                    {
                                        generalPurposesStates.Add(playerState);
                                    }

                                    // Collected regardless of fixed-character settings and
                                    // filtered in the next loop.
                                    if (isSpecialSkillActive && stateConfig.UseWithSkill)
                                    {
                                        ignoringlFixedCharactersStates.Add(playerState);
                                    }
                                }
                            }
                        }

                    }

                    // Keeps only skill states not limited to fixed characters whose fixed Id list
                    // is null or empty.
                    List<PlayerState> aux = new List<PlayerState>();

                    foreach (PlayerState currentState in ignoringlFixedCharactersStates)
                    {
                        Ben10PlayerStateConfig currentBen10StateConfig = (Ben10PlayerStateConfig)currentState.StateConfig;

                        if (!currentBen10StateConfig.UseOnlyWithFixedCharacters)
                        {
                            if (!(currentBen10StateConfig.FixedCharacterIdList != null && currentBen10StateConfig.FixedCharacterIdList.Count > 0))
                            {
                                aux.Add(currentState);

                            }
                        }
                    }

                    ignoringlFixedCharactersStates = aux;

                    if (aditionalStates.Count > 0)
                    {
                        for (int i = 0; i < aditionalStates.Count; i++)
                        {
                            PlayerState currentState = aditionalStates[i];
                            Ben10PlayerStateConfig stateConfig = (Ben10PlayerStateConfig)currentState.StateConfig;

                            if (stateConfig.UseWithSkill && isSpecialSkillActive)
                            {
                                state = currentState;
                                break;
                            }
                        }

                        if (state == null)
                        {
                            state = aditionalStates[0];
                        }
                    }
                    else if (ignoringlFixedCharactersStates.Count > 0)
                    {
                        state = ignoringlFixedCharactersStates[0];
                    }
                    else if (generalPurposesStates.Count > 0)
                    {
                        state = generalPurposesStates[0];
                    }
                }
            }

            // Also reached when no candidate has a Ben10PlayerStateConfig, or when every list
            // ended up empty.
            if (state == null)
            {
                state = base.SelectCorrectState(states, playerController);
            }

            return state;
        }
    }
}
