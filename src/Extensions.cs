/*
 * Adds helpers that run a callback after a delay on a MonoBehaviour's coroutine and that search a
 * transform hierarchy by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static void DelayedAction(this MonoBehaviour mb, float delay, Action onComplete)
    {
        // The coroutine runs on mb, so deactivating or destroying mb cancels the callback.
        mb.StartCoroutine(DelayCoroutine(delay, onComplete));
    }

    public static IEnumerator DelayCoroutine(float delay, Action onComplete)
    {
        yield return new WaitForSeconds(delay);
        onComplete.Invoke();
    }

    public static Transform FindDeepChild(this Transform aParent, string aName)
    {
        // This is a breadth-first search: aParent is checked first, the shallowest match wins, and
        // null means no match.
        var queue = new Queue<Transform>();
        queue.Enqueue(aParent);
        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            if (current.name == aName)
                return current;
            foreach (Transform child in current)
                queue.Enqueue(child);
        }
        return null;
    }
}
