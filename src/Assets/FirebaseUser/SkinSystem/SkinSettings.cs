/*
 * Describes one skin as an asset and keeps its per-player state in PlayerPrefs, keyed by the
 * skin's name: an opened flag stored as 1 or 0, and, for multiple-variant skins, the chosen
 * variant stored as "skinName_index". The SkinSprites property reads or writes that choice.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSkin", menuName = "SkinSystem/Skin")]
public class SkinSettings : ScriptableObject
{
    public string name;
    public string description;
    public SkinType skinType;
    public SkinCondition skinCondition;
    public SkinPlatform skinPlatform;
    public int limit;
    public double watchAgainHourLimit;
    public SkinSprites skinSprites;
    public SkinSprites[] multipleSkinSprites;
    public bool onlyForMobile;

    string tag;
    public string openedTag
    {
        get
        {
            // Built once, then cached: a name of "Cat" gives "Skin_Cat".
            if (string.IsNullOrEmpty(tag))
                tag = $"Skin_{name}";

            return tag;
        }
    }

    public void SetOpenStatus(bool val)
    {
        PlayerPrefs.SetInt(openedTag, val ? 1 : 0);
    }

    public bool Opened
    {
        get { return PlayerPrefs.GetInt(openedTag, 0) == 1; }
    }

    public string selectedMultipleIndex
    {
        // With nothing stored, this defaults to the first variant, so an empty multipleSkinSprites
        // throws here.
        get { return PlayerPrefs.GetString($"SelectedMultipleIndex_{name}", $"{multipleSkinSprites[0].skinName}_{multipleSkinSprites[0].index}"); }
        set { PlayerPrefs.SetString($"SelectedMultipleIndex_{name}", value); }
    }

    public SkinSprites RandomMultipleSkinSprite()
    {
        // The int overload of Random.Range excludes the upper bound, so any index from 0 to
        // Length-1 can be picked.
        SkinSprites selected = multipleSkinSprites[Random.Range(0, multipleSkinSprites.Length)];
        return selected;
    }

    public SkinSprites SkinSprites
    {
        get
        {
            // Single throws unless exactly one variant matches the stored key.
            if (skinType == SkinType.Multiple)
                return multipleSkinSprites.Single(ss => $"{ss.skinName}_{ss.index}" == selectedMultipleIndex);
            else
                return skinSprites;
        }
        set
        {
            if (skinType == SkinType.Multiple)
                selectedMultipleIndex = $"{value.skinName}_{value.index}";
            // This runs for every skin type, so a Multiple skin also overwrites skinSprites.
            skinSprites = value;
        }
    }
}
