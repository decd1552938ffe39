/*
 * Checks the menu's switches, volume slider, themes, boards, support panel, store and quit flow,
 * mostly by reading what show and the stubs print. The sound and music prefs hold 1 for off, and
 * the theme pref holds the index into Theme.colors. Several tests call PlayerPrefs.Save and then
 * Start again, so that a choice is seen to be kept.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayerTest
{
    [Fact]
    public void SoundAndMusicSwitchInTheMenuAndTheGame()
    {
        // Turning both off stores 1 in each pref, and with sound off a click plays no sound.
        var off = Start("click Sound", "click Music", "show");
        Assert.Contains("shown: SoundOff MusicOff", off);
        Assert.Contains("music: off", off);
        Assert.Equal(0, Playing("clickMenu"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music")));

        // The click that turns sound back on already plays its own click.
        Run("click Sound");
        Assert.Equal(1, Playing("clickMenu"));
        var on = Run("click Music", "show");
        Assert.Contains("shown: SoundOn MusicOn", on);
        Assert.Contains("music: menu", on);

        // In the game scene the music plays its own track and switches the same way.
        var game = Run("click Play", "click Menu", "click Music", "show");
        Assert.Contains("MusicOff", game);
        Assert.Contains("music: off", game);
        Assert.Contains("music: game", Run("click Music", "show"));
    }

    [Fact]
    public void TheSettingsSliderSetsAndStoresTheMusicVolume()
    {
        Assert.Contains("SettingPanel", Start("click Settings", "show"));
        // The slider at 0 stops the music and 0.5 starts it again, storing the volume as a float.
        Assert.Contains("music: off", Run("slide Volume 0", "show"));
        Assert.Contains("music: menu", Run("slide Volume 0.5", "show"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume"));
        Assert.DoesNotContain("SettingPanel", Run("key Escape", "show"));

        PlayerPrefs.Save();
        // After a save and a restart the slider opens at the stored 0.5.
        Start("click Settings");
        Assert.Equal(0.5f, Engine.FindAll<Slider>().Single().value);
    }

    /// <summary>
    /// True when every non-empty tile and every next-cube image uses a sprite of the given theme;
    /// tiles whose sprite is named "." are empty cells.
    /// </summary>
    static bool Skinned(int theme) =>
        Engine.FindAll<Tile>().Where(t => t.Render.sprite.name != ".").Select(t => t.Render.sprite).Concat(Scenes.next.Select(i => i.sprite))
            .All(Object.FindObjectOfType<Theme>().colors[theme].fiveSprite.Contains);

    [Fact]
    public void AThemeColoursBothScenesAndReskinsTheCubes()
    {
        // Theme2 is index 1 and Theme3 index 2, as Skinned and the stored theme of 2 show; picking
        // a theme closes the panel.
        var menu = Start("click Theme", "click Theme2", "show");
        Assert.DoesNotContain("ThemePanel", menu);
        Assert.Contains("background: RGBA(0.333", menu);
        Assert.Contains("background: RGBA(0.333", Run("click Play", "show"));
        Assert.True(Skinned(1));

        // A theme picked from the game's pause menu reskins the cubes already on the board and
        // carries over to the menu scene.
        var game = Run("click Menu", "click Theme", "click Theme3", "show");
        Assert.DoesNotContain("ThemePanel", game);
        Assert.Contains("background: RGBA(0.667", game);
        Assert.True(Skinned(2));
        Assert.Contains("background: RGBA(0.667", Run("click Home", "show"));
        Assert.Equal(2, PlayerPrefs.GetInt("theme"));
    }

    [Fact]
    public void TheBoardsShowWhatWasReported()
    {
        // The stub keeps the highest score reported for each board, and the stored best of 70 is
        // what the leaderboard prints.
        Prefs(("ScoreBest", 70));
        Start("click Play", "click Menu", "click Home");
        Assert.Contains("leaderboard: YOUR_LEADERBOARD_ID 70", Run("click Rating"));
        Assert.Contains("achievements: YOUR_THEME_CHANGED_ACHIEVEMENT_ID", Run("click Achievements"));
    }

    [Fact]
    public void TheSupportPanelShowsOnceAfterFourGames()
    {
        // GamesPlayed of 4 brings up the support panel at the start.
        Prefs(("GamesPlayed", 4));
        Assert.Contains("SupportPanel", Start("show"));
        var star = Run("click Star", "show");
        Assert.Contains("open URL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", star);
        Assert.DoesNotContain("SupportPanel", star);
        // After Star the choice is saved, so the next start shows no panel.
        PlayerPrefs.Save();
        Assert.DoesNotContain("SupportPanel", Start("show"));

        // Resetting SupportPanel to 0 shows the panel again; Later closes it without opening the
        // store.
        Prefs(("SupportPanel", 0));
        var later = Start("click Later", "show");
        Assert.DoesNotContain("SupportPanel", later);
        Assert.DoesNotContain("open URL", later);
    }

    [Fact]
    public void FacebookAndTwitterOpenTheirPages()
    {
        var links = Start("click Facebook", "click Twitter");
        Assert.Contains("open URL: https://www.facebook.com/Ralritec/", links);
        Assert.Contains("open URL: https://twitter.com/ralritec", links);
    }

    [Fact]
    public void NoAdsIsStoredOnlyWhenTheStorePays()
    {
        // With an unpaid store both the purchase and the restore fail, the banner stays on and
        // noAds stays 0.
        var unpaid = Start("click NoAds", "click Restore", "click Play", "show");
        Assert.Contains("store: YOUR_NO_ADS_PRODUCT_ID not paid", unpaid);
        Assert.Contains("store: nothing to restore", unpaid);
        Assert.Contains("banner: on", unpaid);
        Assert.Equal(0, PlayerPrefs.GetInt("noAds"));

        // Once PayForTests makes the stub store pay, NoAds stores 1, the banner is off and Restart
        // shows no interstitial.
        UnityPurchasing.PayForTests();
        Run("click Menu", "click Home", "click NoAds");
        Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
        var paid = Run("click Play", "show", "click Menu", "click Restart");
        Assert.Contains("banner: off", paid);
        Assert.DoesNotContain("ad shown: YOUR_", paid);
    }

    [Fact]
    public void EscapeClosesAPanelOrAsksToQuit()
    {
        // Escape closes an open panel; with none open it asks to quit.
        Assert.DoesNotContain("Panel", Start("click Theme", "key Escape", "show"));
        Assert.Contains("QuitPanel", Run("key Escape", "show"));
        Assert.DoesNotContain("QuitPanel", Run("click QuitNo", "show"));
        // QuitYes ends the engine, and the prefs reach prefs.txt, isContinue among them.
        Assert.Contains("quit", Run("key Escape", "click QuitYes"));
        Assert.True(Engine.quit);
        Assert.Contains("isContinue", File.ReadAllText(Path.Combine(data, "prefs.txt")));
    }
}
