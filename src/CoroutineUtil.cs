using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    /// <summary>
    /// Waits in real time, so pause and slow motion do not stretch the wait.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
    }
}
