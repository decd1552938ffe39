// Builds the scenes "menu" and "game" in code, as the Unity scenes hold them: every object and
// reference that the scripts read (the Inspector's part). Art and sounds are blank placeholders; a
// cube sprite is named by its digit, the empty cell's by ".".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects from code and keeps two lists for Player.Show. The shown list is
/// refilled on every Build, while next changes only when a game scene is built.
/// </summary>
public static class Scenes
{
    /// <summary>Panels and indicator images, printed by show while active.</summary>
    public static readonly List<GameObject> shown = new List<GameObject>();
    /// <summary>
    /// The two next-cube images of the last game scene built; the same array goes into
    /// BoardManager's nextCubeImage field.
    /// </summary>
    public static Image[] next;

    const string storeLink = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
    /// <summary>
    /// A single empty-cell sprite, made by Art("."), shared by the tile prefab of every game scene.
    /// </summary>
    static readonly Sprite emptySprite = Art(".");
    /// <summary>
    /// Three themes: theme i has a grey background of i/3 and five colours (i/3, k/5, 0.5) for k
    /// from 0 to 4, with sprites from Art 1 to 5 in TileSprite order. For example, theme 1, index 2
    /// gives colour (0.33, 0.4, 0.5) and sprite 3.
    /// </summary>
    static readonly ColorsTheme[] palettes = Enumerable.Range(0, 3).Select(i => new ColorsTheme
    {
        fiveColor = Enumerable.Range(0, 5).Select(k => new Color(i / 3f, k / 5f, 0.5f, 1)).ToArray(),
        fiveSprite = Enumerable.Range(1, 5).Select(k => Art(k.ToString())).ToArray(),
        backround = new Color(i / 3f, i / 3f, i / 3f, 1),
    }).ToArray();

    /// <summary>
    /// Runs for each scene load with the scene's name. Both scenes get a camera at z -10 and the
    /// music object with its volume slider; then any name other than menu builds the game.
    /// </summary>
    public static void Build(string scene)
    {
        // Emptied first so show lists only this scene's panels and indicators.
        shown.Clear();
        var camera = Obj("Main Camera", null, typeof(Camera), typeof(FixIphoneX)).GetComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        var music = Obj("Music", null, typeof(AudioSource), typeof(MusicManager)).GetComponent<MusicManager>();
        music.musicMenu = Clip("menu", 60);
        music.musicGame = Clip("game", 60);
        music.volumeSlider = Obj("Volume", null, typeof(Image), typeof(Slider)).GetComponent<Slider>();
        music.volumeSlider.value = 1;
        // The listener is attached after the value is set to 1, so that first value never reaches
        // SetVolume.
        music.volumeSlider.onValueChanged.AddListener(music.SetVolume);
        if (scene == "menu") Menu(camera, music);
        else Game(camera, music);
    }

    /// <summary>
    /// Only the menu builds SFXManager, GPSandADS and IAPManager. Many fields are shared between
    /// MainMenu and ThemeManager, which receive the same Text, Image or GameObject.
    /// </summary>
    static void Menu(Camera camera, MusicManager music)
    {
        var sfx = Obj("SFXManager", null, typeof(SFXManager)).GetComponent<SFXManager>();
        // Every public AudioClip field of SFXManager gets a two-second clip named after the field,
        // so a new clip field needs no change here.
        foreach (var field in typeof(SFXManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) field.SetValue(sfx, Clip(field.Name, 2));
        Obj("GPSandADS", null, typeof(GPSandADS));
        Obj("IAPManager", null, typeof(IAPManager));
        var menu = Obj("MainMenu", null, typeof(MainMenu)).GetComponent<MainMenu>();
        var themes = Obj("ThemeManager", null, typeof(ThemeManager)).GetComponent<ThemeManager>();
        themes.theme = Obj("Theme", null, typeof(Theme)).GetComponent<Theme>();
        themes.theme.colors = palettes;
        menu.googlePlayLink = menu.appleStoreLink = storeLink;

        themes.gameName = Txt("Title", null);
        themes.bestScore = menu.bestScore = Txt("BestScore", null);
        themes.kubokImage = Img("Cup", null);
        themes.playButton = Btn("Play", null, menu.OnClickPlayGame);
        themes.ratingButton = Btn("Rating", null, menu.OnClickRating);
        themes.achievementButton = Btn("Achievements", null, menu.OnClickAchievement);
        themes.themeButton = Btn("Theme", null, menu.OnClickThemeButton);
        themes.rewardAdButton = Btn("RewardAd", null, menu.OnClickBonusReward);
        // The reward-ad button starts hidden; MainMenu holds its GameObject and ThemeManager holds
        // its Image.
        menu.rewardAdButton = themes.rewardAdButton.gameObject;
        menu.rewardAdButton.SetActive(false);
        menu.rewardText = Txt("RewardText", menu.rewardAdButton);
        themes.noAdButton = Btn("NoAds", null, menu.OnClickBuyNoAds);
        menu.iapAnimator = Obj("NoAdsAnimator", null, typeof(Animator)).GetComponent<Animator>();
        themes.iapButton = Btn("Restore", null, menu.OnClickRestoreIAP);
        themes.settingButton = Btn("Settings", null, menu.OnClickSettingButton);
        // The settings Animator sits on the Settings button itself.
        menu.settingAnimator = themes.settingButton.gameObject.AddComponent<Animator>();
        themes.soundButton = Btn("Sound", null, menu.OnClickSound);
        (menu.sound_on, menu.sound_off) = Switch("Sound", themes.soundButton.gameObject);
        themes.musicButton = Btn("Music", null, menu.OnClickMusic);
        (menu.music_on, menu.music_off) = Switch("Music", themes.musicButton.gameObject);
        themes.facebookButton = Btn("Facebook", null, menu.OnClickFacebookButton);
        themes.twitterButton = Btn("Twitter", null, menu.OnClickTwitterButton);

        // The settings panel starts hidden, and the volume slider is moved into it, so the slider
        // is active in the hierarchy only while the panel is.
        menu.hideSettingimage = Shown("SettingPanel", null, false);
        themes.settingHideImage = menu.hideSettingimage.GetComponent<Image>();
        music.volumeSlider.transform.parent = menu.hideSettingimage.transform;
        themes.slidderVolume = music.volumeSlider.GetComponent<Image>();
        themes.musicText = Txt("MusicText", menu.hideSettingimage);

        // One theme panel object serves both MainMenu and ThemeManager.
        menu.ThemePanel = themes.ThemePanel = ThemePanel(themes.ChangeTheme, menu.OnClickThemeCloseButton);
        menu.canvasQuit = Shown("QuitPanel", null, false);
        Btn("QuitYes", menu.canvasQuit, menu.OnClickQuitAppYes);
        Btn("QuitNo", menu.canvasQuit, menu.OnClickQuitAppNo);
        menu.supportPanel = Shown("SupportPanel", null, false);
        themes.starButton = Btn("Star", menu.supportPanel, menu.OnClickStar);
        Btn("Later", menu.supportPanel, menu.OnClickLater);

        // The chest is a button built by hand so that it can also carry Chest. It starts not
        // interactable, so click Chest finds nothing until something makes it interactable.
        var chestButton = Obj("Chest", null, typeof(Image), typeof(Button), typeof(Chest));
        var chest = chestButton.GetComponent<Chest>();
        chestButton.GetComponent<Button>().onClick.AddListener(chest.OnClickChest);
        chestButton.GetComponent<Button>().interactable = false;
        themes.giftButton = chestButton.GetComponent<Image>();
        // One gift sprite per theme: gift0, gift1 and gift2.
        themes.gifts = palettes.Select((p, i) => Art("gift" + i)).ToArray();
        themes.timerText = chest.timerText = Txt("Timer", chestButton);
        chest.BonusText = new GameObject[3];
        var popupImages = new Image[3];
        var popupTexts = new Text[3];
        // Three popups, Gift1 to Gift3, are placed under the chest at (-30, 100), hidden and
        // listed in shown, each with a GiftText child reading +1. Their images and texts fill
        // ThemeManager's numbered fields in order.
        for (int i = 0; i < 3; i++)
        {
            chest.BonusText[i] = Obj("Gift" + (i + 1), chestButton, typeof(RectTransform), typeof(Image), typeof(MoveText));
            chest.BonusText[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 100);
            chest.BonusText[i].SetActive(false);
            shown.Add(chest.BonusText[i]);
            popupImages[i] = chest.BonusText[i].GetComponent<Image>();
            popupTexts[i] = Txt("GiftText" + (i + 1), chest.BonusText[i], "+1");
        }
        (themes.swapImage1, themes.swapImage2, themes.swapImage3) = (popupImages[0], popupImages[1], popupImages[2]);
        (themes.bonusText1, themes.bonusText2, themes.bonusText3) = (popupTexts[0], popupTexts[1], popupTexts[2]);
        themes.cameraBackround = camera;
    }

    /// <summary>
    /// The volume slider from Build is hidden at once. GameManager and ThemeManagerGame then share
    /// texts and buttons as the menu's managers do, with Set writing some fields by name.
    /// </summary>
    static void Game(Camera camera, MusicManager music)
    {
        music.volumeSlider.gameObject.SetActive(false);
        // NativeShare sits on the same object as GameManager.
        var gameObject = Obj("GameManager", null, typeof(NativeShare), typeof(GameManager));
        var game = gameObject.GetComponent<GameManager>();
        // The board object at (-4.2, -5.5) carries BoardManager, Swipe and SwipeController, and
        // the controller reads that same Swipe.
        var board = Obj("Board", null, typeof(BoardManager), typeof(Swipe), typeof(SwipeController));
        board.transform.position = new Vector3(-4.2f, -5.5f, 0);
        var boardManager = board.GetComponent<BoardManager>();
        board.GetComponent<SwipeController>().swipeControls = board.GetComponent<Swipe>();
        var bonus = Obj("Bonus", null, typeof(Image), typeof(Button), typeof(BonusSwap));
        bonus.GetComponent<Button>().onClick.AddListener(bonus.GetComponent<BonusSwap>().OnClickBonus);
        var themes = Obj("ThemeManagerGame", null, typeof(ThemeManagerGame)).GetComponent<ThemeManagerGame>();
        themes.cameraBackround = camera;
        themes.bonusButton = bonus.GetComponent<Image>();
        themes.bonusText = Txt("BonusCount", bonus);
        Set(game, "scorePerOneCub", 10);
        game.googlePlayLink = game.appleStoreLink = storeLink;

        Set(game, "currentScore", themes.currentScore = Txt("Score", null));
        Set(game, "bestScore", themes.bestScore = Txt("BestScore", null));
        themes.kubokImage = Img("Cup", null);
        themes.next = Txt("Next", null);
        themes.colors = Txt("Colors", null);
        themes.backgroundImage = Img("Background", null);
        next = new[] { Img("Next1", null), Img("Next2", null) };
        Set(boardManager, "nextCubeImage", next);
        themes.newBestScoreText = Txt("NewRecord", null, "New record!");
        game.newBestRecordText = themes.newBestScoreText.gameObject;
        game.newBestRecordText.SetActive(false);
        themes.MenuButton = Btn("Menu", null, game.OnClickMenuPanel);
        game.MenuButton = themes.MenuButton.gameObject;
        themes.shareButton = Btn("Share", null, game.OnClickShareButton);
        // Under the Share button, ShareOn starts hidden and ShareOff starts shown.
        game.ShareOn = Shown("ShareOn", themes.shareButton.gameObject, false);
        game.ShareOff = Shown("ShareOff", themes.shareButton.gameObject, true);

        // The menu panel starts hidden; its Animator is GameManager's GameMenu.
        game.MenuPanel = Shown("MenuPanel", null, false);
        game.GameMenu = game.MenuPanel.AddComponent<Animator>();
        themes.continueButton = Btn("Continue", game.MenuPanel, game.OnClickMenuPanelContinue);
        // ContinueImage starts shown and StarImage starts hidden.
        game.continueImage = Shown("ContinueImage", themes.continueButton.gameObject, true);
        game.starImage = Shown("StarImage", themes.continueButton.gameObject, false);
        themes.restartButton = Btn("Restart", game.MenuPanel, game.OnClickMenuPanelRestart);
        themes.homeButton = Btn("Home", game.MenuPanel, game.OnClickReturnToMainMenu);
        themes.themeButton = Btn("Theme", game.MenuPanel, game.OnClickMenuPanelThemePanel);
        themes.soundButton = Btn("Sound", game.MenuPanel, game.OnClickSound);
        (game.sound_on, game.sound_off) = Switch("Sound", themes.soundButton.gameObject);
        themes.musicButton = Btn("Music", game.MenuPanel, game.OnClickMusic);
        (game.music_on, game.music_off) = Switch("Music", themes.musicButton.gameObject);

        // The game-over panel is a child of the menu panel, so show prints it only while both are
        // active.
        game.GameOverPanel = Shown("GameOverPanel", game.MenuPanel, false);
        themes.scoreGameOver = game.scoreGameOver = Txt("ScoreGameOver", game.GameOverPanel);
        themes.cupImageGameOver = Img("CupGameOver", game.GameOverPanel);
        themes.screenshotMask = Img("ScreenshotMask", game.GameOverPanel);
        game.imageScreenShot = Img("Screenshot", game.GameOverPanel);
        themes.continueRewardButton = Btn("ContinueReward", game.GameOverPanel, boardManager.OnClickContinue);
        game.ContinueButton = themes.continueRewardButton.gameObject;
        // Listed in shown although it is a button, so show reports whether the continue offer is
        // active.
        shown.Add(game.ContinueButton);

        themes.ThemePanel = game.ThemePanel = ThemePanel(themes.ChangeTheme, game.OnClickThemeCloseButton);
        game.TrainingPanel = Shown("TrainingPanel", null, false);
        Btn("TrainingOk", game.TrainingPanel, game.OnClickGOTrainingPanel);
        game.BonusTrainingPanel = Shown("BonusTrainingPanel", null, false);
        Btn("BonusTrainingOk", game.BonusTrainingPanel, game.OnClickGOBonusTrainingOk);

        // Bonus flights curve from FlightStart at the origin through FlightControl (-3.5, 7) to
        // FlightEnd (3.5, 6.5), where a trigger collider tagged endPoint waits.
        var start = Obj("FlightStart", null);
        var control = Obj("FlightControl", null);
        control.transform.position = new Vector3(-3.5f, 7, 0);
        var end = Obj("FlightEnd", null);
        end.transform.position = new Vector3(3.5f, 6.5f, 0);
        var endPoint = Obj("EndPoint", null, typeof(BoxCollider2D));
        endPoint.tag = "endPoint";
        endPoint.transform.position = end.transform.position;
        endPoint.GetComponent<BoxCollider2D>().isTrigger = true;
        var flights = new GameObject[2];
        // Both flights start hidden, share the same three points and are listed in shown; their
        // SpriteRenderers then go to the theme manager.
        for (int i = 0; i < 2; i++)
        {
            flights[i] = Obj("BonusFlight" + (i + 1), null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MoveBezie));
            var move = flights[i].GetComponent<MoveBezie>();
            (move.tP0, move.tP1, move.tP2) = (start.transform, control.transform, end.transform);
            flights[i].SetActive(false);
            shown.Add(flights[i]);
        }
        (game.bonusSwapBezie1, game.bonusSwapBezie2) = (flights[0], flights[1]);
        (themes.backgroundBezie1, themes.backgroundBezie2) = (flights[0].GetComponent<SpriteRenderer>(), flights[1].GetComponent<SpriteRenderer>());

        // The tile goes through Engine.Prefab, and the result is what BoardManager receives as its
        // tile.
        var tile = Engine.Prefab(Obj("Tile", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(Tile)));
        tile.layer = 9;
        // The SpriteRenderer and the Tile's empty field hold the same empty sprite.
        tile.GetComponent<SpriteRenderer>().sprite = tile.GetComponent<Tile>().empty = emptySprite;
        Set(boardManager, "tile", tile);
        // A 9 by 9 board, matching the 81 cell names and the 9 rows that Player prints.
        Set(boardManager, "xSize", 9);
        Set(boardManager, "ySize", 9);
        // Both board animation clips last 0.25 seconds.
        boardManager.startClip = new AnimationClip { length = 0.25f };
        boardManager.endClip = new AnimationClip { length = 0.25f };
    }

    /// <summary>
    /// A null parent leaves the object at the root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    /// <summary>A button for each theme and a close button.</summary>
    static GameObject ThemePanel(Action<int> changeTheme, UnityAction close)
    {
        var panel = Shown("ThemePanel", null, false);
        for (int i = 0; i < palettes.Length; i++)
        {
            // number copies i so each lambda keeps its own index: Theme1 calls changeTheme(0) and
            // Theme3 calls changeTheme(2).
            int number = i;
            Btn("Theme" + (i + 1), panel, () => changeTheme(number));
        }
        Btn("ThemeClose", panel, close);
        return panel;
    }

    /// <summary>
    /// An Image object with the given start state, added to shown so show prints its name while it
    /// is active in the hierarchy.
    /// </summary>
    static GameObject Shown(string name, GameObject parent, bool active)
    {
        var image = Obj(name, parent, typeof(Image));
        image.SetActive(active);
        shown.Add(image);
        return image;
    }

    /// <summary>
    /// Gives an active NameOn and an inactive NameOff image under the button, in that order.
    /// </summary>
    static (GameObject, GameObject) Switch(string name, GameObject button) =>
        (Shown(name + "On", button, true), Shown(name + "Off", button, false));

    /// <summary>
    /// Returns the button's Image, the type that the theme managers' button fields hold.
    /// </summary>
    static Image Btn(string name, GameObject parent, UnityAction onClick)
    {
        var button = Obj(name, parent, typeof(Image), typeof(Button));
        button.GetComponent<Button>().onClick.AddListener(onClick);
        return button.GetComponent<Image>();
    }

    /// <summary>
    /// The text defaults to empty, and show skips empty texts.
    /// </summary>
    static Text Txt(string name, GameObject parent, string text = "")
    {
        var label = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(string name, GameObject parent) => Obj(name, parent, typeof(Image)).GetComponent<Image>();

    /// <summary>
    /// Finds public or non-public instance fields by name; a misspelt name makes GetField return
    /// null, so SetValue throws.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// 100 by 100 pixels at 100 pixels per unit, with a centred pivot, make a sprite one world unit
    /// square.
    /// </summary>
    static Sprite Art(string name) => Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);

    /// <summary>
    /// A mono clip at 44100 Hz: 60 seconds gives 2,646,000 samples.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);
}
