using UnityEngine;

public enum SoundType
{
    Button_Click,
    Enemy_Explosion,
    Boss_Explosion,
    Enemy_Shoot,
    BigBomb
}

public class GalaxySoundManager : PersistentSingleton<GalaxySoundManager>
{
    /// <summary>
    /// One clip per SoundType, in the enum's order.
    /// </summary>
    [SerializeField] private AudioClip[] clips = new AudioClip[0];
    private AudioSource audioSource;

    public void PlaySound(SoundType type)
    {
        // The saved sfx mute flag silences every effect; music has its own flag.
        if (PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("MA_sfxMute") != 0)
        {
            return;
        }
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
        }
        audioSource.PlayOneShot(clips[(int)type]);
    }
}
