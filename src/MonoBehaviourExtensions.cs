/*
 * Provides coroutines that move a MonoBehaviour's transform toward a point or a Transform by
 * linear interpolation over a travel time, then snap it to the exact target and invoke an optional
 * callback. The overload without a time moves the transform at once.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static IEnumerator MoveTo(this MonoBehaviour element, Vector3 target, float travelTime, Action callback)
    {
        // A near-zero travel time jumps straight to the target, which avoids dividing by
        // travelTime, and still yields one frame before the callback runs.
        if (Mathf.Abs(travelTime) < 0.00001f)
        {
            element.transform.position = target;
            yield return null;
        }
        else
        {
            var initialTime = Time.time;
            var initialPosition = element.transform.position;
            while (Time.time - initialTime < travelTime)
            {
                // The fraction of elapsed time sets the position. For example, 0.5 s into a 2 s
                // move places the transform 25% of the way.
                element.transform.position = Vector3.Lerp(initialPosition, target, (Time.time - initialTime) / travelTime);
                yield return null;
            }
            element.transform.position = target;
        }

        if (callback != null)
        {
            callback();
        }
    }

    public static IEnumerator MoveTo(this MonoBehaviour element, Transform target, float travelTime, Action callback)
    {
        // The inner move aims at the target's position as read now. The snap afterwards catches up
        // if the target has moved during travel.
        yield return MoveTo(element,target.position,travelTime,null);
        element.transform.position = target.position;
        if (callback != null)
        {
            callback();
        }
    }

    public static IEnumerator MoveTo(this MonoBehaviour element, Transform target, float travelTime)
    {
        return MoveTo(element, target, travelTime, null);
    }

    public static IEnumerator MoveTo(this MonoBehaviour element, Vector3 target, float travelTime)
    {
        return MoveTo(element, target, travelTime, null);
    }

    public static void MoveTo(this MonoBehaviour element, Vector3 target)
    {
        element.transform.position = target;
    }
}
