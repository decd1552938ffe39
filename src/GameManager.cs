/*
 * Runs the game scene's score display, pause and game-over menus, sound and music toggles,
 * tutorial panels, share bonus and continue offer, keeping its counters in St fields and mirroring
 * them to PlayerPrefs. Awake publishes Instance and handles the first-run tutorial and gift. Start
 * resets the score, reloads the saved best score and toggle states, and builds the screenshot
 * path. Each PlusToScore call adds points, may raise the once-per-game record alert that arms the
 * share bonus, and checks fixed score and cube milestones. Restart and return-to-menu both count a
 * finished game, save and report the best score, clear the continue flag and load a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this on every load, so other scripts reach the manager of the current scene
    /// through it; with two managers the one woken last wins.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Points added by each PlusToScore call.
    /// </summary>
    [SerializeField] int scorePerOneCub;

    [SerializeField] Text currentScore;
    [SerializeField] Text bestScore;
    /// <summary>
    /// Awake replaces any inspector value with the NativeShare component on this same GameObject.
    /// </summary>
    [SerializeField] NativeShare nativeShare;


    public GameObject MenuPanel;

    public GameObject ThemePanel;

    public GameObject MenuButton;

    public GameObject GameOverPanel;

    public GameObject sound_on;
    public GameObject sound_off;

    public GameObject music_on;
    public GameObject music_off;

    public GameObject starImage;
    public GameObject continueImage;

    public GameObject TrainingPanel;
    public GameObject BonusTrainingPanel;

    public GameObject ContinueButton;


    public GameObject ShareOn;
    public GameObject ShareOff;


    /// <summary>
    /// Start joins this name to Application.persistentDataPath to build screenShotPath, the full
    /// path used for deletion, LoadSprite and sharing.
    /// </summary>
    private string ScreenshotName = "screenshot.png";

    string screenShotPath;

    public Animator GameMenu;

    public Text scoreGameOver;

    public string googlePlayLink;

    public string appleStoreLink;

    /// <summary>
    /// Swap bonuses granted once, on a launch where the isFirstPlay key does not exist yet.
    /// </summary>
    private int startGift = 3;


    public Image imageScreenShot;

    public GameObject bonusSwapBezie1;
    public GameObject bonusSwapBezie2;
    
    /// <summary>
    /// True while this game may still announce a new record. Start sets it only once the tutorial
    /// is finished, the first alert clears it, and ContinueUsed sets it again.
    /// </summary>
    bool bestRecordSound;
    public GameObject newBestRecordText;

    /// <summary>
    /// Armed by a new record and consumed by the next share click, which adds two swap bonuses.
    /// </summary>
    bool shareBonus;

    private void Awake()
    {
        Instance = this;


        nativeShare = gameObject.GetComponent<NativeShare>();

        // A missing "isFirstPlay" key reads as 0, so the tutorial repeats on every scene load until
        // OnClickGOTrainingPanel stores 1; the start gift comes only while the key is missing.
        if (PlayerPrefs.GetInt("isFirstPlay") == 0)
        {
            TrainingPanel.SetActive(true);

            // Adds the start gift to the swap bonus and saves it right away, so it is kept even if
            // the tutorial is never finished. Storing "isFirstPlay" as 0 marks the gift as given.
            if (!PlayerPrefs.HasKey("isFirstPlay"))
            {
                St.SwapBonus += startGift;
                PlayerPrefs.SetInt("SwapBonus", St.SwapBonus);
                PlayerPrefs.SetInt("isFirstPlay", 0);
                PlayerPrefs.Save();
            }

        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        MusicManager.Instance.PlayMusicGame();
        // The score starts at zero on each scene load, while the cube count is a lifetime total
        // read back from PlayerPrefs.
        St.Score = 0;
        St.Cubes = PlayerPrefs.GetInt("Cubes");

        St.isPauseMenu = false;
        St.isGameOver = false;

        LoadBestScore();

        LoadMusicAndSound();

        screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;

        // The continue button stays hidden until ContinueGameOver shows it.
        ContinueButton.SetActive(false);


        GPSandADS.Instance.GamesTotal();

        // While the tutorial is unfinished, isFirstPlay is still 0 and no record alert plays. On a
        // fresh install the best score is 0, so the first cube would otherwise already count as a
        // record.
        if (PlayerPrefs.GetInt("isFirstPlay") == 1)
        {
            bestRecordSound = true;
        }
        else
        {
            bestRecordSound = false;
        }

        shareBonus = false;

        // Makes the first StartSwapBonusBezie call of this scene use bonusSwapBezie1.
        St.isBezieOne = false;
    }

    void Update()
    {
        // Escape, which is also the Android back button, closes the theme panel if it is open.
        // Otherwise it acts like Continue on the menu, which opens googlePlayLink during game
        // over.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ThemePanel.activeSelf == true)
            {
                OnClickThemeCloseButton();
            }
            else if (MenuPanel.activeSelf == true)
            {
                OnClickMenuPanelContinue();
            }
        }
    }

    public void TakeScreenshot()
    {
        MenuButton.SetActive(false);
       
        // Removes any capture left from an earlier game before requesting a new one.
        if (File.Exists(screenShotPath))
        {
            File.Delete(screenShotPath);
        }
        
        ScreenCapture.CaptureScreenshot(ScreenshotName);

        // The capture is written at the end of the frame, so the menu button stays hidden until
        // BoardManager.GameOver has waited for it.
    }

    /// <summary>
    /// Shows the saved capture in imageScreenShot. LoadImage resizes the texture to the PNG's own
    /// size, so the 64x64 given at creation does not limit it. The sprite covers the whole image
    /// with a centred pivot at 100 pixels per unit. File.ReadAllBytes throws if no capture exists
    /// at screenShotPath.
    /// </summary>
    public void LoadSprite()
    {
        byte[] bytes = File.ReadAllBytes(screenShotPath);
        var texture = new Texture2D(64, 64, TextureFormat.ARGB32, false);
        texture.LoadImage(bytes);
        texture.name = Path.GetFileNameWithoutExtension(screenShotPath);
        Sprite sp = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        imageScreenShot.sprite = sp;
    }
    /// <summary>
    /// Setting St.isGameOver here makes OnClickMenuPanelContinue open the store link instead of
    /// resuming play.
    /// </summary>
    public void ShowGameOverMenu()
    {
        MenuPanel.SetActive(true);

        GameOverPanel.SetActive(true);

        continueImage.SetActive(false);
        starImage.SetActive(true);

        St.isGameOver = true;


        scoreGameOver.text = St.Score.ToString();

        GameMenu.SetTrigger("GameOver");
        
    }

    /// <summary>
    /// Undoes every change ShowGameOverMenu makes except the animator trigger and the score text.
    /// </summary>
    public void HideGameOverMenu()
    {
        MenuPanel.SetActive(false);

        GameOverPanel.SetActive(false);

        continueImage.SetActive(true);
        starImage.SetActive(false);

        St.isGameOver = false;
    }

    public void PlusToScore()
    {
        St.Score += scorePerOneCub;
        RefreshScoreText();

        // The score is written without Save, so it reaches disk at the next explicit Save or when
        // the application quits normally.
        PlayerPrefs.SetInt("Score", St.Score);



        // A tie also counts. With a best of 120 and 10 points per cube, reaching 120 plays the
        // alert once and saves; reaching 130 only saves again.
        if (St.Score >= St.ScoreBest)
        {
            if (bestRecordSound)
            {
                SFXManager.Instance.PlaySoundBestRecordAlarm();
                newBestRecordText.SetActive(true);

                // Hides the record text after five seconds. StopAllCoroutines in restart and
                // return-to-menu cancels this when the scene changes.
                StartCoroutine(SetActiveFalse(newBestRecordText, 5f));

                ShareButtonBonusOn();

                bestRecordSound = false;
            }

            SaveBestScore();
        }





        // Each achievement unlocks only on the call whose score lands exactly on its value. With
        // scorePerOneCub at 20, the score goes 240, 260 and never equals 250.
        switch (St.Score)
        {
            case 50:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_SCORE_50");
                break; // достижение - очки 50
            case 250:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_SCORE_250");
                break; // достижение - очки 250
            case 750:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_SCORE_750");
                break; // достижение - очки 750
            case 1500:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_SCORE_1500");
                break; // достижение - очки 1500
            case 3000:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_SCORE_3000");
                break; // достижение - очки 3000
            case 10000:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_SCORE_10000");
                break; // достижение - очки 10000
            default:
                break;
        }


        // Cubes rises by one per call, whatever the points, and persists across games, so its
        // milestones can be reached in any game.
        St.Cubes++;
        PlayerPrefs.SetInt("Cubes", St.Cubes);

        switch (St.Cubes)
        {
            case 75:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_CUBES_75");
                break; // достижение - кубы 75
            case 500:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_CUBES_500");
                break; // достижение - кубы 500
            case 1000:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_CUBES_1000");
                break; // достижение - кубы 1000
            case 2500:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_CUBES_2500");
                break; // достижение - кубы 2500
            case 5000:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_CUBES_5000");
                break; // достижение - кубы 5000
            case 10000:
                GPSandADS.Instance.UnlockAchievement("ACHIEVEMENT_ID_CUBES_10000");
                break; // достижение - кубы 10000
            default:
                break;
        }

    }

    public void RefreshScoreText()
    {
        currentScore.text = St.Score.ToString();
    }

    public void RefreshBestScoreText()
    {
        bestScore.text = St.ScoreBest.ToString();
    }

    public void LoadBestScore()
    {
        St.ScoreBest = PlayerPrefs.GetInt("ScoreBest");

        RefreshScoreText();
        RefreshBestScoreText();
    }

    /// <summary>
    /// Only ever raises the stored best. It runs on each record-tying point and again on restart or
    /// return-to-menu, and it calls Save each time it writes.
    /// </summary>
    public void SaveBestScore()
    {
        if (St.Score >= St.ScoreBest)
        {
            St.ScoreBest = St.Score;

            PlayerPrefs.SetInt("ScoreBest", St.ScoreBest);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The best score is saved before it is reported, and coroutines are stopped before the menu
    /// scene loads.
    /// </summary>
    public void OnClickReturnToMainMenu()
    {
        SFXManager.Instance.PlaySoundClickMenu();

        PlayerPrefs.SetInt("savedgame", 0);

        GamesPlus();

        SaveBestScore();
        GPSandADS.Instance.ReportScore(St.ScoreBest);



        ContinueFalse();

        GPSandADS.Instance.HideBanner();
        GPSandADS.Instance.ShowRandomAds();

        StopAllCoroutines();

        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Pauses by hiding the banner and setting St.isPauseMenu. OnClickMenuPanelContinue undoes both
    /// when the game is not over.
    /// </summary>
    public void OnClickMenuPanel()
    {
        SFXManager.Instance.PlaySoundClickMenu();
        GPSandADS.Instance.HideBanner();
        MenuPanel.SetActive(true);
        GameMenu.SetTrigger("StartMenu");
        St.isPauseMenu = true;
    }

    public void OnClickMenuPanelContinue()
    {
        SFXManager.Instance.PlaySoundClickMenu();
        if (!St.isGameOver)
        {
            GameMenu.SetTrigger("EndMenu");

            MenuPanel.SetActive(false);

            St.isPauseMenu = false;
            GPSandADS.Instance.ShowBanner();
        }
        else
        {
            Application.OpenURL(googlePlayLink);
        }

    }

    /// <summary>
    /// The bonus is granted before the share sheet opens and only once per record, because
    /// ShareButtonBonusOff clears the flag. The shared text carries googlePlayLink alongside the
    /// screenshot file.
    /// </summary>
    public void OnClickShareButton()
    {
        SFXManager.Instance.PlaySoundClickMenu();

        if (shareBonus)
        {
            St.SwapBonus += 2;
            BonusSwap.Instance.SaveBonus();
            ShareButtonBonusOff();
        }
        

        nativeShare.ShareScreenshotWithText(screenShotPath, "Beat my score! #81! - " + googlePlayLink);
    }



    /// <summary>
    /// Follows the same save, report and cleanup steps as OnClickReturnToMainMenu, then reloads the
    /// game scene instead of the menu.
    /// </summary>
    public void OnClickMenuPanelRestart()
    {
        SFXManager.Instance.PlaySoundClickMenu();

        PlayerPrefs.SetInt("savedgame", 0);

        GamesPlus();

        SaveBestScore();
        GPSandADS.Instance.ReportScore(St.ScoreBest);

        ContinueFalse();

        GPSandADS.Instance.HideBanner();
        GPSandADS.Instance.ShowRandomAds();

        StopAllCoroutines();

        SceneManager.LoadScene("game");
    }

    public void OnClickMenuPanelThemePanel()
    {
        SFXManager.Instance.PlaySoundClickMenu();
        ThemePanel.SetActive(true);
    }

    public void OnClickThemeCloseButton()
    {
        SFXManager.Instance.PlaySoundClickMenu();
        ThemePanel.SetActive(false);
    }

    /// <summary>
    /// For both settings, 0 means on, and a missing key also reads as 0.
    /// </summary>
    private void LoadMusicAndSound()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            sound_on.SetActive(true);
            sound_off.SetActive(false);
        }
        else
        {
            sound_on.SetActive(false);
            sound_off.SetActive(true);
        }

        if (PlayerPrefs.GetInt("music") == 0)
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

    /// <summary>
    /// The click sound is requested only on the branch that turns sound back on.
    /// </summary>
    public void OnClickSound()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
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

        if (PlayerPrefs.GetInt("music") == 0)
        {
            PlayerPrefs.SetInt("music", 1);
            MusicManager.Instance.StopMusic();
            music_on.SetActive(false);
            music_off.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("music", 0);
            MusicManager.Instance.PlayMusicGame();
            music_on.SetActive(true);
            music_off.SetActive(false);
        }
    }

    /// <summary>
    /// Storing 1 ends the tutorial that Awake repeats and enables record alerts from the next
    /// Start.
    /// </summary>
    public void OnClickGOTrainingPanel()
    {
        SFXManager.Instance.PlaySoundClickMenu();
        TrainingPanel.SetActive(false);

        PlayerPrefs.SetInt("isFirstPlay", 1);
    }

    public void SetActivBonusPanel()
    {
        BonusTrainingPanel.SetActive(true);
    }

    public void OnClickGOBonusTrainingOk()
    {
        SFXManager.Instance.PlaySoundClickMenu();
        BonusTrainingPanel.SetActive(false);
        PlayerPrefs.SetInt("isFirstBonus", 1);
    }




    /// <summary>
    /// Offers a continue at most once per game. isContinue stays 1 after the offer until
    /// ContinueFalse resets it on restart or return to menu.
    /// </summary>
    public void ContinueGameOver()
    {
        if (PlayerPrefs.GetInt("isContinue") == 0)
        {
            ContinueButton.SetActive(true);
            PlayerPrefs.SetInt("isContinue", 1);
        }
    }

    /// <summary>
    /// Re-arms the record alert, so beating the best again after continuing plays it once more.
    /// </summary>
    public void ContinueUsed()
    {
        ContinueButton.SetActive(false);
        PlayerPrefs.SetInt("isContinue", 1);
        bestRecordSound = true;
    }

    public void ContinueFalse()
    {
        ContinueButton.SetActive(false);
        PlayerPrefs.SetInt("isContinue", 0);
    }

    /// <summary>
    /// Rereads the stored count before incrementing, so St.GamesPlayed follows PlayerPrefs rather
    /// than any earlier in-memory value.
    /// </summary>
    public void GamesPlus()
    {
        St.GamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
        St.GamesPlayed++;
        PlayerPrefs.SetInt("GamesPlayed", St.GamesPlayed);
    }



    public void ShareButtonBonusOn()
    {
        ShareOff.SetActive(false);
        ShareOn.SetActive(true);

        shareBonus = true;
    }

    public void ShareButtonBonusOff()
    {
        ShareOff.SetActive(true);
        ShareOn.SetActive(false);

        shareBonus = false;
    }


    /// <summary>
    /// The first call in a scene animates bonusSwapBezie1, and every later call in that scene uses
    /// bonusSwapBezie2.
    /// </summary>
    public void StartSwapBonusBezie(Transform tr)
    {
        if (!St.isBezieOne)
        {
            bonusSwapBezie1.SetActive(true);
            bonusSwapBezie1.GetComponent<MoveBezie>().StartNewMove(tr);
            
            St.isBezieOne = true;
        }
        else
        {
            bonusSwapBezie2.SetActive(true);
            bonusSwapBezie2.GetComponent<MoveBezie>().StartNewMove(tr);
        }
    }

    /// <summary>
    /// Hides the given object after the delay. PlusToScore uses it for the new-record text.
    /// </summary>
    IEnumerator SetActiveFalse(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }
}
