/*
 * Recolors the main menu to one of the Theme color sets. Start applies the index saved under
 * "theme", or 0 if none is saved. ChangeTheme sets each menu text and image from the chosen set
 * and swaps the gift sprite. It then saves the index and closes the theme panel through MainMenu
 * when the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeManager : MonoBehaviour
{
    public static ThemeManager Instance;
    public Theme theme;
    public Image giftButton;
    public Sprite[] gifts;
    public Image swapImage1, swapImage2, swapImage3;
    void Awake()
    {
      Instance = this;
    }

    void Start()
    {
      // ChangeTheme also requests the theme achievement, so this request happens on every menu
      // start, not only when the user picks a theme.
      ChangeTheme(PlayerPrefs.GetInt("theme"));
    }
    public GameObject ThemePanel;
    public Text gameName;
    public Camera cameraBackround;
    public Image kubokImage;
    public Text bestScore;
    public Image playButton;
    public Image starButton;
    public Image ratingButton;
    public Image themeButton;
    public Image rewardAdButton;
    public Image noAdButton;
    public Image iapButton;
    public Image settingButton;
    public Image settingHideImage;
    public Image soundButton;
    public Image musicButton;
    public Image facebookButton;
    public Image twitterButton;
    public Image achievementButton;
    public Text musicText;
    public Text timerText;
    public Text bonusText1;
    public Text bonusText2;
    public Text bonusText3;
    public Image slidderVolume;

    /// <summary>
    /// i must be a valid index into both theme.colors and gifts. Each set's fiveColor must hold at
    /// least four colors, since indices 0 to 3 are read. The camera takes the set's backround
    /// color, and the texts and images take fiveColor entries.
    /// </summary>
    public void ChangeTheme(int i)
    {
        GPSandADS.Instance.UnlockAchievement("YOUR_THEME_CHANGED_ACHIEVEMENT_ID");
        gameName.color = theme.colors[i].fiveColor[0];
        cameraBackround.backgroundColor = theme.colors[i].backround;
        kubokImage.color = theme.colors[i].fiveColor[3];
        bestScore.color = theme.colors[i].fiveColor[3];
        playButton.color = theme.colors[i].fiveColor[2];
        starButton.color = theme.colors[i].fiveColor[1];
        ratingButton.color = theme.colors[i].fiveColor[3];
        themeButton.color = theme.colors[i].fiveColor[0];
        rewardAdButton.color = theme.colors[i].fiveColor[2];
        noAdButton.color = theme.colors[i].fiveColor[0];
        iapButton.color = theme.colors[i].fiveColor[3];
        settingButton.color = theme.colors[i].fiveColor[3];
        settingHideImage.color = theme.colors[i].fiveColor[3];
        soundButton.color = achievementButton.color = twitterButton.color = facebookButton.color = musicButton.color = theme.colors[i].fiveColor[3];
        musicText.color = timerText.color = bonusText1.color = bonusText2.color = bonusText3.color = theme.colors[i].fiveColor[0];
        swapImage1.color = swapImage2.color = swapImage3.color = theme.colors[i].fiveColor[0];
        slidderVolume.color = theme.colors[i].fiveColor[3];
        giftButton.sprite = gifts[i];
        // This key is shared with ThemeManagerGame, so a choice made in either scene is used by
        // the other.
        PlayerPrefs.SetInt("theme", i);
        // Closing goes through MainMenu, which also plays the menu click.
        if(ThemePanel.activeSelf) { MainMenu.Instance.OnClickThemeCloseButton(); }
    }
}
