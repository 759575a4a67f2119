/*
 * Plays the home background music on start when the saved mute flag is 0, and exposes play and
 * stop for other code.
 */
using UnityEngine;

public class HomeMusicBackGround : MonoBehaviour
{
    AudioSource bgMusic;

    private void Start()
    {
        bgMusic = GetComponent<AudioSource>();

        if (PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("MA_musicMute") == 0)
        {
            PlayBGMusic();
        }
    }

    public void PlayBGMusic()
    {
        bgMusic.Play();
    }

    public void StopBGMusic()
    {
        bgMusic.Stop();
    }
}
