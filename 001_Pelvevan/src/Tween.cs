/*
 * Moves a Vector3 from one value to another over a set time with a quadratic ease-out, one tween
 * per GameObject. ValueTo finds or adds the component and resets its state, so a new call replaces
 * any running tween on that object. Update then advances the clock, passes each eased value to
 * update, and at the duration disables itself before calling finish, so finish may start another
 * tween.
 */
using UnityEngine;
using System;

public class Tween : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private Action<Vector3> update;
    private Action finish;
    private float elapsedtime;
    private bool working=false;

    public static Vector3 ValueTo(GameObject obj, Vector3 from, Vector3 to, float duration, Action<Vector3> update = null, Action finish = null)
    {
        Tween tween = obj.GetComponent<Tween>();
        if (!tween)
            tween = obj.AddComponent<Tween>();
        tween.elapsedtime = 0f;
        tween.working = true;
        tween.enabled = true;
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        tween.update = update;
        tween.finish = finish;
        return Vector3.zero;
    }

    private static Vector3 QuadOut(Vector3 start, Vector3 end, float duration, float elapsedTime)
    {
        if (elapsedTime >= duration)
            return end;
        // t = elapsed/duration, result = start + (end-start)·t·(2-t); e.g. 0 to 10 over 2s at 1s
        // gives t 0.5 and 7.5.
        return (elapsedTime /= duration) * (elapsedTime - 2) * -(end - start) + start;
    }

	void Update () {
        if (working == true)
        {
            elapsedtime += Time.deltaTime;
            var value = QuadOut(from, to, duration, elapsedtime);
            if (this.update != null)
                this.update(value);
            if (elapsedtime >= duration)
            {
                working = false;
                enabled = false;
                if (this.finish != null)
                    this.finish();
            }
        }
	}
}
