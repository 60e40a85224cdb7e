/*
 * Speed-bonus popup whose two buttons hand off to the main panel: the plain button activates the
 * bonus directly, and the other plays a rewarded video. The video button's interactability follows
 * rewarded-video availability. It is read once in Start and then updated through the static
 * availability event, which OnDestroy unsubscribes from.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Game.Scene.MainScene.UI;

namespace Game
{
  public class SpeedBonusPopup : MonoBehaviour
  {
    [SerializeField]
    private UI.PushButton m_getSpeedBonusButton = default;
    [SerializeField]
    private UI.PushButton m_getSpeedBonusButtonX2 = default;
    [SerializeField]
    private MainPanel m_mainPanel = default;
    private bool m_rewardedVideoRewarded = default;

    private void Start()
    {
      m_getSpeedBonusButton.onClick += GetBonus;
      m_getSpeedBonusButtonX2.onClick += GetBonusX2;
      ApplicationManager.onRewardedVideoAvailabilityChange += EnableVideoButton;
      // Sets the initial state here, since the subscribed event only reports later changes.
      m_getSpeedBonusButtonX2.isInteractable = ApplicationManager.canWatchRewardedVideo;
    }

    private void EnableVideoButton(bool enabled)
    {
      m_getSpeedBonusButtonX2.isInteractable = enabled;
    }

    private void OnDestroy()
    {
      m_getSpeedBonusButton.onClick -= GetBonus;
      m_getSpeedBonusButtonX2.onClick -= GetBonusX2;
      ApplicationManager.onRewardedVideoAvailabilityChange -= EnableVideoButton;
    }

    public void GetBonus()
    {
      m_mainPanel.ActivateSpeedBonus();
    }

    public void GetBonusX2()
    {
      m_mainPanel.PlaySpeedBonusRewardedVideo();
    }
  }
}
