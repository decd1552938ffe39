/*
 * Recolors the game scene to a Theme color set, in step with ThemeManager for the menu.
 * ChangeTheme sets the camera and background image to the set's backround color and paints scores,
 * buttons and game-over items from fiveColor. It then saves the index and asks BoardManager to
 * redraw its sprites for the theme. It closes the theme panel through GameManager when the panel
 * is open.
 */
using UnityEngine;
using UnityEngine.UI;
public class ThemeManagerGame : MonoBehaviour
{
    public static ThemeManagerGame Instance;
    public Theme theme;
    public GameObject ThemePanel;
    public Camera cameraBackround;
    public Text currentScore, bonusText, bestScore, newBestScoreText;
    public Text next;
    public Text colors;
    public Image kubokImage;
    public Image MenuButton, bonusButton, homeButton, continueButton, themeButton, restartButton, continueRewardButton, soundButton, musicButton;
    public Image backgroundImage, shareButton;
    public Image cupImageGameOver, screenshotMask;
    public Text scoreGameOver;
    public SpriteRenderer backgroundBezie1, backgroundBezie2;

    public void Awake()
    {
        Instance = this;
        // Overwrites any inspector value with the Theme found in the scene, including one kept
        // across loads by DontDestroyOnLoad.
        theme = FindObjectOfType<Theme>();
    }

    /// <summary>
    /// i indexes theme.colors, and each set's fiveColor needs at least four entries. The same index
    /// is passed to BoardManager, which must accept it too.
    /// </summary>
    public void ChangeTheme(int i)
    {
        GPSandADS.Instance.UnlockAchievement("YOUR_THEME_CHANGED_ACHIEVEMENT_ID");
        cameraBackround.backgroundColor = theme.colors[i].backround;
        currentScore.color = bonusText.color = theme.colors[i].fiveColor[3];
        bestScore.color = newBestScoreText.color = theme.colors[i].fiveColor[0];
        next.color = theme.colors[i].fiveColor[0];
        colors.color = theme.colors[i].fiveColor[2];
        kubokImage.color = theme.colors[i].fiveColor[3];
        MenuButton.color = theme.colors[i].fiveColor[1];
        bonusButton.color = theme.colors[i].fiveColor[3];
        homeButton.color = theme.colors[i].fiveColor[1];
        continueButton.color = continueRewardButton.color = theme.colors[i].fiveColor[2];
        themeButton.color = theme.colors[i].fiveColor[0];
        restartButton.color = theme.colors[i].fiveColor[3];
        soundButton.color = musicButton.color = theme.colors[i].fiveColor[1];
        backgroundImage.color = theme.colors[i].backround;
        shareButton.color = theme.colors[i].fiveColor[0];
        screenshotMask.color = theme.colors[i].fiveColor[0];
        cupImageGameOver.color = theme.colors[i].fiveColor[3];
        scoreGameOver.color = theme.colors[i].fiveColor[3];
        backgroundBezie1.color = backgroundBezie2.color = theme.colors[i].fiveColor[3];
        // This is the same "theme" key the menu reads, so the choice carries back to the menu.
        PlayerPrefs.SetInt("theme", i);
        BoardManager.Instance.ChangeAllSpriteByTheme(i);
        if(ThemePanel.activeSelf) { GameManager.Instance.OnClickThemeCloseButton(); }
    }
}
