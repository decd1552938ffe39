/*
 * Checks how swap bonuses are earned, counted and spent. A bonus is armed with the Bonus button,
 * whose colour multiplier reads 1.5 while armed and 1 otherwise, and is used by tapping two cells.
 * The SwapBonus pref holds the count that BonusCount prints. Bonuses come from a five-cube clear,
 * the first share after a new record, the timed chest, the rewarded ad and the start gift.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BonusTests : PlayerTest
{
    /// <summary>
    /// Single throws unless exactly one Button is named Bonus.
    /// </summary>
    static float BonusButtonColour() => Engine.FindAll<Button>().Single(b => b.name == "Bonus").colors.colorMultiplier;

    [Fact]
    public void TheSwapBonusSwapsTwoTappedCubesAndSpendsOne()
    {
        SavedBoard(
            ". . . . 2 . . . .",
            ". . . . . . . . .",
            ". . . . . . . . .",
            ". . . . . . . . .",
            "1 . . . . . . . .");
        // With 4 swaps already used, this swap is the fifth, which unlocks the five-swap
        // achievement.
        Prefs(("SwapBonus", 2), ("SwapBonusUsed", 4));
        // Arming a bonus the first time shows its tutorial panel; the button is already armed
        // behind it.
        Assert.Contains("BonusTrainingPanel", Start("click Bonus", "show"));
        Assert.Equal(1.5f, BonusButtonColour());
        Run("click BonusTrainingOk");
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstBonus"));

        // The 1 at the bottom-left and the 2 at column 4 of row 4 change places; the swap counts
        // as a move, so two cubes land and the board holds four.
        var swapped = Run("tap 0 0", "tap 4 4", "show");
        Assert.Contains("BonusCount: 1", swapped);
        Assert.Contains("achievement unlocked: YOUR_SWAP_BONUS_5_ACHIEVEMENT_ID", swapped);
        Assert.StartsWith("2", Board()[8]);
        Assert.Equal(". . . . 1", Board()[4].Substring(0, 9));
        Assert.Equal(4, Cubes());
        Assert.Equal(1, PlayerPrefs.GetInt("SwapBonus"));
        Assert.Equal(1f, BonusButtonColour());
    }

    [Fact]
    public void TheSwapBonusDisarmsCancelsOnEqualCubesAndNeedsABonus()
    {
        SavedBoard(
            ". . . . 2 . . . .",
            ". . . . . . . . .",
            ". . 1 . . . . . .",
            ". . . . . . . . .",
            "1 . . . . . . . .");
        // isFirstBonus of 1 skips the bonus tutorial.
        Prefs(("SwapBonus", 1), ("isFirstBonus", 1));
        // Two clicks arm and disarm, so the next two taps change nothing; armed again, tapping the
        // 1 at (0, 0) and the equal 1 at (2, 2) cancels, and no bonus is spent.
        Start("click Bonus", "click Bonus", "tap 0 0", "tap 4 4", "click Bonus", "tap 0 0", "tap 2 2");
        Assert.StartsWith("1", Board()[8]);
        Assert.Equal(". . . . 2", Board()[4].Substring(0, 9));
        Assert.Equal(1, PlayerPrefs.GetInt("SwapBonus"));
        Assert.Equal(1f, BonusButtonColour());

        // The last bonus goes on a real swap; with none left, clicking Bonus plays dontHaveBonus
        // and does not arm.
        Run("click Bonus", "tap 0 0", "tap 4 4", "wait 2", "click Bonus");
        Assert.Equal(0, PlayerPrefs.GetInt("SwapBonus"));
        Assert.Equal(1, Playing("dontHaveBonus"));
        Assert.Equal(1f, BonusButtonColour());
    }

    [Fact]
    public void AFiveCubeClearFliesABonusToTheEndPoint()
    {
        SavedBoard(
            ". . 1 . . . . . .",
            ". . 1 . . . . . .",
            "1 1 . . . 1 . . .");
        // The 1 slid from column 5 to column 2 completes three in the bottom row and three up
        // column 2, five cubes sharing that corner, for 50.
        var cleared = Start("swipe 5 0 left");
        Assert.Contains("achievement unlocked: ACHIEVEMENT_ID_SCORE_50", cleared);
        Assert.Equal(50, PlayerPrefs.GetInt("Score"));
        var flight = GameManager.Instance.bonusSwapBezie1;
        Assert.True(flight.activeSelf);

        // Each segment is paced by its own chord, so the flight takes its length over its speed, 1.5 s.
        for (int frame = 0; frame < 30 && flight.activeSelf; frame++) Engine.Frame();
        // The loop ran at most 30 frames and stopped once the flight landed; the bonus is counted
        // only after that.
        Assert.False(flight.activeSelf);
        Assert.Contains("BonusCount: 1", Run("show"));
        Assert.Equal(1, PlayerPrefs.GetInt("SwapBonus"));
    }

    [Fact]
    public void AfterANewRecordTheFirstSharePaysTwoBonuses()
    {
        SavedBoard(lineOfThree);
        // The new best score turns the share button on.
        Assert.Contains("ShareOn", Start("swipe 5 0 left", "show"));
        // Sharing sends the store link with the screenshot file and pays two bonuses; the button
        // turns off, so a second share pays nothing.
        var shared = Run("click Share", "show");
        Assert.Contains("share: Beat my score!", shared);
        Assert.Contains("https://play.google.com/store/apps/details?id=YOUR_APP_ID [screenshot.png", shared);
        Assert.Contains("BonusCount: 2", shared);
        Assert.Contains("ShareOff", shared);
        Assert.Contains("BonusCount: 2", Run("click Share", "show"));
        Assert.Equal(2, PlayerPrefs.GetInt("SwapBonus"));
    }

    [Fact]
    public void TheChestGivesOneToThreeBonusesThenWaitsTwentyMinutes()
    {
        // With 2 chests opened before, this is the third, which unlocks the three-chest
        // achievement.
        Prefs(("ChestOpened", 2));
        Assert.Contains("Timer: Ready!", Start("show"));
        var opened = Run("click Chest", "show");
        int bonus = PlayerPrefs.GetInt("SwapBonus");
        Assert.InRange(bonus, 1, 3);
        // Each bonus given shows one of Gift1 to Gift3, so their count equals the bonus.
        Assert.Equal(bonus, Enumerable.Range(1, 3).Count(i => opened.Contains(" Gift" + i)));
        Assert.Contains("achievement unlocked: YOUR_CHEST_OPEN_3_ACHIEVEMENT_ID", opened);
        // Right after opening, the 20-minute timer reads 19:50 to 19:59 and the chest button is
        // gone.
        Assert.Matches("Timer: 19:5[0-9]", opened);
        Assert.Contains("no button to click: Chest", Run("click Chest"));

        // LastChestOpen holds DateTime ticks as a string; 21 minutes ago is past the wait, so the
        // next Start finds the chest ready.
        Prefs(("LastChestOpen", (DateTime.Now.Ticks - TimeSpan.FromMinutes(21).Ticks).ToString()));
        Assert.Contains("Timer: Ready!", Start("show"));
        Run("click Chest");
        Assert.InRange(PlayerPrefs.GetInt("SwapBonus"), bonus + 1, bonus + 3);
    }

    [Fact]
    public void TheRewardAdButtonAddsItsBonusesOnceTheTutorialIsDone()
    {
        // isFirstPlay of 1 marks the tutorial done, so the reward button is offered.
        Prefs(("isFirstPlay", 1));
        // The offer prints one digit after the plus, 3 to 5; watching the ad adds exactly that
        // many and removes the offer.
        var reward = System.Text.RegularExpressions.Regex.Match(Start("show"), @"RewardText: \+(\d)");
        int bonus = int.Parse(reward.Groups[1].Value);
        Assert.InRange(bonus, 3, 5);
        var watched = Run("click RewardAd", "show");
        Assert.Contains("ad shown: rewardedVideo", watched);
        Assert.DoesNotContain("RewardText", watched);
        Assert.Equal(bonus, PlayerPrefs.GetInt("SwapBonus"));
    }

    [Fact]
    public void TheTutorialAndStartGiftComeUntilTheTutorialIsClosed()
    {
        // A first Play shows the tutorial and gives the start gift of 3 bonuses.
        Assert.Contains("TrainingPanel", Start("click Play", "show"));
        Assert.Equal(3, PlayerPrefs.GetInt("SwapBonus"));
        // Once the tutorial is closed, a second Play shows neither it nor a second gift: the count
        // stays 3.
        var closed = Run("click TrainingOk", "click Menu", "click Home", "click Play", "show");
        Assert.DoesNotContain("TrainingPanel", closed);
        Assert.Contains("BonusCount: 3", closed);
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstPlay"));
    }
}
