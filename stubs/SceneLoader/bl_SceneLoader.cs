// Stand-in for the scene loader plug-in: loads the scene through SceneManager (no loading screen).
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string level) => SceneManager.LoadScene(level);
}

public static class bl_SceneLoaderUtils
{
    public static bl_SceneLoader GetLoader =>
        Object.FindObjectOfType<bl_SceneLoader>() ?? new GameObject("SceneLoader").AddComponent<bl_SceneLoader>();
}
