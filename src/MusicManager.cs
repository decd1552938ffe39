/*
 * Plays menu or game music on one AudioSource, but only when the "music" preference is 0. It keeps
 * the volume in PlayerPrefs under "musicVolume", defaulting to full volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour
{
    
    public static MusicManager Instance;
    public AudioClip musicMenu;
    public AudioClip musicGame;
    AudioSource musicSource;
    
    public Slider volumeSlider;
    void Awake()
    {
        Instance = this;
        musicSource = GetComponent<AudioSource>();
    }
    void Start()
    {
      musicSource.volume = PlayerPrefs.GetFloat("musicVolume", 1f);
    }

    /// <summary>
    /// Syncs the settings slider to the live volume. MainMenu calls it when settings are toggled.
    /// </summary>
    public void SettingSliderLoad()
    {
      volumeSlider.value = musicSource.volume; 
    }

    public void PlayMusicMenu()
    {
        if(PlayerPrefs.GetInt("music") == 0) 
      {
        musicSource.clip = musicMenu;
        musicSource.Play();
      }
    }

    public void PlayMusicGame()
    {
        if(PlayerPrefs.GetInt("music") == 0) 
      {
        musicSource.clip = musicGame;
        musicSource.Play();
      }
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }
    
    public void PauseMusic()
    {
        musicSource.Pause();
    }
    
    public void UnPauseMusic()
    {
        musicSource.UnPause();
    }

    public void SetVolume(float volume)
    {
      musicSource.volume = volume;
      PlayerPrefs.SetFloat("musicVolume", volume);
      // A volume of 0 pauses rather than stops, so raising it again resumes the track from where
      // it was.
      if (musicSource.volume == 0)
      {
        musicSource.Pause();
        Debug.Log("Музыка на паузе");
      }
      else
      {
        musicSource.UnPause();
        Debug.Log("Музыка снята с паузы");
      }
    }

}
