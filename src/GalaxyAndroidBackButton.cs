using System;
using UnityEngine;

public enum SceneState
{
    HOME,
    POPUPASKING,
    MAINGAME,
    PAUSE,
    VICTORY,
    GAMEOVER,
    POWERUP,
    UPGRADE
}

/// <summary>
/// Raises PressBackButton when the device's back key goes down; each screen's listener checks
/// SceneState to know whether the press is its own.
/// </summary>
public class GalaxyAndroidBackButton : PersistentSingleton<GalaxyAndroidBackButton>
{
    public static event Action PressBackButton;
    public bool isAvailableClickBack;
    public SceneState SceneState { get; private set; }

    public void SetSceneState(SceneState state)
    {
        SceneState = state;
    }

    void Update()
    {
        // The back key arrives as Escape.
        if (Input.GetKeyDown(KeyCode.Escape) && isAvailableClickBack && PressBackButton != null)
        {
            PressBackButton();
        }
    }
}
