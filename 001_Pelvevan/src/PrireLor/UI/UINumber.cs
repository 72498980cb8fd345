/*
 * Turns a long into per-digit sprites on UI Images. UINumBase supplies the Value property and
 * splitNum, which breaks a number into digits. Setting Value on UINumber clamps negatives to zero,
 * splits the number, and fills a fixed list of Image slots from the NumFont, aligned left or
 * right.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace PrireLor.UI
{
    public class UINumBase : MonoBehaviour
    {
        public virtual long Value { get; set; }

        /// <summary>
        /// Peels off the last digit with % 10 and inserts it at the front, so 305 yields [3, 0, 5]
        /// and zero yields [0]. Callers clamp negatives first.
        /// </summary>
        protected List<long> splitNum(long num)
        {
            List<long> sptNum = new List<long>();
            if (num == 0)
            {
                sptNum.Add(0);
            }
            else
            {
                sptNum.Clear();
                while (num != 0)
                {
                    long n = num % 10;
                    sptNum.Insert(0, n);
                    num = num / 10;
                }
            }

            return sptNum;
        }
    }

    public class UINumber : UINumBase
    {
        public enum AlignType
        {
            rihgt,
            left
        }

        public AlignType align;
        public NumFont font;
        public List<Image> numbers;
        public bool showZreo;

        /// <summary>
        /// Starting at long.MinValue makes the first assignment of any other value differ, so the
        /// digits are drawn on the first set.
        /// </summary>
        long _value = long.MinValue;
        public override long Value
        {
            set
            {
                if (value == _value) return;
                _value = value;
                SetNum(_value);
            }
            get
            {
                return _value;
            }
        }

        void SetNum(long num)
        {
            num = Math.Max(0, num);
            var spt = splitNum(num);

            // When the number has more digits than there are slots, only the leading digits are
            // shown: 123456 in four slots shows 1234.
            int count = Mathf.Min(spt.Count, numbers.Count);

            switch (align)
            {
                case AlignType.rihgt:
                    {
                        // With 5 slots and 3 digits, start is 2. Slots 2 to 4 take the digits, and
                        // slots 0 and 1 show zeros when showZreo is set or are hidden otherwise.
                        int start = numbers.Count - count;
                        for (int i = 0; i < count; i++)
                        {
                            int index = start + i;
                            numbers[index].gameObject.SetActive(true);
                            numbers[index].sprite = font.NumSprite(spt[i]);
                        }

                        for (int i = 0; i < start; i++)
                        {
                            if (showZreo)
                            {
                                numbers[i].gameObject.SetActive(true);
                                numbers[i].sprite = font.NumSprite(0);
                            }
                            else
                            {
                                numbers[i].gameObject.SetActive(false);
                            }

                        }
                    }
                    break;
                case AlignType.left:
                    for (int i = 0; i < count; i++)
                    {
                        numbers[i].gameObject.SetActive(true);
                        numbers[i].sprite = font.NumSprite(spt[i]);
                    }

                    // Left alignment hides the trailing slots and ignores showZreo.
                    for (int i = count; i < numbers.Count; i++)
                    {
                        numbers[i].gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}
