// Stand-in for the LeanTween library, not the library itself: only moveY, which the scripts call.
using System;
using UnityEngine;

public static class LeanTween
{
    /// <summary>Moves the object's y from where it is to `to`, evenly over `time` seconds of frames.</summary>
    public static void moveY(GameObject gameObject, float to, float time)
    {
        float from = gameObject.transform.position.y, elapsed = 0;
        Engine.EveryFrame(() =>
        {
            elapsed += Time.deltaTime;
            var p = gameObject.transform.position;
            gameObject.transform.position = new Vector3(p.x, from + (to - from) * Math.Min(1, elapsed / time), p.z);
            return elapsed < time;
        });
    }
}
