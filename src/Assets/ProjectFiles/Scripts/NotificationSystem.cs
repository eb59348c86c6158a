/*
 * Queues pop-up notifications and shows them one at a time. Each PushNotification overload looks
 * up the entry for a type in Notifications, may overwrite its icon and texts, and enqueues it
 * together with a font size. Update starts NotificationAnimation whenever the queue has items and
 * nothing is playing, and deactivates the object once both are idle. Pushing a notification
 * reactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class NotificationSystem : MonoBehaviour
{
    private static NotificationSystem _instance;

    public static NotificationSystem Instance
    {
        get { return _instance; }
    }

    public Animator NotificationAnimController;

    public Image NotificationIcon;

    public TextMeshProUGUI NotificationStaticText;

    public Text NotificationDynamicText;

    public List<Notification> Notifications;

    Queue<Notification> _notificationQueue = new Queue<Notification>();
    /// <summary>
    /// Font sizes are enqueued and dequeued in step with _notificationQueue, so the two queues must
    /// always change together to stay aligned.
    /// </summary>
    Queue<int> _fontSizeQueue = new Queue<int>();

    bool isAnimationPlaying = false;

    private void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        NotificationAnimController.SetBool("isPlaying", true);
    }

    void OnDisable()
    {
        NotificationAnimController.SetBool("isPlaying", false);
        // Deactivation stops running coroutines, so the queues are dropped and isAnimationPlaying
        // is reset here. Without the reset the flag could stay true and block every later
        // notification.
        _notificationQueue = new Queue<Notification>();
        _fontSizeQueue = new Queue<int>();
        isAnimationPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_notificationQueue.Count > 0 && !isAnimationPlaying)
        {
            StartCoroutine(NotificationAnimation());
        }
        else if (_notificationQueue.Count == 0 && !isAnimationPlaying)
        {
            gameObject.SetActive(false);
        }
    }

    private Notification GetNotification(NotificationType _type)
    {
        // Single throws unless exactly one entry in Notifications has this type.
        return Notifications.Where(n => n._type == _type).Single();
    }

    public void PushNotification(NotificationType _type)
    {
        this.gameObject.SetActive(true);
        Notification _notification = GetNotification(_type);
        _notificationQueue.Enqueue(_notification);
        // Text-only notifications use font size 25; the overloads that also set an icon use 30.
        _fontSizeQueue.Enqueue(25);
    }

    public void PushNotification(NotificationType _type, string _name)
    {
        this.gameObject.SetActive(true);
        Notification _notification = GetNotification(_type);
        _notification._messageDynamic = _name;
        _notificationQueue.Enqueue(_notification);
        _fontSizeQueue.Enqueue(25);
    }

    public void PushNotification(NotificationType _type, string _name, Sprite _icon)
    {
        this.gameObject.SetActive(true);
        Notification _notification = GetNotification(_type);
        _notification._image = _icon;
        _notification._messageDynamic = _name;
        _notificationQueue.Enqueue(_notification);
        _fontSizeQueue.Enqueue(30);
    }

    public void PushNotification(NotificationType _type, string _name, Sprite _icon, string _staticText)
    {
        this.gameObject.SetActive(true);
        Notification _notification = GetNotification(_type);
        _notification._image = _icon;
        _notification._messageDynamic = _name;
        _notification._messageStatic = _staticText;
        _notificationQueue.Enqueue(_notification);
        _fontSizeQueue.Enqueue(30);

    }

    IEnumerator NotificationAnimation()
    {
        isAnimationPlaying = true;
        var _notification = _notificationQueue.Dequeue();
        NotificationIcon.sprite = _notification._image;
        NotificationStaticText.text = _notification._messageStatic;
        NotificationDynamicText.text = _notification._messageDynamic;
        NotificationDynamicText.fontSize = _fontSizeQueue.Dequeue();
        // Layer -1 and normalized time 0 restart the clip from its start, even if it is already
        // playing.
        NotificationAnimController.Play("NotificationPopupAnim", -1, 0f);
        // The wait uses scaled time, so the 1.55 s hold stretches or stops with Time.timeScale.
        // The next queued item starts on a later Update.
        yield return new WaitForSeconds(1.55f);
        isAnimationPlaying = false;
        
    }
}
