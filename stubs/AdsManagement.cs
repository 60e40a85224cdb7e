// Stand-in for the rewarded-video ad service: no ad is shown. While a video is available (true
// until set otherwise), showing one reports Rewarded then Closed; else it reports Failed.
namespace Game
{
  public static class AdsManagement
  {
    public enum RewardedVideoEvent { Rewarded, Closed, Failed }

    private static bool s_available = true;
    public static event System.Action<bool> onAvailabilityChange;

    public static bool isRewardedVideoAvailable
    {
      get { return s_available; }
      set
      {
        if (s_available == value)
          return;
        s_available = value;
        onAvailabilityChange?.Invoke(value);
      }
    }

    public static void ShowRewardedVideo(System.Action<RewardedVideoEvent> callback)
    {
      if (!s_available)
      {
        callback(RewardedVideoEvent.Failed);
        return;
      }
      callback(RewardedVideoEvent.Rewarded);
      callback(RewardedVideoEvent.Closed);
    }
  }
}
