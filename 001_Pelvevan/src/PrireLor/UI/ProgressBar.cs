/*
 * Drives an image's fillAmount through Progress and optionally shows a label text next to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrireLor.UI 
{
    public class ProgressBar : MonoBehaviour
    {
        public Image _value;
        public Text _num;

        /// <summary>
        /// Starts at -1, outside the fill range, so the first assignment of any value from 0 to 1
        /// is applied.
        /// </summary>
        private float _progress = -1f;

        public float Progress
        {
            set
            {
                if (value == _progress)
                {
                    return;
                }
                _progress = value;
                _value.fillAmount = value;
            }
            get
            {
                return _progress;
            }
        }

        public void SetText(string v)
        {
            if (_num != null)
            {
                _num.text = v;
            }
        }

        void OnDestroy()
        {
            _value.sprite = null;
        }
    }
}
