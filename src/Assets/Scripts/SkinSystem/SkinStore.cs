/*
 * Asset holding the ordered skin list; positions in it are the skin indexes other scripts use.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinStore : ScriptableObject
{
    public List<SkinSettings> skins = new List<SkinSettings>();
}
