/*
 * Lets a trigger open an alternative path in the module generator, but only for chosen characters.
 * When the player hits the trigger, the player's current character is checked against
 * ValidCharacters. If it passes, that character and the generator's active module are stored. A
 * later LaunchTrigger generates the path at AlternativePathIndexToActivate only if a module was
 * stored. If LaunchTrigger runs before any qualifying hit, or the generator reported no active
 * module, nothing is generated.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Eltanix
{
	public class AlternativePathActivatorTrigger : ElvaLia.TriggerModuleObject
	{
        #region VARS DECLARATION

        /// <summary>
        /// Path index handed unchanged to ModuleGenerator.GenerateAlternativePath when the trigger
        /// launches.
        /// </summary>
        public int AlternativePathIndexToActivate;
        /// <summary>
        /// Character ids allowed to open the path. A null or empty list accepts any character whose
        /// id is non-empty. Null or empty entries are skipped, and matching uses string.Equals,
        /// which is exact and case-sensitive.
        /// </summary>
        public List<string> ValidCharacters;

        /// <summary>
        /// Both are written together by LoadAlternativePathConfig. A non-null CurrentModule is the
        /// only thing that lets LaunchTrigger activate the path.
        /// </summary>
        protected ElvaLia.GameCharacter CurrentCharacter;
        protected ElvaLia.Module CurrentModule;

        #endregion

        #region UNITY CALLBACKS

        protected override void Awake()
        {
            base.Awake();

            // Cleared on wake so that a launch before any qualifying collision does nothing.
            this.CurrentCharacter = null;
            this.CurrentModule = null;
        }

        #endregion

        #region BASE METHODS

        public override void LaunchTrigger()
        {
            base.LaunchTrigger();

            // Null until a qualifying character has collided and the generator returned an active
            // module.
            if(this.CurrentModule != null)
            {
                this.ActivateAlternativePath();
            }
        }

        public override void Collide(ControllerColliderHit hit)
        {
            if(hit != null)
            {
                if(hit.gameObject != null)
                {
                    // The controller is searched for in the hierarchy of the colliding
                    // CharacterController's object, not in the hit object.
                    ElvaLia.PlayerController _PlayerController = ElvaLia.GameObjectUtils.GetComponentInHierarchy<ElvaLia.PlayerController>(hit.controller.gameObject, true, true);
                    if(_PlayerController != null)
                    {
                        this.CheckAlternativePathActivation(_PlayerController);

                        // Runs after any player hit, even one whose character failed the check, so
                        // a disabled collider blocks later attempts through this collider.
                        if(this.DisableColliderOnCollide)
                        {
                            if(Collider != null)
                            {
                                Collider.enabled = false;
                            }
                        }
                    }
                }
            }
        }

        public override void Collide(Collider collider)
        {
            if(collider != null && collider.gameObject != null)
            {
                // This overload does not inspect what touched it. Any non-null collider is treated
                // as the game manager's player controller.
                ElvaLia.PlayerController _PlayerController = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController;
                if(_PlayerController != null)
                {
                    this.CheckAlternativePathActivation(_PlayerController);

                    if(this.DisableColliderOnCollide)
                    {
                        if(Collider != null)
                        {
                            Collider.enabled = false;
                        }
                    }
                }
            }
        }

        #endregion

        #region ABSTRACT METHODS

        /// <summary>
        /// A character that fails IsCorrectCharacter leaves the stored character and module
        /// untouched.
        /// </summary>
        protected virtual void CheckAlternativePathActivation(ElvaLia.PlayerController playerController)
        {
            ElvaLia.GameCharacter _CurrentCharacter = playerController.CurrentCharacter;
            if(this.IsCorrectCharacter(_CurrentCharacter))
            {
                this.LoadAlternativePathConfig(_CurrentCharacter);
            }
        }

        /// <summary>
        /// Example: with ValidCharacters ["A","B"], id "B" returns true and id "C" returns false.
        /// With an empty list, any non-empty id returns true. A null character or empty id always
        /// returns false.
        /// </summary>
        protected virtual bool IsCorrectCharacter(ElvaLia.GameCharacter character)
        {
            bool _IsValidCharacter = false;

            if(character != null)
            {
                if(!string.IsNullOrEmpty(character.Id))
                {
                    if(ValidCharacters != null && ValidCharacters.Count > 0)
                    {
                        string _CurrentCharacterId = character.Id;

                        foreach(string _ValidCharacter in ValidCharacters)
                        {
                            if(!string.IsNullOrEmpty(_ValidCharacter))
                            {
                                if(_ValidCharacter.Equals(_CurrentCharacterId))
                                {
                                    _IsValidCharacter = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        _IsValidCharacter = true;
                    }
                }
            }

            return _IsValidCharacter;
        }

        protected virtual ElvaLia.Module GetCurrentModule()
        {
            ElvaLia.Module _CurrentActiveModule = Ben10GameManager.Instance.ModuleGenerator.GetCurrentActiveModule();

            return _CurrentActiveModule;
        }

        /// <summary>
        /// Each qualifying hit overwrites both fields, so the module stored is the one active at
        /// the latest qualifying hit.
        /// </summary>
        protected virtual void LoadAlternativePathConfig(ElvaLia.GameCharacter character)
        {
            this.CurrentCharacter = character;
            this.CurrentModule = this.GetCurrentModule();
        }

        protected virtual void ActivateAlternativePath()
        {
            // The stored module is not passed along; the generator receives only the path index.
            Ben10GameManager.Instance.ModuleGenerator.GenerateAlternativePath(this.AlternativePathIndexToActivate);
        }

        #endregion
    }
}
