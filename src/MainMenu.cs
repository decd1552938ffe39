/*
 * Drives the main menu screen. Awake shows the best score and jumps straight to the game scene
 * when a saved-game flag is set; otherwise it applies the sound and music toggles from PlayerPrefs
 * and starts menu music. Start loads the swap bonus count and offers a rewarded-ad bonus and a
 * one-time support prompt. The click handlers play a click through SFXManager before opening
 * panels, links, purchases or boards. PlusCountBonus is the shared way to add swap bonuses and is
 * used here and by Chest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenu : MonoBehaviour
{
  
  public static MainMenu Instance;
  public Text bestScore;
  public Text rewardText;
  public GameObject ThemePanel;
  public GameObject sound_on, sound_off, music_on, music_off;
  public GameObject hideSettingimage;
  public GameObject canvasQuit;
  public GameObject supportPanel;
  public GameObject rewardAdButton;
  public string googlePlayLink;
  public string appleStoreLink;
  public Animator settingAnimator;
  public Animator iapAnimator;
  
  /// <summary>
  /// Mirrors whether the settings panel is open. OnClickSettingButton flips it, and Update reads it
  /// for the Escape key.
  /// </summary>
  bool settingOn = false;
  int bonusRewardAd;
  void Awake()
  {
    Instance = this;
    LoadBestScore();
    // Leaving for the game scene here skips the sound setup and menu music below.
    if (PlayerPrefs.GetInt("savedgame") >= 1)
    {
      SceneManager.LoadScene("game");
    }
    else
    {
      LoadMusicAndSound();
      MusicManager.Instance.PlayMusicMenu();
      settingOn = false;
    }
  }

  void Start()
  {
    // Integer Range excludes the upper bound, so the ad reward is 3, 4 or 5 bonuses. The same
    // value is shown in rewardText and granted by RewardBonus.
    bonusRewardAd = UnityEngine.Random.Range(3, 6);
    St.SwapBonus = PlayerPrefs.GetInt("SwapBonus");
    // The button appears only when "isFirstPlay" is 1 and a rewarded video is ready at this
    // moment.
    if (PlayerPrefs.GetInt("isFirstPlay") == 1 && Advertisement.IsReady("rewardedVideo"))
    {
      rewardAdButton.SetActive(true);
    }
    rewardText.text = "+" + bonusRewardAd;
    PlayerPrefs.SetInt("isContinue", 0);
    GPSandADS.Instance.GamesTotal();
    // The "SupportPanel" flag set below limits the prompt to a single showing, once four or more
    // games have been played.
    if (St.GamesPlayed >= 4 && PlayerPrefs.GetInt("SupportPanel") == 0)
    {
      supportPanel.SetActive(true);
      PlayerPrefs.SetInt("SupportPanel", 1);
    }
  }
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      // Escape closes the innermost layer first: the theme panel, then settings. Only when neither
      // is open does it ask to quit.
      if (ThemePanel.activeSelf)
      {
        SFXManager.Instance.PlaySoundClickMenu();
        OnClickThemeCloseButton();
      }
      
      else if (settingOn)
      {
        SFXManager.Instance.PlaySoundClickMenu();
        OnClickSettingButton();
      }
      else
      {
        SFXManager.Instance.PlaySoundClickMenu();
        canvasQuit.SetActive(true);
      }
    }
  }

  void LoadMusicAndSound()
  {
    // A stored 0 means on for both "sound" and "music". A missing key also reads 0, so both start
    // on.
    if(PlayerPrefs.GetInt("sound") == 0) 
    { 
      sound_on.SetActive(true); 
      sound_off.SetActive(false); 
    }
    else 
    { 
      sound_on.SetActive(false); 
      sound_off.SetActive(true); 
    }

    if(PlayerPrefs.GetInt("music") == 0) 
    { 
      music_on.SetActive(true); 
      music_off.SetActive(false); 
    }
    else 
    { 
      music_on.SetActive(false); 
      music_off.SetActive(true); 
    }
    
  }
  
  public void OnClickSound() 
  {
    // Turning sound off plays no click, since the flag is already 1. Turning it on sets 0 first,
    // so the click is heard.
    if(PlayerPrefs.GetInt("sound") == 0) 
    {
      PlayerPrefs.SetInt("sound", 1);
      sound_on.SetActive(false); 
      sound_off.SetActive(true); 
    }
    else 
    {
      PlayerPrefs.SetInt("sound", 0);
      SFXManager.Instance.PlaySoundClickMenu();
      sound_on.SetActive(true); 
      sound_off.SetActive(false); 
    }
  }
  
  public void OnClickMusic() 
  {
    SFXManager.Instance.PlaySoundClickMenu();
    if(PlayerPrefs.GetInt("music") == 0) 
    {
      
      PlayerPrefs.SetInt("music", 1);
      MusicManager.Instance.StopMusic();
      music_on.SetActive(false);
      music_off.SetActive(true); 
    }
    else 
    {
      PlayerPrefs.SetInt("music", 0);
      MusicManager.Instance.PlayMusicMenu();
      music_on.SetActive(true);
      music_off.SetActive(false); 
    }
  }

  public void OnClickPlayGame()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    SceneManager.LoadScene("game");
  }

  public void OnClickStar()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    supportPanel.SetActive(false);
    Application.OpenURL(googlePlayLink);
  }
  public void OnClickLater()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    supportPanel.SetActive(false);
  }
  public void OnClickRating()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    GPSandADS.Instance.ShowLeaderBoard();
  }

  public void OnClickAchievement()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    GPSandADS.Instance.ShowAchievementBoard();
  }
  public void OnClickThemeButton()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    ThemePanel.SetActive(true);
  }
  public void OnClickThemeCloseButton()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    ThemePanel.SetActive(false);
  }

  

  public void OnClickSettingButton()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    // Copies the current music volume into the slider each time, before the panel animates in or
    // out.
    MusicManager.Instance.SettingSliderLoad();
    settingOn = !settingOn;
    if (settingOn)
    {
      
      settingAnimator.SetTrigger("Start");
      hideSettingimage.SetActive(true);
    } 
    else 
    {
      settingAnimator.SetTrigger("End");
      hideSettingimage.SetActive(false);
    }
  }

  public void OnClickFacebookButton()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    Application.OpenURL("https://www.facebook.com/Ralritec/");
  }

  public void OnClickTwitterButton()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    Application.OpenURL("https://twitter.com/ralritec");
  }

  public void OnClickBuyNoAds()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    IAPManager.Instance.BuyNoAds();
  }

  public void OnClickRestoreIAP()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    IAPManager.Instance.RestorePurchases();
  }

  public void OnClickQuitAppNo()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    canvasQuit.SetActive(false);
  }

  public void OnClickQuitAppYes()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    // On other platforms this button only plays the click.
    if (Application.platform == RuntimePlatform.Android)
      {
        PlayerPrefs.Save();
        Application.Quit();
      }
  }

  void LoadBestScore()
  {
    bestScore.text = PlayerPrefs.GetInt("ScoreBest").ToString();
  }

  /// <summary>
  /// Saves right away, so bonuses from a chest or an ad survive a quit.
  /// </summary>
  public void PlusCountBonus(int count)
  {
    St.SwapBonus += count;
    PlayerPrefs.SetInt("SwapBonus", St.SwapBonus);
    PlayerPrefs.Save();
  }

  public void RewardBonus()
  {
    // Grants the same amount Start showed in rewardText and hides the button, so the reward is
    // given once per menu load.
    PlusCountBonus(bonusRewardAd);
    rewardAdButton.SetActive(false);
  }

  public void OnClickBonusReward()
  {
    SFXManager.Instance.PlaySoundClickMenu();
    GPSandADS.Instance.ShowRewardAdBonus();
  }
}
