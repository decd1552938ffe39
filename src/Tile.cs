/*
 * Runs one board cell: its sprite, its tileSprite kind, its selection and its share of moves and
 * matches. A press selects the tile and links it to the parent SwipeController, whose swipes call
 * Moving. Moving slides the sprite across consecutive empty cells found by one-unit raycasts,
 * checks for matches at the destination and, after the end clip, calls BoardManager.NextMove. In
 * swap-bonus mode a second click swaps sprites with the tile selected first. The static
 * previousSelected is shared by every tile, so at most one of them counts as the current
 * selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct ColorsTheme
{
    public Color[] fiveColor;
    public Sprite[] fiveSprite;
    public Color backround;
}

public class Tile : MonoBehaviour
{
    public Sprite empty;
    public Animator animator;
    public TileSprite tileSprite;

    [SerializeField] private int id;

    [SerializeField] private SwipeController swipeController;

    private static readonly Color selectedColor = new Color(.5f, .5f, .5f, 1.0f);
    /// <summary>
    /// Shared by all tiles. It holds the currently selected tile or null; Select sets it and both
    /// deselect methods clear it.
    /// </summary>
    private static Tile previousSelected = null;

    private SpriteRenderer render;
    private bool isSelected;
    private bool matchFound;
    /// <summary>
    /// Counts the tiles cleared by the latest match check, this tile included. It is reset at the
    /// start of each check.
    /// </summary>
    private int countMatch;

    public int UniqId
    {
        get { return id; }
        set { id = value; }
    }
    public SpriteRenderer Render
    {
        get { return render; }
        set { render = value; }
    }

    private void Awake()
    {
        Render = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        tileSprite = TileSprite.empty;
    }

    private void Start()
    {
        // The parent object must carry a SwipeController. Selection later points that controller
        // at this tile.
        swipeController = transform.parent.GetComponent<SwipeController>();
    }

    /// <summary>
    /// Linking comes first so the next swipe moves this tile. The tile is then flagged globally and
    /// remembered as previousSelected.
    /// </summary>
    void Select()
    {
        LinkThisTile();
        isSelected = true;
        St.isSelected = true;
        Render.color = selectedColor;
        previousSelected = gameObject.GetComponent<Tile>();
    }

    void Deselect()
    {
        isSelected = false;
        St.isSelected = false;
        Render.color = Color.white;
        previousSelected = null;

    }

    public void Deselect1()
    {
        isSelected = false;
        St.isSelected = false;
        Render.color = Color.white;
        previousSelected = null;

    }

    private void OnMouseDown()
    {
        if (St.isPauseMenu == false){
          // In swap-bonus mode, the first click on a non-empty tile selects it and clicking it
          // again deselects it. Clicking another tile swaps the two sprites and ends the
          // selection.
          if (St.isSwapBonus)
          {
              if (render.sprite == null) { return; }
              if (isSelected)
              {
                  Deselect();
              }
              else
              {
                  if (previousSelected == null)
                  {
                      if (Render.sprite != empty) { Select(); }
                  }
                  else
                  {
                      // If the second tile is empty, no swap happens, but the sound still plays
                      // and both the selection and the bonus highlight are dropped.
                      if (Render.sprite != empty) { SwapSprite(previousSelected.render); }
                      SFXManager.Instance.PlaySoundWrongSwap();
                      previousSelected.Deselect();
                      BonusSwap.Instance.DeselectBonus();
                  }
              }
          }
          else
          {
              // Normally a press selects the tile for swiping and replaces any earlier selection.
              // Pressing the already selected tile does nothing.
              if (Render.sprite == null) { return; }
              if (isSelected)
              {
                  return;
              }
              else
              {
                  if (previousSelected == null)
                  {
                      if (Render.sprite != empty) { Select(); }
                  }
                  else
                  {
                      previousSelected.Deselect();
                      if (Render.sprite != empty) { Select(); }
                  }
              }
          }  
        }
    }

    /// <summary>
    /// Outside swap-bonus mode the selection lasts only while the press is held. In swap-bonus mode
    /// it persists so that a second click can choose the partner.
    /// </summary>
    private void OnMouseUp()
    {
        if (St.isSwapBonus == false)
        {
            Deselect();
        }
    }

    public void MakeTileEmpty()
    {
        render.sprite = empty;
        tileSprite = TileSprite.empty;
    }

    /// <summary>
    /// Two identical sprites cancel the bonus without using it. Otherwise the sprites and
    /// tileSprite kinds are exchanged, both tiles are checked for matches, the board's next move is
    /// scheduled and one bonus is spent.
    /// </summary>
    public void SwapSprite(SpriteRenderer render2)
    {
        if (render.sprite == render2.sprite)
        {
            BonusSwap.Instance.DeselectBonus();
            return;
        }
        Sprite tempSprite = render2.sprite;
        render2.sprite = render.sprite;
        render.sprite = tempSprite;

        // The renderer passed in must sit on an object that has a Tile.
        Tile otherTile = render2.GetComponent<Tile>();
        TileSprite tempTileSprite = otherTile.tileSprite;

        otherTile.tileSprite = tileSprite;
        tileSprite = tempTileSprite;

        otherTile.ClearAllMatches();
        ClearAllMatches();
        StartCoroutine("NextMove");

        St.isSwapBonus = false;
        BonusSwap.Instance.DeselectBonus();
        BonusSwap.Instance.MinusBonus();
    }

    /// <summary>
    /// Exchanges the sprites of this tile and whiteTile, then has BoardManager swap the pair in its
    /// collection. colorTile is used only for that call.
    /// </summary>
    public void SwapSprite(Tile colorTile, Tile whiteTile)
    {
        SpriteRenderer whiteRender = whiteTile.GetComponent<SpriteRenderer>();
        Sprite tempSprite = whiteRender.sprite;
        whiteRender.sprite = Render.sprite;
        Render.sprite = tempSprite;
        BoardManager.Instance.SwapTilesInCollection(colorTile, whiteTile);
    }

    public void LinkThisTile()
    {
        swipeController.tile = this;
    }

    public void Moving(Vector2 castDir)
    {
        List<GameObject> emptyCells = new List<GameObject>();
        // The cast only hits layer 9. Each tile's own collider is switched off during its cast so
        // the one-unit ray does not hit the cell it starts from.
        int layerMask = 1 << 9;
        BoxCollider2D myBox = gameObject.GetComponent<BoxCollider2D>();
        myBox.enabled = false;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, castDir, 1f, layerMask);
        myBox.enabled = true;
        // Each step casts one unit from the last cell hit and stops at the first non-empty tile or
        // where nothing is hit. Example: moving right past two empty cells into a filled one
        // collects two cells, and the sprite lands on the second.
        while (hit.collider != null && hit.collider.GetComponent<Tile>().tileSprite == TileSprite.empty)
        {
            emptyCells.Add(hit.collider.gameObject);
            BoxCollider2D curBox = hit.collider.gameObject.GetComponent<BoxCollider2D>();
            curBox.enabled = false;
            hit = Physics2D.Raycast(hit.collider.transform.position, castDir, 1f, layerMask);
            curBox.enabled = true;
        }
        // With no empty neighbour nothing moves, but the tile is still deselected below.
        if (emptyCells.Count >= 1)
        {
            Tile endTile = emptyCells[emptyCells.Count - 1].GetComponent<Tile>();
            SwapSprite(this, endTile);
            // Matches are checked from the destination cell, where the sprite now sits.
            endTile.ClearAllMatches();
            StartCoroutine("NextMove");
            SFXManager.Instance.PlaySoundMovingTile();            
        }
        Deselect();
        BonusSwap.Instance.DeselectBonus();
    }

    /// <summary>
    /// Uses the same raycast walk as Moving but collects consecutive neighbours of this tile's
    /// kind. The list never includes this tile.
    /// </summary>
    private List<GameObject> FindMatch(Vector2 castDir)
    {
        List<GameObject> matchingTiles = new List<GameObject>();
        int layerMask = 1 << 9;
        BoxCollider2D myBox = gameObject.GetComponent<BoxCollider2D>();
        myBox.enabled = false;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, castDir, 1f, layerMask);
        myBox.enabled = true;
        while (hit.collider != null && hit.collider.GetComponent<Tile>().tileSprite == tileSprite)
        {
            matchingTiles.Add(hit.collider.gameObject);
            BoxCollider2D curBox = hit.collider.gameObject.GetComponent<BoxCollider2D>();
            curBox.enabled = false;
            hit = Physics2D.Raycast(hit.collider.transform.position, castDir, 1f, layerMask);
            curBox.enabled = true;
        }
        return matchingTiles;
    }

    private void ClearMatch(Vector2[] paths)
    {
        List<GameObject> matchingTiles = new List<GameObject>();
        for (int i = 0; i < paths.Length; i++)
        {
            matchingTiles.AddRange(FindMatch(paths[i]));
        }
        // Two neighbours on one axis plus this tile make three in a row, for example one on the
        // left and one on the right. Each axis is judged separately, so in an L shape each arm
        // needs its own two neighbours.
        if (matchingTiles.Count >= 2)
        {
            for (int i = 0; i < matchingTiles.Count; i++)
            {
                StartCoroutine(EndAnimationDelay(matchingTiles[i].GetComponent<SpriteRenderer>().sprite, matchingTiles[i].GetComponent<Tile>()));
            }
            matchFound = true;
            countMatch += matchingTiles.Count;
        }
    }

    /// <summary>
    /// countMatch ends as the number of neighbours cleared plus one for this tile. Example: in a
    /// line of five with this tile in the middle, 4 + 1 = 5, which starts the bonus effect from
    /// this tile's position.
    /// </summary>
    public void ClearAllMatches()
    {
        countMatch = 0;
        if (Render.sprite == empty) { return; }
        ClearMatch(new Vector2[2] { Vector2.left, Vector2.right });
        ClearMatch(new Vector2[2] { Vector2.up, Vector2.down });
        if (matchFound)
        {
            SFXManager.Instance.PlaySoundFindMatch();
            // This tile is cleared after its neighbours, so their kinds were read before it was
            // marked empty.
            StartCoroutine(EndAnimationDelay(Render.sprite, this));
            matchFound = false;
            countMatch += 1;

            if (countMatch >= 5)
            {
                GameManager.Instance.StartSwapBonusBezie(transform);
            }
        }

    }

    /// <summary>
    /// Runs the same check as ClearAllMatches but reports whether anything matched. An empty tile
    /// returns false before countMatch is reset.
    /// </summary>
    public bool ClearAllMatchesBool()
    {
        if (Render.sprite == empty) { return false; }
        countMatch = 0;
        ClearMatch(new Vector2[2] { Vector2.left, Vector2.right });
        ClearMatch(new Vector2[2] { Vector2.up, Vector2.down });
        if (matchFound)
        {
            SFXManager.Instance.PlaySoundFindMatch();
            StartCoroutine(EndAnimationDelay(Render.sprite, this));
            matchFound = false;
            countMatch += 1;

            if (countMatch >= 5)
            {
                GameManager.Instance.StartSwapBonusBezie(transform);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Marks the tile empty at once so later match walks pass over it, and registers it with
    /// BoardManager. The empty sprite is set only after the end clip, and only if the tile was not
    /// given a new kind in the meantime.
    /// </summary>
    private IEnumerator EndAnimationDelay(Sprite sprite, Tile tile)
    {
        tile.animator.SetTrigger("End");
        tile.tileSprite = TileSprite.empty;
        BoardManager.Instance.AddClearMatchTile(tile);
        yield return new WaitForSeconds(BoardManager.Instance.endClip.length);
        if (tile.tileSprite == TileSprite.empty)
        {
            tile.GetComponent<SpriteRenderer>().sprite = empty;
        }
    }

    /// <summary>
    /// Started by name through StartCoroutine, so renaming it breaks both callers. The wait lets
    /// the clear animations finish before BoardManager advances the board.
    /// </summary>
    IEnumerator NextMove()
    {
        yield return new WaitForSeconds(BoardManager.Instance.endClip.length);
        BoardManager.Instance.NextMove();
    }
}
