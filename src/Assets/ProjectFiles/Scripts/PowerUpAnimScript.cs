/*
 * Shows power-up notifications one at a time from a queue. ShowPowerUp appends a type, and Update
 * starts the PowerUps coroutine whenever the queue is non-empty and nothing is playing. Each run
 * takes the first queued type and counts every copy of it. It removes all of those copies and
 * shows the icon, message and count for 1.5 seconds. It then reports the type and count through
 * onComplete. Disabling the object clears the queue and resets the playing flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpAnimScript : MonoBehaviour
{
    private static PowerUpAnimScript _instance;

    private void FireOnComplete(PowerUpType p, int c)
    {
        if (onComplete != null)
        {
            onComplete(p, c);
        }
    }

    /// <summary>
    /// Receives the type and the number of merged notifications after each display ends.
    /// </summary>
    public Action<PowerUpType, int> onComplete;
    public static PowerUpAnimScript Instance
    {
        get        {            return _instance;        }
    }

    public RectTransform PowerUpIcon;
    public TextMeshProUGUI PowerUpDescription;
    public TextMeshProUGUI PowerUpCount;

    public Animator PowerUpAnimController;

    public CanvasGroup _canvas;

    public PowerUpsIcons[] powerUpIcons;

    bool isAnimationPlaying = false;

    Dictionary<PowerUpType, PowerUpsIcons> powerUpIconMap = new Dictionary<PowerUpType, PowerUpsIcons>();

    List<PowerUpType> _powerUpsQueue = new List<PowerUpType>();

    private void Awake()
    {
        _instance = this;
        if (powerUpIcons.Length > 0)
        {
            foreach (var powerUpIcon in powerUpIcons)
            {
                // When two entries share a type, the first one wins.
                if (!powerUpIconMap.ContainsKey(powerUpIcon.Type))
                {
                    powerUpIconMap.Add(powerUpIcon.Type, powerUpIcon);
                }
            }
        }
    }

    void OnEnable()
    {
        PowerUpAnimController.SetBool("isPlaying", true);
        PowerUpIcon.gameObject.SetActive(true);
        PowerUpDescription.gameObject.SetActive(true);
        _canvas.alpha = 0;
    }

    void OnDisable()
    {
        PowerUpAnimController.Play("TakePowerUpAnim", 0, 0f);

        PowerUpAnimController.SetBool("isPlaying", false);

        _powerUpsQueue = new List<PowerUpType>();

        isAnimationPlaying = false;
        _canvas.alpha = 0;
    }

    private void Update()
    {
        if (_powerUpsQueue.Count > 0 && !isAnimationPlaying)
            StartCoroutine(PowerUps());
    }

    public void ShowPowerUp(PowerUpType p)
    {
        _powerUpsQueue.Add(p);
    }

    IEnumerator PowerUps()
    {
        PowerUpAnimController.SetBool("isPlaying", true);
        // The flag is set before the first yield, so Update cannot start a second run in the same
        // frame.
        isAnimationPlaying = true;
        var _notification = _powerUpsQueue.First();
        _canvas.alpha = 1;
        // Every queued type needs an entry in powerUpIcons, otherwise the dictionary lookup throws
        // KeyNotFoundException.
        PowerUpIcon.GetComponent<Image>().sprite = powerUpIconMap[_notification].Icon;
        PowerUpDescription.text = powerUpIconMap[_notification].Message;
        // Duplicates are merged into one notification: a queue of A, B, A shows A with a count of
        // 2 and leaves B.
        var powerupCount = _powerUpsQueue.Count(x => x == _notification);
        PowerUpCount.text = powerupCount.ToString();
        PowerUpAnimController.Play("TakePowerUpAnim", 0, 0f);
        // The loop iterates over a snapshot because Remove deletes one occurrence per call while
        // the queue is being changed.
        foreach (PowerUpType p in _powerUpsQueue.Where(x => x == _notification).ToList())
        {
            _powerUpsQueue.Remove(p);
        }

        yield return new WaitForSeconds(1.5f);
        _canvas.alpha = 0;
        isAnimationPlaying = false;
        PowerUpAnimController.SetBool("isPlaying", false);
        FireOnComplete(_notification, powerupCount);
    }
}
