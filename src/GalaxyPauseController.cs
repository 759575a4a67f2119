/*
 * Pause panel. Enabling it freezes the game with a zero Time.timeScale, sets the state to PAUSE
 * and listens for the device back button, which resumes. Disabling it removes the listener and
 * restores the MAINGAME state, so Resume only has to deactivate the object. Every button sets
 * timeScale back to 1 first, since the scale is global and a zero would carry into the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GalaxyPauseController : MonoBehaviour
{
    [SerializeField] private bl_SceneLoader sceneLoader;
    private void OnEnable()
    {
        Time.timeScale = 0;
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.PAUSE);
        GalaxyAndroidBackButton.PressBackButton += OnPressDeviceBackButton;
    }

    public void BackToMenu()
    {
        Time.timeScale = 1;
        FirebaseLogger.LogButtonClick("pause", "Menu");
        sceneLoader.LoadLevel("Home");
    }

    public void Resume()
    {
        Time.timeScale = 1;
        FirebaseLogger.LogButtonClick("pause", "Resume");
        // Deactivating runs OnDisable, which unsubscribes and resets the state.
        gameObject.SetActive(false);
    }

    void OnPressDeviceBackButton()
    {
        // Back presses act only while this panel's PAUSE state is current.
        if (PersistentSingleton<GalaxyAndroidBackButton>.Instance.SceneState == SceneState.PAUSE)
        {
            Resume();
        }
    }

    private void OnDisable()
    {
        GalaxyAndroidBackButton.PressBackButton -= OnPressDeviceBackButton;
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.MAINGAME);
    }

    public void Restart()
    {
        Time.timeScale = 1;
        FirebaseLogger.LogButtonClick("pause", "Restart");
        sceneLoader.LoadLevel(SceneManager.GetActiveScene().name);
    }
}
