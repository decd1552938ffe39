/*
 * Holds static flags and counters that scripts share, such as pause, selection and swap-bonus
 * state, the score, the best score and usage tallies.
 */
using UnityEngine;

public static class St
{
    public static bool isPauseMenu, isGameOver, isSelected = false, isShowAd, isSwapBonus, isBezieOne;
    public static int Score { get; set; }
    public static int ScoreBest { get; set; }
    public static int SwapBonus { get; set; }
    public static int GamesPlayed { get; set; }
    public static int Cubes { get; set; }
    public static int SwapBonusUsed { get; set; }
    public static int ChestOpened { get; set; }
}
