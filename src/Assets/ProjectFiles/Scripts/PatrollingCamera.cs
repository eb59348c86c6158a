/*
 * Moves the camera between random points inside the current living area while isPatrolling is set,
 * drawing targets from GameManager.Instance.CurrentLivingAreaSize. StartCamPatrol arms it and
 * picks the first target, and Update does the movement each frame. Setting interrupt, or shrinking
 * the area to 10 or less with the camera at finalPos, ends it. Patrol holds the same per-frame
 * steps inside a WaitUntil.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PatrollingCamera : MonoBehaviour {
    private static PatrollingCamera _instance;
    [HideInInspector]
    public bool interrupt = false;

    public static PatrollingCamera Instance
    {
        get { return _instance; }
    }

    public bool isPatrolling = false;

    private Vector3 targetPos;
    /// <summary>
    /// The camera is pinned to this point once the area radius drops to 50 or less. Every target
    /// keeps z at -10.
    /// </summary>
    private Vector3 finalPos = new Vector3(0, 0, -10);

    private void Awake()
    {
        _instance = this;
    }

    private void Update()
    {
        if (isPatrolling)
        {
            // Moves toward the target at 5 units per second.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 5f * Time.deltaTime);
            // A new target is picked on arrival within 1 unit, when the camera is outside the area
            // radius, or when no players remain, but only while the radius exceeds 50. For
            // example, radius 120 gives a target within 120 of the origin.
            if (GameMath.DistanceCalculate(transform.localPosition, targetPos) < 1f || GameMath.DistanceCalculate(transform.localPosition, Vector3.zero) >= GameManager.Instance.CurrentLivingAreaSize || GameManager.Instance.PlayerCount == 0)
            {
                if (GameManager.Instance.CurrentLivingAreaSize > 50f)
                {
                    targetPos = Random.insideUnitCircle * GameManager.Instance.CurrentLivingAreaSize;
                    // insideUnitCircle is a Vector2, so z becomes 0 on assignment and is set back
                    // to -10 here.
                    targetPos = new Vector3(targetPos.x, targetPos.y, -10);
                }
            }

            if (GameManager.Instance.CurrentLivingAreaSize <= 50f)
            {
                targetPos = finalPos;
            }

            // && binds tighter than ||, so interrupt alone stops patrolling. Otherwise the radius
            // must be 10 or less and the world position must equal finalPos exactly.
            if (GameManager.Instance.CurrentLivingAreaSize <= 10f && transform.position == finalPos || interrupt)
            {
                isPatrolling = false;
            }
        }
    }

    IEnumerator Patrol()
    {
        isPatrolling = true;
        targetPos = Random.insideUnitCircle * GameManager.Instance.CurrentLivingAreaSize;
        targetPos = new Vector3(targetPos.x, targetPos.y, -10);

        yield return new WaitUntil(() =>
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 5f * Time.deltaTime);
            if (GameMath.DistanceCalculate(transform.localPosition, targetPos) < 1f || GameMath.DistanceCalculate(transform.localPosition, Vector3.zero) >= GameManager.Instance.CurrentLivingAreaSize || GameManager.Instance.PlayerCount == 0)
            {
                if (GameManager.Instance.CurrentLivingAreaSize > 50f)
                {
                    targetPos = Random.insideUnitCircle * GameManager.Instance.CurrentLivingAreaSize;
                    targetPos = new Vector3(targetPos.x, targetPos.y, -10);
                }
            }

            if (GameManager.Instance.CurrentLivingAreaSize <= 50f)
            {
                targetPos = finalPos;
            }

            if (GameManager.Instance.CurrentLivingAreaSize <= 10f && transform.position == finalPos || interrupt)
            {
                return true;
            }

            return false;
        });
        interrupt = false;
        isPatrolling = false;
    }

    public void StartCamPatrol()
    {
        isPatrolling = true;
        // Clearing interrupt is needed, or a leftover true would end the patrol on the first
        // Update.
        interrupt = false;
        targetPos = Random.insideUnitCircle * GameManager.Instance.CurrentLivingAreaSize;
        targetPos = new Vector3(targetPos.x, targetPos.y, -10);
    }

    public void StopCamPatrol()
    {
        // Only clears the flag; the camera stays where it is.
        isPatrolling = false;
    }
}
