using UnityEngine;

/// <summary>
/// Music and sound effects, each played only while switched on (the switches kept in PlayerPrefs).
/// The audio device here is a stand-in, so playing a clip logs "play &lt;clip name&gt;".
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance;

    public AudioClip EatItem;
    public AudioClip[] EnemyExp;
    public AudioClip GamePlay;
    public AudioClip Click;

    private bool _onMusic;
    private bool _onSound;
    private AudioClip _background;

    public bool OnMusic
    {
        get { return _onMusic; }
        set
        {
            _onMusic = value;
            PlayerPrefs.SetInt("OnMusic", value ? 1 : 0);
            if (_background != null)
            {
                Debug.Log((value ? "play " : "stop ") + _background.name);
            }
        }
    }

    public bool OnSound
    {
        get { return _onSound; }
        set
        {
            _onSound = value;
            PlayerPrefs.SetInt("OnSound", value ? 1 : 0);
        }
    }

    private void Awake()
    {
        Instance = this;
        _onMusic = PlayerPrefs.GetInt("OnMusic", 1) == 1;
        _onSound = PlayerPrefs.GetInt("OnSound", 1) == 1;
    }

    /// <summary>
    /// Makes clip the music; it plays now if music is on, or when music is switched on.
    /// </summary>
    public static void PlayBackgroundSound(AudioClip clip, bool loop)
    {
        Instance._background = clip;
        if (Instance.OnMusic)
        {
            Debug.Log("play " + clip.name + (loop ? " (loop)" : string.Empty));
        }
    }

    public static void PlayEnemyExpSound(AudioClip clip)
    {
        PlaySoundEffect(clip);
    }

    public static void PlaySoundEffect(AudioClip clip)
    {
        if (Instance.OnSound)
        {
            Debug.Log("play " + clip.name);
        }
    }

    public void RunClickSound()
    {
        PlaySoundEffect(Click);
    }
}
