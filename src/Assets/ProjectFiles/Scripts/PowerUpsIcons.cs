using System;
using UnityEngine;

[Serializable]
public class PowerUpsIcons
{
    public PowerUpType Type;
    public Sprite Icon;
    public string Message;
}
