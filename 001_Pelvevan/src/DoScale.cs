#if UNITY_5_5_OR_NEWER
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class DoScale : GameTweenBase
{

    protected override void InitTweener()
    {
        var rect = GetComponent<RectTransform>();
        if (!rect)
            return;
        if (!itsLocation)
        {
            //使用前记录startvalue，放在start回调里
            onStart.AddListener(() =>
            {
                rect.localScale = startValue;
            });
        }

        anim = rect.DOScale(endValue, time);
    }
}

#endif
