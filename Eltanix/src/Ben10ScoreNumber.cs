/*
 * Shows a floating score by spawning one prefab per decimal digit as children of this object. Show
 * splits the number into digits, gives each an X offset centred on the object, and loads a prefab
 * named by a path prefix plus the digit. Each spawn schedules destruction of this whole object
 * after LifeTime seconds. The avoidnumber flag selects the prefix, and when false it also forces
 * NumberWidth to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine.UI;
namespace Eltanix
{
    public class Ben10ScoreNumber : MonoBehaviour
    {
        #region PUBLIC VARS

        public const string SCOREPARTICLE_PATH = "ScoreParticles/ScoreEnemyParticle";
        public const string SCOREPARTICLEBEN_PATH = "ScoreParticles/ScoreEnemyParticleBen";

        /// <summary>
        /// Shown by this class only as an inspector setting; spawning uses the prefabs loaded from
        /// Resources.
        /// </summary>
        public Sprite TextureNumber;

        public float NumberWidth;

        public Material mat;

        public float LifeTime = 1.0f;

        #endregion

        #region CUSTOM METHODS
        /// <summary>
        /// Peels digits off with % 10 and / 10, then reverses them. Example: 305 gives 5, 0, 3,
        /// reversed to [3, 0, 5]. Zero or a negative number gives an empty list, so Show spawns
        /// nothing.
        /// </summary>
        private List<int> CalculateDigits(int number)
        {
            List<int> _Digits = new List<int>();

            int _Number = number;

            while(_Number > 0)
            {
                int _ModResult = _Number % 10;
                _Number = _Number / 10;

                _Digits.Add(_ModResult);
            }

            _Digits.Reverse();

            return _Digits;
        }

        /// <summary>
        /// The prefab path is the chosen prefix followed by the digit, for example the base prefix
        /// plus "7". A missing resource, or a null mat, skips that digit.
        /// </summary>
        private void InstantiateNumber(int number, Color color, Vector3 offset,bool avoidNumber)
        {
            string _Path = SCOREPARTICLEBEN_PATH;
            if (!avoidNumber)
            {
                _Path = SCOREPARTICLE_PATH;
            }

            GameObject _SourceNumberGo = Resources.Load<GameObject>(_Path + number.ToString());
            if(_SourceNumberGo != null)
            {                
                if (mat != null)
                {
                    GameObject _NumberGo = (GameObject)Instantiate(_SourceNumberGo);
                    _NumberGo.transform.parent = transform;
                    _NumberGo.transform.localPosition = offset;

                    // Called once per spawned digit. The first call to fire destroys this object
                    // together with all its digit children.
                    Invoke("DestroyNumbers", LifeTime);
                }
                
            }
        }


        private void DestroyNumbers()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Centres the row on zero. Example: NumberWidth 1 and 3 digits gives a total half-width of
        /// 1.5 and offsets -1, 0 and 1.
        /// </summary>
        private Vector3 CalculateOffset(int digitIndex, int totalDigits)
        {
            Vector3 _Offset = Vector3.zero;

            float _TotalNumbersWidth = totalDigits * (NumberWidth / 2);
            float _OffsetX = digitIndex * NumberWidth - _TotalNumbersWidth + (NumberWidth / 2);

            _Offset = new Vector3(_OffsetX, 0, 0);

            return _Offset;
        }
        #endregion

        #region CUSTOM METHODS
        /// <summary>
        /// When avoidnumber is false, NumberWidth is set to 1 before offsets are computed. The
        /// plain particle prefix is used then, while true keeps the inspector width and uses the
        /// Ben prefix.
        /// </summary>
        public void Show(int number, Color color, bool avoidnumber)
        {
            if(!avoidnumber)
            {
                NumberWidth = 1f;
            }
            List<int> _DigitsList = this.CalculateDigits(number);
            if(_DigitsList != null && _DigitsList.Count > 0)
            {                
                for(int _Index = 0, _Count = _DigitsList.Count; _Index < _Count; ++ _Index)
                {
                    Vector3 _Offset = CalculateOffset(_Index, _Count);
                    InstantiateNumber(_DigitsList[_Index], color, _Offset,avoidnumber);
                }
            }
        }

        #endregion
    }
}
