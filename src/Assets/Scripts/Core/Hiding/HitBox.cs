/*
 * Reacts to what the owner's hit box overlaps. Trees fade to half alpha and back, but only for the
 * player's character, and Hiding colliders switch owner.Hiding on enter and off on exit. Fades are
 * queued coroutines, and Update starts the next one only when none is playing, so one tree fades
 * at a time. A new enter or exit during a fade sets fadeInterrupt, which snaps the running fade to
 * its target on its next frame so the queue can move on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HitBox : MonoBehaviour
{
    [SerializeField] Character owner;
    public Character Owner { get => owner; }

    /// <summary>
    /// Holds fades that are already created but not started until Update dequeues them.
    /// </summary>
    Queue<IEnumerator> fadeQueue = new Queue<IEnumerator>();
    bool fadeTreeAnimPlaying = false;
    /// <summary>
    /// Lerp rate per second. At 60 fps each frame closes about 8% of the remaining gap, so fading
    /// from alpha 1 to 0.5 takes roughly 53 frames.
    /// </summary>
    float speed = 5f;
    bool fadeInterrupt = false;
    SpriteRenderer currentObj = null;

    Color startColor = new Color(1f, 1f, 1f, 1f);
    Color targetColor = new Color(1f, 1f, 1f, 0.5f);
   
    private void OnEnable()
    {
        // A fresh queue on enable drops any fades queued before the disable.
        fadeQueue = new Queue<IEnumerator>();
    }

    private void OnDisable()
    {
        fadeTreeAnimPlaying = false;
        fadeInterrupt = false;
        if (currentObj != null)
        {
            // Restores full opacity to a tree that was left mid-fade.
            currentObj.color = startColor;
            currentObj = null;
        }
    }

    private void Update()
    {
        if (fadeQueue.Count > 0 && !fadeTreeAnimPlaying)
        {
            StartCoroutine(fadeQueue.Dequeue());
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == GameLayers.Tree.Value)
        {
            if (coll.CompareTag("SmallTree") || coll.CompareTag("Tree"))
            {
                if (owner == GameManager.Instance.playerCharacter)
                {
                    if (fadeTreeAnimPlaying)
                    {
                        fadeInterrupt = true;
                    }
                    fadeQueue.Enqueue(FadedTree(coll.GetComponent<SpriteRenderer>(), targetColor));
                }
            }
        }
        else if(coll.gameObject.layer == GameLayers.Hiding.Value)
        {
            if (coll.CompareTag("Hiding"))
            {
                // This is a single flag, not a count, so leaving any Hiding collider clears it.
                owner.Hiding = true;
            }
        }
        else if (coll.gameObject.layer == GameLayers.HitBox.Value)
        {
            Debug.Log(owner.nameText.text);
        }

    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.layer == GameLayers.Tree.Value)
        {
            if (coll.CompareTag("SmallTree") || coll.CompareTag("Tree"))
            {
                if (owner == GameManager.Instance.playerCharacter)
                {
                    if (fadeTreeAnimPlaying)
                    {
                        fadeInterrupt = true;
                    }
                    fadeQueue.Enqueue(FadedTree(coll.GetComponent<SpriteRenderer>(), startColor));
                }
            }
        }
        else if (coll.gameObject.layer == GameLayers.Hiding.Value)
        {
            if (coll.CompareTag("Hiding"))
            {
                owner.Hiding = false;
            }
        }

    }

    /// <summary>
    /// Claims the single fade slot and records the sprite, so OnDisable can restore it.
    /// </summary>
    IEnumerator FadedTree(SpriteRenderer obj, Color _target)
    {
        fadeTreeAnimPlaying = true;
        currentObj = obj;
        yield return new WaitUntil(() =>
        {
            obj.color = Color.Lerp(obj.color, _target, speed * Time.deltaTime);
            // Ends when alpha is within 0.005 of the target, or at once if interrupted.
            if (Mathf.Abs(obj.color.a - _target.a) <= 0.005f || fadeInterrupt)
            {
                if (fadeInterrupt)
                {
                    // Only an interrupt snaps to the target. A normal finish can leave alpha up to
                    // 0.005 off.
                    obj.color = _target;
                }
                // Clearing the flag keeps the next queued fade from being cut off immediately.
                fadeInterrupt = false;
                return true;
            }
            return false;
        });
        currentObj = null;
        fadeTreeAnimPlaying = false;
    }
}
