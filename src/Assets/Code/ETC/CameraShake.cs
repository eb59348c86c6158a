/*
 * Shakes this camera around PlayerPosition for a short time when Shake is started as a coroutine.
 * While it runs, isShaking is true, and FollowingCamera checks that flag to stop following. With
 * shake at 0.1 and decreaseFactor at 1, a shake lasts about 0.1 seconds.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private static CameraShake _instance;
    public static CameraShake Instance { get => _instance; }

    [HideInInspector]
    public bool isShaking = false;
    private float shake = 0.1f;
    private float shakeAmount = 0.15f;
    private float decreaseFactor = 1f;

    public Transform PlayerPosition;

    private void Awake()
    {
        _instance = this;
    }

    public IEnumerator Shake()
    {
        isShaking = true;
        // WaitUntil runs the predicate once per frame, so each frame moves the camera to a new
        // random offset until the timer runs out.
        yield return new WaitUntil(() =>
        {
            if (shake > 0)
            {
                Vector3 ret = Random.insideUnitSphere * shakeAmount;
                transform.localPosition = new Vector3(PlayerPosition.position.x + ret.x, PlayerPosition.position.y + ret.y, -10f);
                shake -= Time.deltaTime * decreaseFactor;
                return false;
            }
            else
            {
                isShaking = false;
                // Resetting the timer lets the next Shake last the full time again.
                shake = 0.1f;
            }
            return true;
        });
    }
}
