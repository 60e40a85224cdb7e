/*
 * Runs the speed bonus cycle: after a random wait the bonus object appears, and it is deactivated
 * if the player misses it. Accepting it, directly or through a rewarded video for double the time,
 * sets the global speed multiplier for a while, then restores 1 and schedules the next appearance.
 * The handlers subscribe to SpeedBonus's static events in Start and unsubscribe in OnDestroy.
 */
using System.Collections;
using UnityEngine;

namespace Game.Scene.MainScene.UI
{
  /// <summary>
  /// Shows the speed bonus 60 to 90 s after start or after the last one ends, and gives it.
  /// </summary>
  public class MainPanel : MonoBehaviour
  {
    [SerializeField]
    private SpeedBonus m_speedBonus = default;
    [SerializeField]
    private SpeedBonusPopup m_speedBonusPopup = default;
    [SerializeField]
    private MainSceneUIManager m_uiManager = default;
    [SerializeField]
    private float m_speedBonusShowTime = 10;
    private bool m_rewardedVideoRewarded = default;

    private void Start()
    {
      SpeedBonus.onClick += OpenSpeedBonusPopup;
      SpeedBonus.onDestroyed += SpawnSpeedBonus;
      SpawnSpeedBonus();
    }

    private void OnDestroy()
    {
      SpeedBonus.onClick -= OpenSpeedBonusPopup;
      SpeedBonus.onDestroyed -= SpawnSpeedBonus;
    }

    private void OpenSpeedBonusPopup()
    {
      m_speedBonusPopup.gameObject.SetActive(true);
    }

    private void SpawnSpeedBonus()
    {
      StartCoroutine(SpawnSpeedBonusCoroutine());
    }

    private IEnumerator SpawnSpeedBonusCoroutine()
    {
      yield return new WaitForSeconds(Random.Range(60f, 90f));
      m_speedBonus.gameObject.SetActive(true);
      yield return new WaitForSeconds(m_speedBonusShowTime);
      // Still shown: the player missed it.
      if (m_speedBonus.gameObject.activeSelf)
        m_speedBonus.Deactivate();
    }

    public void ActivateSpeedBonus()
    {
      // With the default settings this doubles the speed for 30 s.
      StartCoroutine(SpeedBonusCoroutine(ApplicationManager.config.game.speedBonusDuration));
    }

    public void PlaySpeedBonusRewardedVideo()
    {
      m_rewardedVideoRewarded = false;
      m_uiManager.sceneManager.ShowRewardedVideo(OnSpeedBonusVideoEvent);
    }

    private IEnumerator SpeedBonusCoroutine(float duration)
    {
      ApplicationManager.datas.speedMultiplier = ApplicationManager.config.game.speedBonusMultiplier;
      // The popup closes as soon as the bonus begins, which also covers the rewarded path.
      m_uiManager.CloseActivePopup();
      yield return new WaitForSeconds(duration);
      ApplicationManager.datas.speedMultiplier = 1;
      // The next appearance is scheduled only once this bonus has ended.
      SpawnSpeedBonus();
    }

    /// <summary>
    /// Failed, or Closed without a reward, closes the popup, and another bonus comes later.
    /// </summary>
    private void OnSpeedBonusVideoEvent(AdsManagement.RewardedVideoEvent adEvent)
    {
      switch (adEvent)
      {
        case AdsManagement.RewardedVideoEvent.Rewarded:
          m_rewardedVideoRewarded = true;
          // The rewarded video doubles the duration, giving 60 s with the defaults.
          StartCoroutine(SpeedBonusCoroutine(2 * ApplicationManager.config.game.speedBonusDuration));
          break;
        // A Closed after Rewarded is ignored, because the bonus is already running.
        case AdsManagement.RewardedVideoEvent.Closed when m_rewardedVideoRewarded:
          break;
        default:
          m_uiManager.CloseActivePopup();
          SpawnSpeedBonus();
          break;
      }
    }
  }
}
