/*
 * Checks the first screens and the basic move: the menu built from stored prefs, a new game from
 * Play, and a swipe. A sound pref of 1 shows SoundOff, and a new game deals 6 cubes and 3 bonuses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : PlayerTest
{
    [Fact]
    public void MenuOpensWithTheStoredBestScoreMusicAndSwitches()
    {
        Prefs(("ScoreBest", 120), ("sound", 1));
        var menu = Start("show");
        Assert.Contains("scene: menu", menu);
        Assert.Contains("music: menu", menu);
        Assert.Contains("BestScore: 120", menu);
        Assert.Contains("shown: SoundOff MusicOn", menu);
    }

    [Fact]
    public void PlayOpensANewBoardWithTheTutorialAndStartGift()
    {
        var game = Start("click Play", "show");
        Assert.Contains("scene: game", game);
        Assert.Contains("Score: 0", game);
        Assert.Contains("BestScore: 0", game);
        Assert.Contains("BonusCount: 3", game);
        Assert.Contains("TrainingPanel", game);
        Assert.Matches("next: [1-5] [1-5]", game);
        Assert.Equal(6, Cubes());
        Assert.Equal(3, PlayerPrefs.GetInt("SwapBonus"));
    }

    [Fact]
    public void ASwipeSlidesTheCubeToTheLastFreeCellThenTheNextCubesLand()
    {
        SavedBoard("5 . . . 3 . . . .");
        // The 3 at column 4 slides left until the 5 stops it, then two next cubes land: four in
        // all.
        Start("swipe 4 0 left");
        Assert.StartsWith("5 3 .", Board()[8]);
        Assert.Equal(4, Cubes());

        // Swipes that move nothing, such as the 3 now blocked by the 5, land no new cubes.
        Run("swipe 1 0 left", "swipe 8 8 down");
        Assert.StartsWith("5 3 .", Board()[8]);
        Assert.Equal(4, Cubes());
    }
}
