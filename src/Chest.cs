/*
 * Runs a reward chest on a 20-minute cooldown. A click grants 1 to 3 swap bonuses through MainMenu
 * and shows that many popups. It also counts opens toward achievements and saves the open time as
 * ticks. While the button is disabled, Update counts down in timerText until IsChestReady enables
 * it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class Chest : MonoBehaviour
{
  public GameObject[] BonusText;
  public Text timerText;
  private Button chestButton;

  /// <summary>
  /// DateTime ticks of the last open. It is stored in PlayerPrefs as a string because PlayerPrefs
  /// has no 64-bit integer setter.
  /// </summary>
  private ulong lastChestOpen;
  float msToWait = 1200000; // 20min
  /// <summary>
  /// Random.Range with ints excludes its upper bound, so each slot is equally likely: 1 or 2
  /// bonuses with 2 in 5 odds each, and 3 with 1 in 5.
  /// </summary>
  int[] reward = { 1, 1, 2, 2, 3};
    void Start()
    {
      chestButton = GetComponent<Button>();

      // The default "0" makes the elapsed time huge on a first run, so the chest reads as ready at
      // once.
      lastChestOpen = ulong.Parse(PlayerPrefs.GetString("LastChestOpen", "0"));
      St.ChestOpened = PlayerPrefs.GetInt("ChestOpened");
    }

    void Update()
    {
      // The countdown only runs while the button is disabled, which OnClickChest sets after each
      // open.
      if (!chestButton.IsInteractable())
      {
        if (IsChestReady())
        { 
          chestButton.interactable = true;
        } 
        else
        {
          var elapsedTicks = (ulong)DateTime.Now.Ticks - lastChestOpen;
          var elapsedMs = elapsedTicks / TimeSpan.TicksPerMillisecond;
          // Remaining seconds. For example, 5 minutes after opening, elapsedMs = 300000 and diffTime =
          // 900, which shows "15:00".
          float diffTime = (msToWait - elapsedMs) / 1000;
          string value = string.Empty;
          value += ((int)(diffTime / 60)).ToString("00") + ":";
          value += ((int)(diffTime % 60)).ToString("00");
          timerText.text = value;
        }
      }
    }

    
    public void OnClickChest()
    {
      // rewardCount can be 3, so BonusText needs at least three popups or the coroutine indexes
      // past its end.
      int rewardCount = reward[UnityEngine.Random.Range(0, reward.Length)];
      MainMenu.Instance.PlusCountBonus(rewardCount);
      // Shows rewardCount popups 0.45 s apart, and each is hidden 1.5 s after it appears.
      StartCoroutine(SetActiveFalse(BonusText, rewardCount, 1.5f));
      St.ChestOpened++;
      // Matches exact totals, so each achievement is requested once, as the open count reaches 3,
      // 15 and then 45.
      switch(St.ChestOpened)
      {
        case 3:
          GPSandADS.Instance.UnlockAchievement("YOUR_CHEST_OPEN_3_ACHIEVEMENT_ID");
          break;
        case 15:
          GPSandADS.Instance.UnlockAchievement("YOUR_CHEST_OPEN_15_ACHIEVEMENT_ID");
          break;
        case 45:
          GPSandADS.Instance.UnlockAchievement("YOUR_CHEST_OPEN_45_ACHIEVEMENT_ID");
          break;
        default: break;
      }
      PlayerPrefs.SetInt("ChestOpened", St.ChestOpened);
      lastChestOpen = (ulong)DateTime.Now.Ticks;
      PlayerPrefs.SetString("LastChestOpen", lastChestOpen.ToString());
      chestButton.interactable = false;
    }

    bool IsChestReady()
    {
      var elapsedTicks = (ulong)DateTime.Now.Ticks - lastChestOpen;
      var elapsedMs = elapsedTicks / TimeSpan.TicksPerMillisecond;
      float diffTime = (msToWait - elapsedMs) / 1000;
      if (diffTime < 0)
      {
         timerText.text = "Ready!";
         // Puts each popup back at (-30, 100), so the next open shows them from the same place.
         for(int i = 0; i < BonusText.Length; i++)
         {
            BonusText[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 100);
         }
         return true;
      }
      return false;
    }
    IEnumerator SetActiveFalse(GameObject[] go, int count, float time)
    {
      for (int i = 0; i < count; i++)
      {
        SFXManager.Instance.PlaySoundGift();
        go[i].SetActive(true);
        StartCoroutine(SetActiveFalse(go[i], time));
        yield return new WaitForSeconds(0.45f);
      }
    }
     IEnumerator SetActiveFalse(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }

}
