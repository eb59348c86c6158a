/*
 * Serializable record of a notification's type, sprite and two message texts.
 */
using System;
using UnityEngine;

[Serializable]
public class Notification
{
    public NotificationType _type;
    public Sprite _image;
    public string _messageStatic;
    public string _messageDynamic;
}
