/*
 * Plays short sound effects from a growing pool of AudioSources on one object that is kept across
 * scene loads. Each named PlaySound method first checks that the "sound" preference is 0.
 * PlaySound then picks an idle source, and PlaySFX marks that source busy by setting its clip. It
 * frees the source by clearing the clip once the clip's length has passed. When every source is
 * busy, a new one is added and stays in the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    private static SFXManager _instance;

    /// <summary>
    /// Returns the existing instance. If there is none, it creates an object and adds the
    /// component; Awake runs during AddComponent and sets _instance to it.
    /// </summary>
    public static SFXManager Instance
    {
      get
      {
        if(_instance != null)
        {
          return _instance;
        }    
        GameObject gameObject = new GameObject("SFXManager");
        return gameObject.AddComponent<SFXManager>();
      }
    }

    Dictionary<int, AudioSource> AudioSources;

    int countAuS = 0;
    public AudioClip movingTile;
    public AudioClip clickMenu;
    public AudioClip findMatch;
    public AudioClip gameOver;
    public AudioClip gift;
    public AudioClip bestRecordAlarm;
    public AudioClip swapBonus;
    public AudioClip clickBonus;
    public AudioClip dontHaveBonus;
    public AudioClip wrongSwap;

 
    void Awake()
    {
        // A second copy, such as one from reloading a scene that holds one, destroys itself, so
        // only the first keeps playing.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }  
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        CreateAudioSource();
        // Set after the three starting sources exist, since PlaySound scans indices 0 to countAuS
        // - 1.
        countAuS = 3;
    }

    void CreateAudioSource() 
    {
      AudioSources = new Dictionary<int, AudioSource>();
      for(int i = 0; i < 3; i++)
      {
        
        AudioSources[i] = gameObject.AddComponent<AudioSource>();
        AudioSources[i].playOnAwake = false;
        AudioSources[i].volume = 0.5f;
        AudioSources[i].pitch = 1f;
        // Lower priority values win in Unity, so the base sources (88 to 90) outrank overflow
        // sources (100) when voices run short.
        AudioSources[i].priority = 88 + i;
      }
    }

    public void PlaySoundMovingTile()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(movingTile);
      }
    }

    public void PlaySoundClickMenu()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(clickMenu);
      }
    }
    public void PlaySoundFindMatch()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(findMatch);    
      }
    }

    public void PlaySoundGameOver()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(gameOver);
      }
    }

    public void PlaySoundGift()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(gift);
      }
    }

    public void PlaySoundBestRecordAlarm()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(bestRecordAlarm);
      }
    }
    public void PlaySoundSwapBonus()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(swapBonus);
      }
    }

    public void PlaySoundClickBonus()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(clickBonus);
      }
    }

    public void PlaySoundDontHaveBonus()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(dontHaveBonus);
      }
    }

    public void PlaySoundWrongSwap()
    {
      if(PlayerPrefs.GetInt("sound") == 0) 
      {
        PlaySound(wrongSwap);
      }
    }

    public void PlaySound(AudioClip audioClip)
    {
      for(int i = 0; i < countAuS; i++)
      { 
        // A null clip marks a source as idle. PlaySFX clears the clip when playback time ends.
        if (AudioSources[i].clip == null)
        {
          StartCoroutine(PlaySFX(audioClip, i));
          return;
        }
      }
      // For example, with three sources all busy, the new source takes key 3 and countAuS becomes
      // 4, so later scans include it.
      AudioSources[countAuS] = gameObject.AddComponent<AudioSource>();
      AudioSources[countAuS].playOnAwake = false;
      AudioSources[countAuS].volume = 0.5f;
      AudioSources[countAuS].pitch = 1f;
      AudioSources[countAuS].priority = 100;
      StartCoroutine(PlaySFX(audioClip, countAuS));
      countAuS++;
    }

    IEnumerator PlaySFX(AudioClip audioClip, int number)
    {
      AudioSources[number].clip = audioClip;
      AudioSources[number].Play();
      yield return new WaitForSeconds(audioClip.length);
      AudioSources[number].clip = null;
    }
    
}
