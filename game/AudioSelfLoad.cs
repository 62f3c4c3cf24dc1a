/*
 * Loads and plays a looping clip at volume 0.4 from Audio/<object name>/<level name>, so the
 * object's name picks the folder and the current level picks the clip. Start mutes the source when
 * the music setting is off, and begins playback by itself only on levels whose names carry the
 * campaign or arena tag; in other scenes StartDefault or StartAudio must be called. Clips come
 * from the audio bundle when one is loaded, otherwise from ResourceLoader.
 */
using UnityEngine;

public class AudioSelfLoad : MonoBehaviour
{
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.mute = !Settings.GetInstance().musicVolume;
        if (PlayerProgress.GetInstance().currentLevelName.Contains(GameConfig.CAMPAIGN_LEVEL_TAG) || PlayerProgress.GetInstance().currentLevelName.Contains(GameConfig.ARENA_LEVEL_TAG))
        {
            StartDefault();
        }
    }

    public void StartDefault()
    {
        string levelName = PlayerProgress.GetInstance().currentLevelName;
        // Every music object shares one arena track, so any level name containing ARENA becomes
        // ARENA_LEVEL.
        if (name.Contains("Music") && levelName.Contains("ARENA"))
        {
            levelName = "ARENA_LEVEL";
        }
        // Ambient clips are shared between levels: market, theatre, castle and dojo use the
        // cemetery clip, garden uses the forest clip, and an arena level uses its campaign
        // counterpart by swapping the tag in its name.
        if (name.Contains("Ambient"))
        {
            if (levelName.Contains(GameConfig.CAMPAIGN_LEVEL_MARKET) || levelName.Contains(GameConfig.CAMPAIGN_LEVEL_THEATRE) || levelName.Contains(GameConfig.CAMPAIGN_LEVEL_CASTLE) || levelName.Contains(GameConfig.CAMPAIGN_LEVEL_DOJO))
            {
                levelName = GameConfig.CAMPAIGN_LEVEL_CEMETERY;
            }
            else if (levelName.Contains(GameConfig.CAMPAIGN_LEVEL_GARDEN))
            {
                levelName = GameConfig.CAMPAIGN_LEVEL_FOREST;
            }
            else if (levelName.Contains(GameConfig.ARENA_LEVEL_TAG))
            {
                levelName = levelName.Replace(GameConfig.ARENA_LEVEL_TAG, GameConfig.CAMPAIGN_LEVEL_TAG);
            }
        }
        if (BundleHolder.Instance.audiosBundle != null)
        {
            StartAudio(BundleHolder.Instance.audiosBundle.Load("Audio/" + name + "/" + levelName) as AudioClip, true, 0.4f);
        }
        else
        {
            StartAudio(ResourceLoader.Load("Audio/" + name + "/" + levelName) as AudioClip, true, 0.4f);
        }
    }

    public void StartAudio(AudioClip clip, bool loop, float volume)
    {
        audioSource.Stop();
        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.volume = volume;
        audioSource.Play();
    }

    public void StopAudio()
    {
        audioSource.Stop();
    }
}
