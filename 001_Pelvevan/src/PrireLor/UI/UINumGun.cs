/*
 * Animates a UINumBase value from startValue to endValue over time seconds once GunDong starts it.
 */
using UnityEngine;

namespace PrireLor.UI
{
    public class UINumGun : MonoBehaviour
    {
        public UINumBase num;
        public float time;
        public int startValue;
        public int endValue;

        float endTime;

        bool open;

        /// <summary>
        /// Passing -1 for time, which is the default, keeps the time already set on the component.
        /// </summary>
        public void SetData(int start, int end, float time = -1)
        {
            startValue = start;
            endValue = end;
            this.time = time == -1 ? this.time : time;
            num.Value = startValue;
        }

        void Update()
        {
            if (open == false) return;

            // r is the elapsed fraction. With time 2 and 1.5 seconds left, r is 0.25, so the shown
            // value is a quarter of the way from start to end.
            float r = 1 - (endTime - Time.time) / time;
            if (r >= 1)
            {
                open = false;
                r = 1;
            }

            num.Value = (int)Mathf.Lerp(startValue, endValue, r);
        }

        public void GunDong()
        {
            endTime = Time.time + time;
            open = true;
        }
    }
}
