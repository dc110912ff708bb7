using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//Class for SFX settings
[System.Serializable]
public class AudioSFX
{
    public string name;
    public AudioClip sfxClip;
    public AudioManager.SFXType sfxType;
}

/// <summary>
/// Audio hub. The static BGM and SFX sources are kept across scene loads so sound carries between
/// scenes.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum SFXType
    {
        DespawnShield = 0,
        WallShield = 1,
        OffCooldown = 2,
        DomeShield = 3,
        ShieldImpact = 4,
        BuildingCollapse = 5,
        CrowdScream = 6,
        UFOUnitSpawn = 7,
        LaserFire = 8,
        LaserCharging = 9,
        ButtonClick = 10,
        ButtonHover = 11,
        ShadowBallBounce = 12,
    }

    public static AudioManager instance;
    public static AudioSource bgm, sfx;

    [Header("Level specific BGM")]
    [Tooltip("Boss BGM to play")]
    public AudioClip bossBgm;

    [Space(5)]
    [Header("List of SFX to be used")]
    public List<AudioSFX> sfxClips = new List<AudioSFX>();

    private void Awake()
    {
        //map to a single instance
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private void Start()
    {
        //find audio source with tags
        if(bgm == null)
        {
            bgm = FindAudioSource("BGM");
        }

        if(sfx == null)
        {
            sfx = FindAudioSource("SFX");
        }

        // Cleanup runs before the boss check, so the boss clip below replaces whatever scene music
        // was taken over.
        CheckAudioSources();

        //map to a single instance
        if (instance != this)
        {
            Destroy(gameObject);
        }

        if (LevelManager.currentLevel == LevelManager.bossLevel)
        {
            if (SceneManager.GetActiveScene().name == "Level")
            {
                bgm.clip = bossBgm;
                bgm.Play();
            }
        }

    }

    //Call this function to play the damn sound effects lol
    public void PlaySFX(SFXType playSFXType, int variant = 1)
    {
        if(sfx != null)
        {
            // variant is a 1-based index among entries of the same sfxType, in list order. Variant 2
            // plays the second match. With no match or no sfx source, nothing plays.
            int counter = 1;
            foreach(AudioSFX audioSFX in sfxClips)
            {
                if(playSFXType == audioSFX.sfxType)
                {
                    if (counter == variant)
                    {
                        sfx.PlayOneShot(audioSFX.sfxClip);
                        return;
                    }
                    counter++;
                }
            }
        }
    }

    AudioSource FindAudioSource(string tag)
    {
        GameObject taggedObject = GameObject.FindGameObjectWithTag(tag);

        if(taggedObject != null)
        {
            AudioSource source = taggedObject.GetComponent<AudioSource>();
            if(source != null)
            {
                // Kept across scene loads so the static reference stays valid.
                DontDestroyOnLoad(source.gameObject);
                return source;
            }
        }

        return null;
    }

    //cleansing of duplicates audio sources
    void CheckAudioSources()
    {
        // Only the stored bgm and sfx sources survive. A new scene's BGM-tagged source with a
        // different clip first hands that clip to the kept bgm. A matching clip keeps playing
        // without a restart.
        AudioSource[] sources = FindObjectsOfType<AudioSource>();
        foreach(AudioSource source in sources)
        {
            if(source.tag == "BGM" && source != bgm && bgm.clip != source.clip)
            {
                //replace current bgm with incoming bgm
                bgm.clip = source.clip;
                bgm.Play();
            }
            if(source != bgm && source != sfx)
            {
                Destroy(source.gameObject);
            }
        }
    }
}
