/*
 * Tracks the swap bonus. A button press arms or disarms a swap through the shared flag
 * St.isSwapBonus, and the button is brightened while armed. MinusBonus spends one bonus and counts
 * it toward achievements, then calls SaveBonus, which refreshes the label and writes the count to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusSwap : MonoBehaviour
{
    
    public static BonusSwap Instance;
    Text textCount;
    Button swapButton;
    bool clicked = false;
    ColorBlock cb;
    /// <summary>
    /// Runs before Start, so textCount is ready when Start writes the stored count into it.
    /// </summary>
    void Awake()
    {
        Instance = this;
        textCount = GetComponentInChildren<Text>();
    }

    void Start()
    {
        textCount.text = St.SwapBonus.ToString();
        swapButton = GetComponent<Button>();
        St.isSwapBonus = false;
        clicked = false;
        // ColorBlock is a struct, so cb is a copy. Each change to colorMultiplier must be assigned
        // back to swapButton.colors before it shows.
        cb = swapButton.colors;
        St.SwapBonusUsed = PlayerPrefs.GetInt("SwapBonusUsed");
    }

    public void OnClickBonus()
    {
      if (!clicked)
      {
        // With no bonuses left, the press only plays a sound and nothing is armed.
        if (St.SwapBonus > 0)
        {
          SFXManager.Instance.PlaySoundClickBonus();
          // GetInt returns 0 for a missing key, so the panel also shows before the flag has ever
          // been saved.
          if (PlayerPrefs.GetInt("isFirstBonus") == 0)
          {
            GameManager.Instance.SetActivBonusPanel();
          }
          clicked = true;
          St.isSwapBonus = true;
          cb.colorMultiplier = 1.5f;
          swapButton.colors = cb;
        }
        else
        {
          SFXManager.Instance.PlaySoundDontHaveBonus();
        }
      } else
      {
        DeselectBonus();
      }
    }

    public void DeselectBonus()
    {
      clicked = false;
      St.isSwapBonus = false;
      cb.colorMultiplier = 1f;
      swapButton.colors = cb;
    }

    public void MinusBonus()
    { 
        SFXManager.Instance.PlaySoundSwapBonus();
        St.SwapBonus--;
        St.SwapBonusUsed++;
        PlayerPrefs.SetInt("SwapBonusUsed", St.SwapBonusUsed);

    // Matches exact totals, so each achievement is requested once, as the running count reaches 5,
    // 25, 50 and then 100.
    switch(St.SwapBonusUsed)
    {
            case 5:
        GPSandADS.Instance.UnlockAchievement("YOUR_SWAP_BONUS_5_ACHIEVEMENT_ID");
        break;
            case 25:
        GPSandADS.Instance.UnlockAchievement("YOUR_SWAP_BONUS_25_ACHIEVEMENT_ID");
        break;
            case 50:
        GPSandADS.Instance.UnlockAchievement("YOUR_SWAP_BONUS_50_ACHIEVEMENT_ID");
        break;
            case 100:
        GPSandADS.Instance.UnlockAchievement("YOUR_SWAP_BONUS_100_ACHIEVEMENT_ID");
        break;
        default: break;
    }

        SaveBonus();
    }

    public void SaveBonus()
    {
      textCount.text = St.SwapBonus.ToString();
      PlayerPrefs.SetInt("SwapBonus", St.SwapBonus);
      PlayerPrefs.Save();
    }
}
