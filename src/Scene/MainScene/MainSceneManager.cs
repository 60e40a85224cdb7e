using UnityEngine;

namespace Game.Scene.MainScene
{
  public class MainSceneManager : MonoBehaviour
  {
    /// <summary>
    /// The callback hears Rewarded then Closed, or Failed when no video can be shown.
    /// </summary>
    public void ShowRewardedVideo(System.Action<AdsManagement.RewardedVideoEvent> callback)
    {
      AdsManagement.ShowRewardedVideo(callback);
    }
  }
}
