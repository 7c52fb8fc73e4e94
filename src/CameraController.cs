/*
 * Shakes the main camera through static calls, jittering it around the position captured in Awake
 * and snapping back there when the shake ends.
 */
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    static Transform _cam;
    public static Vector3 originalPosition;

    private void Awake()
    {
        _cam = Camera.main.transform;
        originalPosition = _cam.transform.position;
    }

    public static void Shake(float duration = 0.15f, float intensity = 0.1f)
    {
        // Needs Awake to have run and some MonoBehaviour on the camera object to host the
        // coroutine.
        _cam.GetComponent<MonoBehaviour>().StartCoroutine(ShakeRoutine(duration, intensity));
    }

    static IEnumerator ShakeRoutine(float duration = 0.15f, float intensity = 0.1f)
    {
        float startTime = Time.time;

        while (Time.time - startTime < duration)
        {
            // Offsets x and y by up to intensity each frame; the hit shakes use 0.02, so the
            // camera moves at most 0.02 units per axis.
            _cam.transform.position = originalPosition + (new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * intensity);
            yield return new WaitForEndOfFrame();
        }

        _cam.transform.position = originalPosition;
    }
}
