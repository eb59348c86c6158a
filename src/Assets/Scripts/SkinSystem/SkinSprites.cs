/*
 * Serializable bundle of a skin's body and hand sprites, name, index and color.
 */
using System;
using UnityEngine;

[Serializable]
public class SkinSprites
{
    public Sprite skin;
    public Sprite hands;
    public string skinName;
    public int index;
    public Color SkinHue;
}
