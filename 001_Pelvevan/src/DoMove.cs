#if UNITY_5_5_OR_NEWER
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class DoMove : GameTweenBase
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
                rect.anchoredPosition3D = startValue;
            });
        }
        if (space == Space.Local)
            anim = rect.DOLocalMove(endValue, time);
        else if (space == Space.World)
            anim = rect.DOMove(endValue, time);
    }
}

#endif
