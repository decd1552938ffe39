using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Bridge to the ad network and the game services. Created in the menu and kept across scenes; a later
/// copy destroys itself. A video ad pauses the music while it plays.
/// </summary>
public class GPSandADS : MonoBehaviour
{
    public static GPSandADS Instance;

    const string gameId = "YOUR_GAME_ID";
    const string bannerId = "YOUR_BANNER_ID";
    const string rewardedId = "rewardedVideo";
    const string leaderboardId = "YOUR_LEADERBOARD_ID";
    readonly string[] interstitialIds = { "YOUR_ADMOB_INTERSTITIAL_ID", "YOUR_APPLOVIN_INTERSTITIAL_ID" };

    /// <summary>
    /// The rewarded ad is loaded here, so MainMenu's Start can already find it ready.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Social.localUser.Authenticate(success => Debug.Log("Вход в игровые сервисы: " + success));
        LoadGoogleAds();
        LoadRewardBasedAd();
    }

    /// <summary>
    /// The no-ads purchase stores "noAds" as 1; from then on no banner and no interstitial is shown.
    /// </summary>
    bool NoAds()
    {
        return PlayerPrefs.GetInt("noAds") == 1;
    }

    public void LoadGoogleAds()
    {
        Advertisement.Initialize(gameId, false);
    }

    public void ShowBanner()
    {
        if (!NoAds()) { Advertisement.Banner.Show(bannerId); }
    }

    public void HideBanner()
    {
        Advertisement.Banner.Hide();
    }

    public void RequestInterstitialAdMob()
    {
        Advertisement.Load(interstitialIds[0]);
    }

    public void PreloadingAppLovinInterstitials()
    {
        Advertisement.Load(interstitialIds[1]);
    }

    public void LoadRewardBasedAd()
    {
        Advertisement.Load(rewardedId);
    }

    /// <summary>
    /// Shows one loaded interstitial, picked at random, only while St.isShowAd is set, and clears it so
    /// a game shows at most one.
    /// </summary>
    public void ShowRandomAds()
    {
        if (!St.isShowAd || NoAds()) { return; }
        List<string> loaded = new List<string>();
        foreach (string id in interstitialIds)
        {
            if (Advertisement.IsReady(id)) { loaded.Add(id); }
        }
        if (loaded.Count == 0) { return; }
        St.isShowAd = false;
        ShowVideo(loaded[Random.Range(0, loaded.Count)], null);
    }

    public void ShowRewardAdContinue()
    {
        ShowVideo(rewardedId, BoardManager.Instance.ContinueGame);
    }

    public void ShowRewardAdBonus()
    {
        ShowVideo(rewardedId, MainMenu.Instance.RewardBonus);
    }

    /// <summary>
    /// The reward is only given when the ad was watched to the end.
    /// </summary>
    void ShowVideo(string placementId, System.Action reward)
    {
        if (!Advertisement.IsReady(placementId)) { return; }
        MusicManager.Instance.PauseMusic();
        Advertisement.Show(placementId, new ShowOptions
        {
            resultCallback = result =>
            {
                MusicManager.Instance.UnPauseMusic();
                if (result == ShowResult.Finished && reward != null) { reward(); }
            }
        });
    }

    public void ReportScore(int score)
    {
        Social.ReportScore(score, leaderboardId, success => Debug.Log("Очки отправлены: " + success));
    }

    public void UnlockAchievement(string achievementId)
    {
        Social.ReportProgress(achievementId, 100.0, success => Debug.Log("Достижение: " + success));
    }

    public void GamesTotal()
    {
        St.GamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
    }

    public void ShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievementBoard()
    {
        Social.ShowAchievementsUI();
    }
}
