/*
 * Holds one sprite per decimal digit for UI number components to look up. NumSprite takes a
 * numeric digit and SetSprite takes a one-character string; both cover 0 through 9 only. OnDestroy
 * drops all ten references.
 */
using UnityEngine;

namespace PrireLor.UI
{
    public class NumFont : MonoBehaviour
    {
        //数字
        public Sprite num_0;
        public Sprite num_1;
        public Sprite num_2;
        public Sprite num_3;
        public Sprite num_4;
        public Sprite num_5;
        public Sprite num_6;
        public Sprite num_7;
        public Sprite num_8;
        public Sprite num_9;

        /// <summary>
        /// Returns null for any value outside 0 to 9, so callers must pass single digits such as
        /// those from UINumBase.splitNum.
        /// </summary>
        public Sprite NumSprite(long num)
        {
            switch (num)
            {
                case 0: return num_0;
                case 1: return num_1;
                case 2: return num_2;
                case 3: return num_3;
                case 4: return num_4;
                case 5: return num_5;
                case 6: return num_6;
                case 7: return num_7;
                case 8: return num_8;
                case 9: return num_9;
            }

            return null;
        }

        /// <summary>
        /// Strings other than "0" through "9", including multi-digit strings and null, change
        /// nothing.
        /// </summary>
        public void SetSprite(string num, Sprite sprite)
        {
            switch (num)
            {
                case "0": num_0 = sprite; break;
                case "1": num_1 = sprite; break;
                case "2": num_2 = sprite; break;
                case "3": num_3 = sprite; break;
                case "4": num_4 = sprite; break;
                case "5": num_5 = sprite; break;
                case "6": num_6 = sprite; break;
                case "7": num_7 = sprite; break;
                case "8": num_8 = sprite; break;
                case "9": num_9 = sprite; break;
            }
        }

        void OnDestroy()
        {
            num_0 = null;
            num_1 = null;
            num_2 = null;
            num_3 = null;
            num_4 = null;
            num_5 = null;
            num_6 = null;
            num_7 = null;
            num_8 = null;
            num_9 = null;
        }
    }
}
