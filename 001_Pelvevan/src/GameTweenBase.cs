#if UNITY_5_5_OR_NEWER
/*
 * A tween set up on a UI object (DoMove, DoRotation, DoScale): each time the object is enabled it
 * builds its tween (InitTweener), raises onStart, which puts the object at startValue unless it
 * starts from where it is (itsLocation), and plays to endValue over time; onComplete at the end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public abstract class GameTweenBase : MonoBehaviour
{
    public enum Space
    {
        Local,
        World,
    }

    /// <summary>
    /// Start from the object's own location instead of startValue.
    /// </summary>
    public bool itsLocation = true;
    public Space space = Space.Local;
    public Vector3 startValue;
    public Vector3 endValue;
    public float time = 1f;
    public float delay;
    public Ease ease = Ease.Linear;
    public int loops = 1;
    public UnityEvent onStart = new UnityEvent();
    public UnityEvent onComplete = new UnityEvent();

    protected Tweener anim;

    protected abstract void InitTweener();

    void OnEnable()
    {
        if (anim != null)
        {
            anim.Kill();
        }
        anim = null;
        onStart.RemoveAllListeners();
        InitTweener();
        onStart.Invoke();
        if (anim == null)
        {
            return;
        }
        anim.SetDelay(delay).SetEase(ease).SetLoops(loops).OnComplete(onComplete.Invoke);
    }

    void OnDisable()
    {
        if (anim != null)
        {
            anim.Kill();
        }
    }
}
#endif
