/*
 * Lays out digit Images in a row under this transform and grows the row as needed. On first use,
 * Init adopts the child Images. SetNum then clamps the number to zero, splits it into digits,
 * creates any missing Image, places each one space apart according to align, and disables the
 * rest.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace PrireLor.UI
{
    public class UINumberX : UINumBase
    {
        public enum AlignType
        {
            rihgt,
            center,
            left,
        }

        public AlignType align;
        public NumFont font;
        public float space;

        /// <summary>
        /// Filled lazily by Init. Entries may be null when a child has no Image, and SetNum
        /// replaces those with new ones.
        /// </summary>
        List<Image> numbers = new List<Image>();

        bool inited = false;
        void Init()
        {
            if (inited == true) return;

            inited = true;
            for (int i = 0; i < transform.childCount; i++)
            {
                var img = transform.GetChild(i).GetComponent<Image>();
                numbers.Add(img);
            }
        }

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
            Init();

            num = Math.Max(0, num);
            var spt = splitNum(num);
            int count = spt.Count;

            // Slots beyond the end of the list are appended and null slots are replaced, so
            // numbers[i] is always set by the time it is read below.
            for (int i = 0; i < count; i++)
            {
                Image image = null;
                if (i >= numbers.Count)
                {
                    numbers.Add(CreatImgae(i.ToString()));
                }
                else
                {
                    image = numbers[i];
                    if (image == null)
                    {
                        image = CreatImgae(i.ToString());
                        numbers[i] = image;
                    }
                }

                // Vector3.one leaves y and z at 1; only x changes with the alignment.
                Vector3 local = Vector3.one;

                switch (align)
                {
                    case AlignType.rihgt:
                        // For 3 digits and space 10, right alignment gives x values of -20, -10
                        // and 0. Center gives -10, 0 and 10, and left gives 0, 10 and 20.
                        local.x = -(count - 1 - i) * space;
                        break;
                    case AlignType.center:
                        local.x = (i - (count * 0.5f - 0.5f)) * space;
                        break;
                    case AlignType.left:
                        local.x = i * space;
                        break;
                }

                image = numbers[i];
                image.enabled = true;
                image.transform.localPosition = local;
                image.sprite = font.NumSprite(spt[i]);
                image.SetNativeSize();
            }

            // Extra slots keep their GameObjects active; only the Image component is disabled, and
            // SetNum enables it again when the slot is reused.
            for (int i = count; i < numbers.Count; i++)
            {
                if (numbers[i] != null)
                {
                    numbers[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds a child on the same layer with unit scale and a CanvasRenderer plus an Image,
        /// named after its digit index.
        /// </summary>
        Image CreatImgae(string name)
        {
            GameObject go = new GameObject(name);
            go.layer = gameObject.layer;
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;

            go.AddComponent<CanvasRenderer>();
            return go.AddComponent<Image>();
        }
    }
}
