/*
 * Base class for MonoBehaviour views with coroutine helpers: delayed callbacks, two clips played
 * back to back on the object's AudioSource, and destroying every child object.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class MonoBehaviourView : MonoBehaviour
{

    public void RunAfterTimeout(Action callback, float timeout)
    {
        // The callback runs on this behaviour's coroutine, so it is dropped if the object is
        // disabled or destroyed before the timeout.
        StartCoroutine(runWithTimeout(callback, timeout));
    }
    
    private IEnumerator runWithTimeout(Action callback, float timeout)
    {
        yield return new WaitForSeconds(timeout);
        callback();
    }

    public void Log(String message)
    {
        Debug.Log(message);
    }
    
    protected void Null() {}

    protected IEnumerator PlayOneSoundAfterAnother(AudioClip first, AudioClip second)
    {
        var source = GetComponent<AudioSource>();
        source.clip = first;
        source.Play();
        // Waits the full length of the first clip before swapping, so the second clip starts as
        // the first ends.
        yield return new WaitForSeconds(first.length);
        source.clip = second;
        source.Play();
    }

    protected void DeleteAllChildren()
    {
        for (var i=transform.childCount - 1 ; i >= 0; i--)
        {
            var child = transform.GetChild(i).gameObject;
            Destroy(child);
        }
    }
}
