/*
 * Builds an xSize by ySize grid of tile objects, either new or restored from a saved list of tile
 * kinds, and runs turns on it. Each turn drops the previewed pieces onto random empty tiles, rolls
 * a new preview, clears matches after the appear animation and saves. Every method shares two
 * lists: tileToChange holds each tile in id order, and emptyTiles holds the tiles a piece may land
 * on. Awake must fill characters from the theme before Start builds the board. A placement that
 * fills the last empty tile starts a delayed game over check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened board is the one other scripts reach.
    /// </summary>
    public static BoardManager Instance;

    public Theme theme;
    [SerializeField]
    private List<Sprite> characters;
    [SerializeField]
    private GameObject tile;

    [SerializeField]
    private int xSize;
    [SerializeField]
    private int ySize;

    private int numberTheme;
    [SerializeField]
    private List<Tile> emptyTiles;

    private GameObject[,] tiles;
    /// <summary>
    /// Every tile in creation order, so a tile's position in this list equals its UniqId and its
    /// index in the save.
    /// </summary>
    private List<Tile> tileToChange = new List<Tile>();

    /// <summary>
    /// These three arrays run in parallel: slot j holds the preview image, sprite and kind of the
    /// j-th piece of the next turn, and nextCube.Length sets how many pieces drop per turn.
    /// </summary>
    [SerializeField]
    private Image[] nextCubeImage = new Image[2];

    [SerializeField]
    private Sprite[] nextCube = new Sprite[2];

    [SerializeField]
    private TileSprite[] tileSprite = new TileSprite[2];

    public AnimationClip startClip, endClip;

    private void Awake()
    {
        Instance = this;
        theme = FindObjectOfType<Theme>();
        LoadSpriteToAwake();
    }

    private void Start()
    {
        St.SwapBonus = PlayerPrefs.GetInt("SwapBonus");
        emptyTiles = new List<Tile>();
        // Tiles are laid out at the sprite's size plus a 0.05 gap on each axis.
        Vector2 tileSize = tile.GetComponent<SpriteRenderer>().bounds.size;

        if (PlayerPrefs.GetInt("savedgame") >= 1)
        {
            LoadBoard(tileSize.x + 0.05f, tileSize.y + 0.05f);
            Debug.Log("Загрузка сцены");
        }
        else
        {
            CreateBoard(tileSize.x + 0.05f, tileSize.y + 0.05f);
            Debug.Log("Создание новой сцены");
            // A new game starts with three placements, which is six pieces with two preview slots,
            // and then rolls the preview for the first move.
            for (int j = 0; j < 3; j++)
            {
                RandomNextCubes();
                AddCubesOnBoard();
            }
            RandomNextCubes();
        }

        St.isShowAd = true;
        GPSandADS.Instance.LoadGoogleAds();
        GPSandADS.Instance.ShowBanner();
        GPSandADS.Instance.RequestInterstitialAdMob();
        GPSandADS.Instance.LoadRewardBasedAd();
        GPSandADS.Instance.PreloadingAppLovinInterstitials();
    }
    private void LoadSpriteToAwake()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first theme is the default.
        numberTheme = PlayerPrefs.GetInt("theme");

        characters = new List<Sprite>();

        for (int i = 0; i < theme.colors[numberTheme].fiveSprite.Length; i++)
        {
            characters.Add(theme.colors[numberTheme].fiveSprite[i]);
        }
    }

    /// <summary>
    /// Takes the sprite from the given theme number rather than from characters, so it works before
    /// characters is reloaded. Empty or unknown kinds only log.
    /// </summary>
    private void SwitchThemeCubes(Tile tileToChange, int number)
    {
        switch (tileToChange.tileSprite)
        {
            case TileSprite.one:
                tileToChange.Render.sprite = theme.colors[number].fiveSprite[0];
                break;
            case TileSprite.two:
                tileToChange.Render.sprite = theme.colors[number].fiveSprite[1];
                break;
            case TileSprite.three:
                tileToChange.Render.sprite = theme.colors[number].fiveSprite[2];
                break;
            case TileSprite.four:
                tileToChange.Render.sprite = theme.colors[number].fiveSprite[3];
                break;
            case TileSprite.five:
                tileToChange.Render.sprite = theme.colors[number].fiveSprite[4];
                break;

            default:
                Debug.Log("Не входит в диапозон!");
                break;
        }
    }

    /// <summary>
    /// Writes the sprite both into the preview slot, through ref, and onto its UI image, reading
    /// from characters, which must already hold the new theme.
    /// </summary>
    private void SwitchThemeCubes(ref Sprite sprite, Image image, TileSprite tileSprite)
    {
        switch (tileSprite)
        {
            case TileSprite.one:
                sprite = characters[0];
                image.sprite = sprite;
                break;
            case TileSprite.two:
                sprite = characters[1];
                image.sprite = sprite;
                break;
            case TileSprite.three:
                sprite = characters[2];
                image.sprite = sprite;
                break;
            case TileSprite.four:
                sprite = characters[3];
                image.sprite = sprite;
                break;
            case TileSprite.five:
                sprite = characters[4];
                image.sprite = sprite;
                break;

            default:
                Debug.Log("Не входит в диапозон!");
                break;
        }
    }

    public void ChangeAllSpriteByTheme(int number)
    {
        // The first tile only supplies the empty sprite to compare against, so the board must
        // already be built.
        Tile cube = tileToChange[0];
        for (int i = 0; i < tileToChange.Count; i++)
        {
            if (tileToChange[i].Render.sprite != cube.empty)
            {
                SwitchThemeCubes(tileToChange[i], number);
            }
        }
        // characters is reloaded from the theme stored in PlayerPrefs, not from number, so the
        // preview follows the stored setting.
        LoadSpriteToAwake();
        for (int i = 0; i < nextCube.Length; i++)
        {
            SwitchThemeCubes(ref nextCube[i], nextCubeImage[i], tileSprite[i]);
        }
    }

    private void CreateBoard(float xOffset, float yOffset)
    {
        int id = 0;
        tiles = new GameObject[xSize, ySize];

        float startX = transform.position.x;
        float startY = transform.position.y;

        // id grows in the inner loop, so tile (i, j) gets id i * ySize + j. With ySize 9, tile (2,
        // 3) gets id 21.
        for (int i = 0; i < xSize; i++)
        {
            for (int j = 0; j < ySize; j++)
            {
                GameObject newTile = Instantiate(tile, new Vector3(startX + (xOffset * i), startY + (yOffset * j), 0), tile.transform.rotation);
                tiles[i, j] = newTile;
                newTile.transform.parent = transform;
                newTile.GetComponent<Tile>().UniqId = id;
                newTile.name = "" + id;
                id++;
                // On a new board every tile starts empty.
                emptyTiles.Add(newTile.GetComponent<Tile>());
                tileToChange.Add(newTile.GetComponent<Tile>());
            }
        }
        ThemeManagerGame.Instance.ChangeTheme(PlayerPrefs.GetInt("theme"));
    }

    private void LoadBoard(float xOffset, float yOffset)
    {
        LoadGame.Load();
        int id = 0;
        tiles = new GameObject[xSize, ySize];

        float startX = transform.position.x;
        float startY = transform.position.y;

        for (int i = 0; i < xSize; i++)
        {
            for (int j = 0; j < ySize; j++)
            {
                GameObject newTile = Instantiate(tile, new Vector3(startX + (xOffset * i), startY + (yOffset * j), 0), tile.transform.rotation);
                tiles[i, j] = newTile;
                newTile.transform.parent = transform;
                Tile loadedTile = newTile.GetComponent<Tile>();
                loadedTile.UniqId = id;
                newTile.name = "" + id;
                // savedGames is read by id, so it needs at least xSize * ySize entries, in the
                // order SaveGame wrote them.
                loadedTile.tileSprite = LoadGame.savedGames[id];
                switch (loadedTile.tileSprite)
                {
                    case TileSprite.one:
                        loadedTile.Render.sprite = characters[0];
                        break;
                    case TileSprite.two:
                        loadedTile.Render.sprite = characters[1];
                        break;
                    case TileSprite.three:
                        loadedTile.Render.sprite = characters[2];
                        break;
                    case TileSprite.four:
                        loadedTile.Render.sprite = characters[3];
                        break;
                    case TileSprite.five:
                        loadedTile.Render.sprite = characters[4];
                        break;
                    // Empty tiles keep the prefab's sprite and are the only ones made available
                    // for placement.
                    case TileSprite.empty:
                        emptyTiles.Add(newTile.GetComponent<Tile>());
                        break;
                    default:
                        break;
                }
                tileToChange.Add(newTile.GetComponent<Tile>());
                id++;
            }
        }    
        // The preview is not part of the save, so a new one is rolled.
        RandomNextCubes();
        St.Score = PlayerPrefs.GetInt("Score");
        GameManager.Instance.LoadBestScore();

        ThemeManagerGame.Instance.ChangeTheme(PlayerPrefs.GetInt("theme"));
    }

    /// <summary>
    /// Overwrites the whole save and its score and marks a game as in progress; GameOver clears that mark.
    /// </summary>
    private void SaveGame()
    {
        LoadGame.savedGames = new List<TileSprite>();
        // Walking tileToChange writes the kinds in id order, which is the order LoadBoard reads
        // them back.
        for (int i = 0; i < tileToChange.Count; i++)
        {
            LoadGame.savedGames.Add(tileToChange[i].tileSprite);
        }
        LoadGame.Save();
        PlayerPrefs.SetInt("Score", St.Score);
        PlayerPrefs.SetInt("savedgame", 1);
        PlayerPrefs.Save();
    }

    private void AddCubesOnBoard()
    {
        List<Tile> list = new List<Tile>();

        for (int j = 0; j < nextCube.Length; j++)
        {
            // Random.Range with ints excludes the upper bound, so i lies in 0..Count-1. On an
            // empty list it returns 0, and the check below keeps that index from being used.
            int i = Random.Range(0, emptyTiles.Count); //случайным образом выбираем из списка эл.массива

            if (emptyTiles.Count > 0)
            {
                emptyTiles[i].GetComponent<SpriteRenderer>().sprite = nextCube[j];
                emptyTiles[i].animator.SetTrigger("Start");
                emptyTiles[i].tileSprite = tileSprite[j];
                list.Add(emptyTiles[i]);
                // Removing the filled tile at once keeps the next piece of the same turn from
                // landing on it.
                emptyTiles.Remove(emptyTiles[i]);
            }
            else
            {
                Debug.Log("Коллекция пуста");
            }
        }
        // A full board may open up again once matches clear, so GameOver checks once more later
        // instead of ending the game now.
        if (emptyTiles.Count == 0)
        {
            StartCoroutine("GameOver");
        }
        // Matching waits for the appear animation to finish, and the coroutine then saves the
        // board.
        StartCoroutine(ClearAllMatchesDelay(list, startClip.length));
    }

    private void RandomNextCubes()
    {
        for (int j = 0; j < nextCube.Length; j++)
        {

            int i = Random.Range(0, characters.Count);
            nextCube[j] = characters[i];
            nextCubeImage[j].sprite = nextCube[j];
            // Each slot rolls independently over all sprites, so both pieces can be the same kind.
            tileSprite[j] = (TileSprite)i;
        }
    }

    /// <summary>
    /// Places the current preview first and then rolls the next one, so the images always show the
    /// coming turn.
    /// </summary>
    public void NextMove()
    {
        AddCubesOnBoard();
        RandomNextCubes();
    }

    /// <summary>
    /// Moves a piece's kind from addTile to removeTile, which must be in emptyTiles, otherwise
    /// nothing changes. Sprites are not touched here.
    /// </summary>
    public void SwapTilesInCollection(Tile addTile, Tile removeTile)
    {
        foreach (Tile t in emptyTiles)
        {
            if (t.UniqId == removeTile.UniqId)
            {
                t.tileSprite = addTile.tileSprite;
                addTile.tileSprite = TileSprite.empty;
                emptyTiles.Add(addTile);
                emptyTiles.Remove(t);
                // The loop exits right after changing emptyTiles, because continuing a foreach
                // over a modified List throws.
                break;
            }
        }
    }
    /// <summary>
    /// Adds a cleared tile only once, matched by UniqId, and calls PlusToScore only for a tile
    /// actually added, so a tile reported twice is not scored twice.
    /// </summary>
    public void AddClearMatchTile(Tile addTile)
    {
        bool alreadyEmpty = false;
        foreach (Tile t in emptyTiles)
        {
            if (t.UniqId == addTile.UniqId)
            {
                alreadyEmpty = true;
            }
        }
        if (!alreadyEmpty)
        {
            emptyTiles.Add(addTile);
            GameManager.Instance.PlusToScore();
        }
        else
        {
            Debug.Log("Уже есть в коллекции");
        }

    }

    public void OnClickContinue()
    {
        SFXManager.Instance.PlaySoundClickMenu();
        GPSandADS.Instance.ShowRewardAdContinue();
    }
    /// <summary>
    /// Hides the game over menu, empties 15 random tiles so play can resume, and saves the result.
    /// </summary>
    public void ContinueGame()
    {
        GPSandADS.Instance.ShowBanner();
        GameManager.Instance.HideGameOverMenu();
        GameManager.Instance.ContinueUsed();
        List<Tile> list = new List<Tile>(tileToChange);
        // Picked tiles leave the copy so none is chosen twice. The board needs at least 15 tiles.
        for (int i = 0; i < 15; i++)
        {
            int random = Random.Range(0, list.Count); //случайным образом выбираем из списка эл.массива
            list[random].MakeTileEmpty();
            emptyTiles.Add(list[random]);
            list.Remove(list[random]);
        }
        SaveGame();
       
    }
  
    IEnumerator ClearAllMatchesDelay(List<Tile> list, float waitForSeconds)
    {
        // Waits startClip's length so matches are checked only after the new pieces finish
        // appearing.
        yield return new WaitForSeconds(waitForSeconds);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].ClearAllMatchesBool();
          
        }
        SaveGame();
    }

    IEnumerator GameOver()
    {
        // Waits the same appear time as the match clearing, plus half a second after the
        // screenshot, so tiles freed by clearing in the meantime count in the check below.
        yield return new WaitForSeconds(startClip.length);
        GPSandADS.Instance.HideBanner();
        GameManager.Instance.TakeScreenshot();
        yield return new WaitForSeconds(0.5f);
        GameManager.Instance.MenuButton.SetActive(true);
        if (emptyTiles.Count == 0)
        {
            SFXManager.Instance.PlaySoundGameOver();
            GameManager.Instance.LoadSprite();
            GameManager.Instance.ContinueGameOver();
            // Clearing this flag makes the next Start build a new board instead of loading this
            // one.
            PlayerPrefs.SetInt("savedgame", 0);
            GameManager.Instance.SaveBestScore();
            GameManager.Instance.ShowGameOverMenu();
            GameManager.Instance.RefreshBestScoreText();
            GPSandADS.Instance.ReportScore(St.ScoreBest);
            GPSandADS.Instance.HideBanner();
            GPSandADS.Instance.ShowRandomAds();
        }
        else
        {
            // The board has room again, so the banner hidden above is shown again.
            GPSandADS.Instance.ShowBanner();
        }
    }
}
