// Stand-in for the analytics service: it logs each design event to the console.
namespace Game
{
  public static class AnalyticsManager
  {
    public static void NewDesignEvent(string eventName)
    {
      UnityEngine.Debug.Log($"Analytics: {eventName}");
    }
  }
}
