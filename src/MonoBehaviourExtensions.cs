/*
 * Coroutine-based helpers that run a callback or destroy a GameObject after a delay, plus
 * shortcuts for component lookup and instantiation. Each Execute and Destroy method starts a
 * coroutine on the given MonoBehaviour, so it runs only while that behaviour can run coroutines.
 * The public IEnumerator methods can also be started directly, as RoutineHelperExtensions does
 * with DestroyAfterRoutine.
 */
using UnityEngine;
using System.Collections;
using Staple;

public static class MonoBehaviourExtensions
{
    /// <summary>
    /// WaitForSeconds counts scaled time, so the callback waits as long as Time.timeScale stays 0;
    /// ExecuteAfterRealSeconds is not affected by this.
    /// </summary>
    public static void ExecuteAfter(this MonoBehaviour monoBehaviour, float seconds, System.Action functionToExecute)
    {
        monoBehaviour.StartCoroutine(WaitRoutine(seconds, functionToExecute));
    }
    
    public static void ExecuteAfterFixedFrames(this MonoBehaviour monoBehaviour, int frames, System.Action functionToExecute)
    {
        monoBehaviour.StartCoroutine(WaitFixedFramesRoutine(functionToExecute, frames));
    }
    
    public static void ExecuteAfterRealSeconds(this MonoBehaviour monoBehaviour, float seconds, System.Action functionToExecute)
    {
        monoBehaviour.StartCoroutine(WaitRealSeconds(seconds, functionToExecute));
    }
    
    public static IEnumerator WaitRoutine(float seconds, System.Action functionToExecute)
    {
        yield return new WaitForSeconds(seconds);
        functionToExecute();
    }
    
    public static IEnumerator WaitRealSeconds(float seconds, System.Action functionToExecute)
    {
        // Sums unscaled frame deltas, so a timeScale pause does not delay it; with seconds at 0 or
        // less the loop is skipped and the callback runs at once.
        float t = 0;
        while (t < seconds)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        functionToExecute();
    }
    
    public static void DestroyAfter(this MonoBehaviour monoBehaviour, float seconds)
    {
        monoBehaviour.StartCoroutine(DestroyAfterRoutine(monoBehaviour, seconds));
    }
    
    public static IEnumerator DestroyAfterRoutine(this Component component, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Destroys the whole GameObject, not only the component.
        UnityEngine.Object.Destroy(component.gameObject);
    }
    
    public static IEnumerator WaitFixedFramesRoutine(System.Action functionToExecute, int frames)
    {
        // With frames at 0 the callback runs immediately; with frames at 2 it waits for two fixed
        // updates first.
        int frame = 0;
        while(frame < frames)
        {
            frame++;
            yield return new WaitForFixedUpdate();
        }
        functionToExecute();
    }



    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {

        T result = component.GetComponent<T>();
        if (result == null)
        {
            result = component.gameObject.AddComponent<T>();
        }
        return result;
    }
    
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {

        T result = gameObject.GetComponent<T>();
        if (result == null)
        {
            result = gameObject.AddComponent<T>();
        }
        return result;
    }

    public static T InstantiateAndParent<T>(this Component component, Object original) where T : Component
    {
        // The cast throws InvalidCastException if original is not a T; the copy is parented
        // without keeping its world position and is then centered on the parent.
        T instance = GameObject.Instantiate<T>((T)original);
        instance.transform.SetParent(component.transform, false);
        instance.transform.localPosition = Vector3.zero;
        return instance;
    }

    public static T InstantiateAndParent<T>(this Component component, Object original, Vector3 localPosition, Transform parent = null) where T : Component
    {
        T instance = GameObject.Instantiate<T>((T)original);

        // A null parent falls back to the calling component's transform.
        instance.transform.SetParent(parent ?? component.transform, false);

        instance.transform.localPosition = localPosition;
        return instance;
    }
}
