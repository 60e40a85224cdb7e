/*
 * Offers two ways to level up. The plain button calls the scoring manager's LevelUp with 1. The
 * video button requests a rewarded video and, once rewarded, calls LevelUp with 2. Both paths
 * refresh the labels and deactivate the popup's own game object, and the video button's
 * interactivity follows the application's rewarded-video availability.
 */
using Game.Helpers;
using Game.Scene.MainScene.UI;
using Game.UI;
using UnityEngine;

namespace Game {
    public class UpgradeLevelPopup : MonoBehaviour {

        [SerializeField]
        private PushButton m_levelUpButton;
        [SerializeField]
        private PushButton m_levelUpX2Button;
        [SerializeField]
        private ScoringManager scoringManager;
        [SerializeField]
        private MainSceneUIManager m_uiManager;

        /// <summary>
        /// Set on Rewarded so that the Closed event that follows does not close the active popup a
        /// second time. That Closed clears it for the next video.
        /// </summary>
        private bool m_rewardedVideoRewarded;

        private void Start() {
            m_levelUpButton.onClick += LevelUp;
            m_levelUpX2Button.onClick += LevelUpX2;

            ApplicationManager.onRewardedVideoAvailabilityChange += EnableVideoButton;
            // Reads the current availability directly, so the button is correct before any
            // availability event arrives.
            m_levelUpX2Button.isInteractable = ApplicationManager.canWatchRewardedVideo;
        }

        private void EnableVideoButton(bool enabled) {
            m_levelUpX2Button.isInteractable = enabled;
        }

        private void OnDestroy() {
            m_levelUpButton.onClick -= LevelUp;
            m_levelUpX2Button.onClick -= LevelUpX2;
            // The availability event is static and would keep a reference to this popup after it
            // is destroyed, so it is removed here together with the button handlers.
            ApplicationManager.onRewardedVideoAvailabilityChange -= EnableVideoButton;
        }

        /// <summary>
        /// Labels depend on xpMax, which can differ between showings, so they are rebuilt each time
        /// the popup is enabled.
        /// </summary>
        private void OnEnable() {
            UpdateValues();
        }

        public void LevelUp() {
            scoringManager.LevelUp(1);
            UpdateValues();
            gameObject.SetActive(false);
        }

        public void LevelUpX2() {
            // Only starts the video; the level-up itself happens in the Rewarded case of the
            // callback.
            m_uiManager.sceneManager.ShowRewardedVideo(OnLevelUpVideoRewarded);
        }

        #region Events

        /// <summary>
        /// Failed closes the active popup; Rewarded grants two levels and closes it; Closed closes
        /// it only when no reward came before it.
        /// </summary>
        private void OnLevelUpVideoRewarded(AdsManagement.RewardedVideoEvent adEvent) {
            switch(adEvent) {
                case AdsManagement.RewardedVideoEvent.Closed: {
                        if(!m_rewardedVideoRewarded) {
                            m_uiManager.CloseActivePopup();
                        }
                        m_rewardedVideoRewarded = false;
                        break;
                    }
                case AdsManagement.RewardedVideoEvent.Failed: {
                        m_uiManager.CloseActivePopup();
                        break;
                    }
                case AdsManagement.RewardedVideoEvent.Rewarded: {
                        m_rewardedVideoRewarded = true;
                        AnalyticsManager.NewDesignEvent("rewarded_shown");
                        m_uiManager.CloseActivePopup();
                        scoringManager.LevelUp(2);
                        UpdateValues();
                        gameObject.SetActive(false);
                        break;
                    }
            }
        }

        #endregion Events

        private void UpdateValues() {
            // The plain button shows half of xpMax and the video button the full xpMax, so xpMax
            // 2000 gives 1000 and 2000 before notation formatting.
            m_levelUpButton.text = $"+${MathHelper.ConvertToEngineeringNotation(ApplicationManager.xpMax / 2)}";
            m_levelUpX2Button.text = $"+${MathHelper.ConvertToEngineeringNotation(ApplicationManager.xpMax)}";
        }
    }
}
