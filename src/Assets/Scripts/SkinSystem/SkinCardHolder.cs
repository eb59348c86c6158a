/*
 * Declares an empty asset type that the editor can create from the SkinSystem create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SkinCardholder", menuName = "SkinSystem/Skin Cardholder")]
public class SkinCardHolder : ScriptableObject
{

}
