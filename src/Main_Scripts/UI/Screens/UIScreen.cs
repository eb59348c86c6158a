/*
 * Base screen that runs the ShowScreen hook on enable and the HideScreen hook on disable.
 * Subclasses override these hooks.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour   
{

    #region MonoBehaviour Functions

    protected virtual void OnEnable()
    {
        ShowScreen();
    }

    protected virtual void OnDisable()
    {
        HideScreen();
    }

    #endregion

    #region Public Functions

    protected virtual void ShowScreen()
    { }

    protected virtual void HideScreen()
    { }

    #endregion

}
