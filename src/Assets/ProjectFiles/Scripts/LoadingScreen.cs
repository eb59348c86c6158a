/*
 * Overrides ShowScreen with an empty body and omits the base call.
 */
using UnityEngine;

public class LoadingScreen : UIScreen
{
    protected override void ShowScreen()
    {
    }
}
