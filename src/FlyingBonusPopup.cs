/*
 * Popup that pays a flying bonus at once, or twice over after a rewarded video. Start hooks both
 * buttons and the availability event, and OnDestroy unhooks them, because the availability event
 * is static and would otherwise keep calling a destroyed popup.
 */
using Game.Scene.MainScene.UI;
using UnityEngine;

namespace Game
{
  /// <summary>
  /// Offers the flying bonus directly, or doubled through a rewarded video.
  /// </summary>
  public class FlyingBonusPopup : MonoBehaviour
  {
    [SerializeField]
    private UI.PushButton m_getBonusButton = default;
    [SerializeField]
    private UI.PushButton m_getBonusButtonX2 = default;
    [SerializeField]
    private ScoringManager m_scoringManager = default;
    [SerializeField]
    private MainSceneUIManager m_uiManager = default;
    private bool m_rewardedVideoRewarded = default;

    private void Start()
    {
      m_getBonusButton.onClick += GetBonus;
      m_getBonusButtonX2.onClick += GetBonusX2;
      ApplicationManager.onRewardedVideoAvailabilityChange += EnableVideoButton;
      // The x2 button starts from the current availability and then follows each change raised
      // afterwards.
      m_getBonusButtonX2.isInteractable = ApplicationManager.canWatchRewardedVideo;
    }

    private void EnableVideoButton(bool enabled)
    {
      m_getBonusButtonX2.isInteractable = enabled;
    }

    private void OnDestroy()
    {
      m_getBonusButton.onClick -= GetBonus;
      m_getBonusButtonX2.onClick -= GetBonusX2;
      ApplicationManager.onRewardedVideoAvailabilityChange -= EnableVideoButton;
    }

    public void GetBonus()
    {
      m_scoringManager.GetBonus(1);
      m_uiManager.CloseActivePopup();
    }

    public void GetBonusX2()
    {
      // Cleared before each video, so that a Closed following this video's Rewarded is ignored
      // rather than treated as a lost bonus.
      m_rewardedVideoRewarded = false;
      m_uiManager.sceneManager.ShowRewardedVideo(OnBonusVideoEvent);
    }

    /// <summary>
    /// Failed, or Closed without a reward, loses the bonus, so that another one comes.
    /// </summary>
    private void OnBonusVideoEvent(AdsManagement.RewardedVideoEvent adEvent)
    {
      switch (adEvent)
      {
        case AdsManagement.RewardedVideoEvent.Rewarded:
          m_rewardedVideoRewarded = true;
          m_scoringManager.GetBonus(2);
          m_uiManager.CloseActivePopup();
          break;
        case AdsManagement.RewardedVideoEvent.Closed when m_rewardedVideoRewarded:
          break;
        default:
          m_scoringManager.BonusLost();
          m_uiManager.CloseActivePopup();
          break;
      }
    }
  }
}
