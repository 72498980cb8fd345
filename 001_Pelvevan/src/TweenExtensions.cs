#if UNITY_5_5_OR_NEWER
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class TweenExtensions
{
    public static GameTweenBase GetTween(this Transform target)
    {
        return target.GetComponent<GameTweenBase>();
    }

    public static GameTweenBase[] GetTweens(this Transform target)
    {
        return target.GetComponents<GameTweenBase>();
    }
}

#endif
