/*
 * Drives the game through the player's commands and checks the board, score, save file, game-over
 * panel and ads. Boards are laid out with SavedBoard, or with AlmostFull through GameOver, then
 * swiped; calling Start again restarts the player from the menu, so what it shows is what was
 * resumed from disk. In these tests each cleared cube scores 10: three give 30 and four give 40.
 * GameOver is the shared way to reach the game-over panel with a score of 120.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class BoardTests : PlayerTest
{
    /// <summary>
    /// Full but for the bottom-left and top-right cells, with no two equal cubes side by side, so no
    /// cube that lands there can make a line.
    /// </summary>
    static string[] AlmostFull() => Enumerable.Range(0, 9).Select(top => 8 - top).Select(row => string.Join(" ",
        Enumerable.Range(0, 9).Select(col => (col, row) is (0, 0) or (8, 8) ? "." : ((col + 2 * row) % 5 + 1).ToString()))).ToArray();

    /// <summary>
    /// AlmostFull gives cell (col, row) the value (col + 2*row) % 5 + 1, so side neighbours differ
    /// by 1 and stacked cubes by 2 modulo 5; (1, 0) holds 2 and (0, 1) holds 3. Swiping the 2 at
    /// column 1 of the bottom row left moves it into the empty corner, leaving two free cells.
    /// </summary>
    string GameOver()
    {
        SavedBoard(AlmostFull());
        // This stored running score of 120 is what the game-over panel and the score report show.
        Prefs(("Score", 120));
        return Start("swipe 1 0 left", "wait 1", "show");
    }

    [Fact]
    public void ALineOfThreeClearsAndScoresANewBest()
    {
        SavedBoard(lineOfThree);
        // The 1 at column 5 slides left to column 2, beside the two 1s, and the line of three
        // clears for 30.
        Start("swipe 5 0 left");
        Assert.Equal(1, Playing("bestRecordAlarm"));
        var shown = Run("show");
        Assert.Contains("Score: 30", shown);
        Assert.Contains("NewRecord: New record!", shown);
        Assert.Contains("ShareOn", shown);
        // The Cubes pref matches the three cubes cleared, while the board holds only the two next
        // cubes that landed afterwards.
        Assert.Equal(3, PlayerPrefs.GetInt("Cubes"));
        Assert.Equal(30, PlayerPrefs.GetInt("ScoreBest"));
        Assert.Equal(2, Cubes());
        // The new-record label is gone after four more seconds.
        Assert.DoesNotContain("NewRecord", Run("wait 4", "show"));
    }

    [Fact]
    public void TwoEqualCubesStayAndFourClear()
    {
        SavedBoard(
            ". . 4 . . . . . .",
            ". . . . . . . . .",
            ". . . . . . . . .",
            ". . . . . . . . .",
            "4 4 . 4 . . . . .",
            ". . 5 . . . . . .",
            ". . . . . . . . .",
            ". . . . . . . . .",
            "2 . . 2 . . . . .");
        // The 2 at column 3 stops beside the other 2, a pair that stays; then the 4 atop column 2
        // falls until the 5 stops it in row 4, making four 4s there.
        Start("swipe 3 0 left");
        Assert.StartsWith("2 2 .", Board()[8]);
        Run("swipe 2 8 down");
        // Board()[4] is row 4 from the top, which on nine rows is also row 4 from the bottom.
        Assert.Equal(". . . . .", Board()[4].Substring(0, 9));
        Assert.Equal(40, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void TheBoardIsSavedEveryTurnAndResumedAtTheNextStart()
    {
        SavedBoard(lineOfThree);
        Start("swipe 5 0 left");
        var board = Board();
        // The board is on disk after a single turn.
        Assert.True(File.Exists(Path.Combine(data, "savedGames.gf")));

        // A fresh start from the menu resumes straight into the game scene with the saved score.
        Assert.Contains("Score: 30", Start("show"));
        Assert.Equal("game", Engine.sceneName);
        Assert.Equal(board, Board());

        // A game continued after the rewarded ad is saved at once, with its score.
        GameOver();
        Run("click ContinueReward");
        board = Board();
        Assert.Contains("Score: 120", Start("show"));
        Assert.Equal(board, Board());

        // A new game saves its own score of 0, not the last game's.
        GameOver();
        Run("click Home", "click Play");
        Assert.Contains("Score: 0", Start("show"));
        Assert.Equal("game", Engine.sceneName);
    }

    [Fact]
    public void ASaveFileHoldingAnotherTypeIsRefused()
    {
        // The file holds a List<Version> written by BinaryFormatter; Load must refuse it with
        // SerializationException instead of reading it as saved tiles.
        using (var file = File.Create(Path.Combine(data, "savedGames.gf")))
        {
            new BinaryFormatter().Serialize(file, new List<Version> { new Version(1, 0) });
        }
        Assert.Throws<SerializationException>(LoadGame.Load);
    }

    [Fact]
    public void WhenTheLastCellFillsTheGameIsOver()
    {
        var shown = GameOver();
        Assert.Contains("GameOverPanel", shown);
        Assert.Contains("StarImage", shown);
        Assert.Contains("ContinueReward", shown);
        Assert.Contains("ScoreGameOver: 120", shown);
        Assert.Contains("BestScore: 120", shown);
        Assert.Contains("score reported: 120", shown);
        Assert.Contains("banner: off", shown);
        // The game-over screenshot is 1920 pixels high and is also written to screenshot.png,
        // which sharing attaches.
        Assert.Equal(1920, GameManager.Instance.imageScreenShot.sprite.texture.height);
        Assert.True(File.Exists(Path.Combine(data, "screenshot.png")));
        Assert.Equal(120, PlayerPrefs.GetInt("ScoreBest"));
        // savedgame, the flag SavedBoard sets to 1 for a game to resume, is cleared at game over.
        Assert.Equal(0, PlayerPrefs.GetInt("savedgame"));

        // After two seconds the plain Continue button opens the store page and plays the menu
        // click.
        Run("wait 2");
        var store = Run("click Continue");
        Assert.Contains("open URL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", store);
        Assert.Equal(1, Playing("clickMenu"));
        var home = Run("click Home");
        // Across game over, the store visit and going home exactly one interstitial is shown;
        // interstitial IDs start with YOUR_, the rewarded one does not.
        Assert.Single(Regex.Matches(shown + store + home, "ad shown: YOUR_"));
    }

    [Fact]
    public void ContinueAfterARewardedAdClearsFifteenCubesOnce()
    {
        GameOver();
        // The rewarded ad hides the offer and the pause menu, brings the banner back and marks the
        // game in isContinue.
        var shown = Run("click ContinueReward", "show");
        Assert.Contains("ad shown: rewardedVideo", shown);
        Assert.DoesNotContain("MenuPanel", shown);
        Assert.DoesNotContain("ContinueReward", shown);
        Assert.Contains("banner: on", shown);
        // Fifteen of the 81 cubes are removed.
        Assert.Equal(81 - 15, Cubes());
        Assert.Equal(1, PlayerPrefs.GetInt("isContinue"));
    }

    [Fact]
    public void ThePauseMenuResumesRestartsAndGoesHome()
    {
        // Play, then closing the tutorial, gives a fresh game.
        Start("click Play", "click TrainingOk");
        var paused = Run("click Menu", "show");
        Assert.Contains("MenuPanel", paused);
        Assert.Contains("banner: off", paused);
        // Escape closes the pause menu and the banner comes back.
        var resumed = Run("key Escape", "show");
        Assert.DoesNotContain("MenuPanel", resumed);
        Assert.Contains("banner: on", resumed);

        // Escape from a theme panel opened in the pause menu returns to that menu, not to the
        // game.
        var themes = Run("click Menu", "click Theme", "key Escape", "show");
        Assert.DoesNotContain("ThemePanel", themes);
        Assert.Contains("MenuPanel", themes);

        // isContinue is set by hand so that Restart can be seen clearing it; Restart reports 0 and
        // deals a fresh board of 6 cubes.
        PlayerPrefs.SetInt("isContinue", 1);
        Assert.Contains("score reported: 0", Run("click Restart"));
        Assert.Equal(6, Cubes());
        Assert.Equal(0, PlayerPrefs.GetInt("isContinue"));
        Assert.Contains("scene: menu", Run("click Menu", "click Home", "show"));
        // Play and Restart each counted as a game.
        Assert.Equal(2, PlayerPrefs.GetInt("GamesPlayed"));
    }

    [Fact]
    public void EachGameLoadsItsAdsAndShowsOneInterstitialAtMost()
    {
        Start("click Play");
        Assert.True(Advertisement.IsReady("YOUR_ADMOB_INTERSTITIAL_ID") && Advertisement.IsReady("YOUR_APPLOVIN_INTERSTITIAL_ID"));
        Assert.True(Advertisement.IsReady("rewardedVideo"));
        // Restart shows one interstitial, and afterwards both interstitials are ready again.
        Assert.Contains("ad shown: YOUR_", Run("click Menu", "click Restart"));
        Assert.True(Advertisement.IsReady("YOUR_ADMOB_INTERSTITIAL_ID") && Advertisement.IsReady("YOUR_APPLOVIN_INTERSTITIAL_ID"));
    }
}
