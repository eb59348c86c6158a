using UnityEngine;

/// <summary>
/// A bot. It has no behaviour beyond Character's own; TargetPoint is the mark the player's aim puts on it.
/// </summary>
public class AICharacter : Character
{
    public SpriteRenderer TargetPoint;

    protected override void TargetColorChange(Color c)
    {
        TargetPoint.color = c;
    }
}
