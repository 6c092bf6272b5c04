/*
 * End-of-level experience screen that grants rewards and then animates them. Init loads each team
 * member's score plus the "Eltanix" entry, applies them as character and omnitrix experience,
 * fills the element rows, and derives the bar timing from the score; InitControllers adds hard
 * coins from the score. After FillBar is called, Update drains a full bar frame by frame and
 * counts one point into the Result text each time the fill crosses the next threshold. Once the
 * points run out it raises OnExperienceAdded.
 */
using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIExperienceController : UIBaseController
    {
        public const int EXP_X_HARDCOINS = 100;
        public const int EXP_X_SCORE = 100;
        public const int EXP_X_SCORE_ALIEN = 1;
        public const int MIN_EXPERIENCE_AMOUNT_FOR_FINISH_LEVEL = 100;

        /// <summary>
        /// Static, so every instance shares it; Update raises it once per drain, passing the
        /// counted total.
        /// </summary>
        public static Action<float> OnExperienceAdded;

        public List<UIExperienceElement> ExperienceElements;
        public RectTransform ExperienceElementsParent;

        public Text Result;
        public Image ExperienceBar;
        public AudioClip ExperienceAudio;

        /// <summary>
        /// Hard coins granted in InitControllers, one per 100 score, as worked out by
        /// GetExperienceByScore.
        /// </summary>
        protected int ExpToAdd;
        protected float TotalExperience;

        /// <summary>
        /// Set by FillBar and cleared by Update when the drain ends; Update does nothing while it
        /// is false.
        /// </summary>
        protected bool AddExperience;

        protected Dictionary<string, float> Experience;

        /// <summary>
        /// Points still to count; it starts as the score divided by 100 and Update decrements it.
        /// </summary>
        protected float FinalScore;
        /// <summary>
        /// Bar fill level at or below which the next point is counted; it moves down by
        /// fillAmountPerPoint after each point.
        /// </summary>
        public float nextAmountToAddPoint;

        /// <summary>
        /// Init recomputes this as fill drained per second, so the whole bar takes timePerPoint ×
        /// points seconds to empty.
        /// </summary>
        public float fillBarTime = 1f;
        public float timePerPoint = 0.2f;
        public float fillAmountPerPoint = 1f;

        public override void Init(bool forceLoad = false)
        {
            if (!IsInitialized || forceLoad)
            {
                LoadExperienceData();
                ApplyExperience();
                InstantiateExperienceElements();
                base.Init(forceLoad);

                if(ExperienceBar != null)
                {
                    ExperienceBar.fillAmount = 1.0f;
                }
                // Example: a score of 500 gives 5 points, 0.2 fill per point, a first threshold of
                // 0.8 and a drain rate of 1/(0.2 × 5) = 1 per second. A score of 0 leaves
                // fillAmountPerPoint at its previous value and makes the rate infinite, but Update
                // then skips the drain.
                FinalScore = (Ben10GameManager.Instance.ScoreManager.Score / 100f);
                if(FinalScore > 0.0f)
                {
                    fillAmountPerPoint = 1.0f / FinalScore;
                }

                // Clamped at 0 so that a single point, or less than one, still has a reachable
                // threshold.
                nextAmountToAddPoint = Mathf.Max(0.0f, 1.0f - fillAmountPerPoint);

                fillBarTime = 1.0f / (timePerPoint * FinalScore);
            }
        }

        public override void InitControllers(bool forceLoad = false)
        {
            if (ExperienceElements != null)
            {
                foreach (UIExperienceElement experienceElement in ExperienceElements)
                {
                    if (experienceElement != null)
                    {
                        experienceElement.Init(false);
                    }
                }
            }

            if (Result != null)
            {
                TotalExperience = 0.0f;
                // Result restarts at "+0" on every InitControllers, so Update counts up from zero.
                Result.text = "+" + TotalExperience.ToString();
            }

            if (ExperienceBar != null)
            {
                // Runs only when a bar is assigned; for example, a score of 250 adds 2 hard coins
                // and a score of 50 adds 1.
                ExpToAdd = GetExperienceByScore((int) Ben10GameManager.Instance.Ben10ScoreManager.Score);
                Ben10GameManager.Instance.Ben10PlayerManager.AddHardCoins(ExpToAdd);
            }
        }

        public virtual void Update()
        {
            if (AddExperience)
            {
                if (FinalScore > 0.0f)
                {
                    // Time.deltaTime keeps the drain independent of frame rate; the sound is
                    // requested on every frame of the drain.
                    ExperienceBar.fillAmount -= fillBarTime * Time.deltaTime;
                    if (ExperienceAudio != null)
                    {
                        Ben10GameManager.Instance.SoundManager.PlaySound(ExperienceAudio);
                    }

                    // At most one point is counted per frame, even if the fill dropped past
                    // several thresholds.
                    if (ExperienceBar.fillAmount <= nextAmountToAddPoint)
                    {
                        FinalScore -= 1.0f;
                        TotalExperience += 1;
                        Result.text = "+" + TotalExperience.ToString();

                        nextAmountToAddPoint -= fillAmountPerPoint;

                        // Ends the count once the thresholds reach the bottom. With a fractional
                        // score such as 250 (2.5 points, 0.4 per point), the thresholds go 0.6,
                        // 0.2 and then below 0, so 2 points are counted.
                        if (nextAmountToAddPoint <= 0.0f)
                        {
                            nextAmountToAddPoint = 0.0f;
                            FinalScore = 0.0f;
                        }
                    }
                    
                }
                else
                {
                    // Reached on the frame after the count ends, or at once when there was no
                    // score; the bar and threshold are reset so later frames do nothing.
                    if (OnExperienceAdded != null)
                    {
                        OnExperienceAdded(TotalExperience);
                    }

                    ExperienceBar.fillAmount = 0.0f;
                    nextAmountToAddPoint = 0.0f;
                    AddExperience = false;
                }
            }
        }

        public virtual void FillBar()
        {
            AddExperience = true;
        }

        public virtual void ApplyExperience()
        {
            if (Experience != null && Experience.Count > 0)
            {
                foreach (string id in Experience.Keys)
                {
                    // Converted one to one with truncation, so a score of 3.7 gives 3 and any
                    // score above 0 gives at least 1.
                    int alienExp = GetAlienExperienceByScore(Experience[id]);
                    // The "Eltanix" key goes to the omnitrix; every other key is treated as a
                    // character id.
                    if (id.Equals("Eltanix"))
                    {
                        Ben10GameManager.Instance.OmnitrixManager.AddExperience(alienExp);
                    }
                    else
                    {
                        Ben10GameManager.Instance.Ben10CharacterManager.AddExperience(alienExp, id);
                    }
                }
            }
        }

        protected void LoadExperienceData()
        {
            List<string> team = Ben10GameManager.Instance.Ben10PlayerManager.GetTeam();
            Experience = Singleton<ExperienceManager>.Instance.GetCharactersScore(team);
            // Add throws if the team already contains "Eltanix" as a key.
            Experience.Add("Eltanix", Singleton<ExperienceManager>.Instance.GetCharacterScore("Eltanix"));
        }

        protected void InstantiateExperienceElements()
        {
            if (Experience != null && Experience.Count > 0 && ExperienceElements != null && ExperienceElements.Count > 0)
            {
                int count = 0;
                foreach (string id in Experience.Keys)
                {
                    // Rows are matched to entries in dictionary enumeration order, so the list
                    // needs at least as many rows as Experience has entries, or the indexing
                    // throws.
                    UIExperienceElement experienceElement = ExperienceElements[count];
                    int expValue = GetExperienceByScore(Experience[id]);

                    experienceElement.ElementValueText = "+ " + expValue + " Experience";

                    // The "Eltanix" row keeps whatever sprite it already had; the other rows get
                    // the character's transformation avatar.
                    if (!id.Equals("Eltanix"))
                    {
                        experienceElement.ElementValueSprite = Singleton<CharacterAvatarManager>.Instance.GetAvatarsData(id).TransformationAvatar.GetSprite();
                    }

                    count++;
                }

               TotalExperience = 0.0f;
            }
        }

        /// <summary>
        /// Example: 250 gives 2, 99 gives 1, and 0 or a negative score gives 0.
        /// </summary>
        public virtual int GetExperienceByScore(float Score)
        {
            int exp = 0;
            if (Score >= EXP_X_SCORE)
            {
                exp = (int) (Score / (EXP_X_SCORE * 1f));
            }
            else if (Score > 0)
            {
                exp = 1;
            }
            return exp;
        }

        public virtual int GetAlienExperienceByScore(float Score)
        {
            int exp = 0;
            if (Score >= EXP_X_SCORE_ALIEN)
            {
                exp = (int)(Score / (EXP_X_SCORE_ALIEN * 1f));
            }
            else if (Score > 0)
            {
                exp = 1;
            }
            return exp;
        }

        /// <summary>
        /// Same as GetAlienExperienceByScore, except that a zero or negative score returns
        /// EXP_X_HARDCOINS (100) instead of 0.
        /// </summary>
        public virtual int GetOmnitrixExperienceByScore(float Score)
        {
            int exp = EXP_X_HARDCOINS;
            if (Score >= EXP_X_SCORE_ALIEN)
            {
                exp = (int)(Score / (EXP_X_SCORE_ALIEN * 1f));
            }
            else if (Score > 0)
            {
                exp = 1;
            }
            return exp;
        }
    }
}
