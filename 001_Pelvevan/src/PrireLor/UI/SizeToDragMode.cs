/*
 * Turns a ScrollRect's horizontal and vertical scrolling on only along the axes where this element
 * is larger than the ScrollRect's own rect, and re-checks whenever this element's size changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrireLor.UI
{
    public class SizeToDragMode : UIBehaviour
    {
        public ScrollRect scrollRect;

        protected override void Awake()
        {
            base.Awake();
            Transform temp = transform.parent;
            // With no ScrollRect assigned, this walks up the parents to the nearest one and
            // applies the check once; if the root is reached first, scrollRect stays null.
            if (scrollRect == null)
            {
                while (temp != null)
                {
                    scrollRect = temp.GetComponent<ScrollRect>();
                    if (scrollRect != null)
                    {
                        OnRectTransformDimensionsChange();
                        return;
                    }
                    else
                    {
                        temp = temp.parent;
                    }
                }
            }
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            RectTransform rect = GetComponent<RectTransform>();
            if (scrollRect == null)
            {
                XDebug.Log(" scrollRect is null", LogHelper.SYS);
                return;
            }

            RectTransform scrollRectRect = scrollRect.GetComponent<RectTransform>();
            // For example, 800-wide content in a 600-wide view allows horizontal dragging, but
            // 500-wide content does not.
            scrollRect.horizontal = rect.rect.width > scrollRectRect.rect.width ? true : false;
            scrollRect.vertical = rect.rect.height > scrollRectRect.rect.height ? true : false;
        }
    }
}
