/*
 * Holds the game's global state in static fields shared by every scene object: the tunable game
 * settings, the prefab and character assets, and the player's coins, level and speed multiplier.
 * Coin changes go through AddCoins, which raises onCoinsChange so that farms and the line can
 * recheck what they can afford. Rewarded video availability is read and listened to through
 * AdsManagement.
 */
using System.Globalization;
using System.Numerics;

namespace Game
{
  /// <summary>
  /// Global state of the game: its settings, its assets and the player's data.
  /// </summary>
  public static class ApplicationManager
  {
    public static Config config = new Config();
    public static Assets assets = new Assets();
    public static PlayerData datas = new PlayerData();
    public static BigInteger xpMax;
    public static CultureInfo currentCulture = CultureInfo.CurrentCulture;

    public static event System.Action onCoinsChange;

    public static event System.Action<bool> onRewardedVideoAvailabilityChange
    {
      add { AdsManagement.onAvailabilityChange += value; }
      remove { AdsManagement.onAvailabilityChange -= value; }
    }

    public static bool canWatchRewardedVideo => AdsManagement.isRewardedVideoAvailable;

    /// <summary>
    /// A negative amount spends coins.
    /// </summary>
    public static void AddCoins(BigInteger amount)
    {
      // No floor is kept here, so callers check that the coins cover a cost before passing its
      // negative. The event fires after the total changes, so handlers read the new value.
      datas.coins += amount;
      onCoinsChange?.Invoke();
    }

    public class Config
    {
      public GameConfig game = new GameConfig();
    }

    public class GameConfig
    {
      public float workerProductTime = 3;
      public float workerBoostMultiplier = 3;
      public float speedBonusMultiplier = 2;
      public float speedBonusDuration = 30;
    }

    public class Assets
    {
      public FlyingBonus flyingBonusPrefab;
      public Character[] workers;

      public Character GetProductionWorkerData(ProductionFarm farm)
      {
        return workers[farm.index];
      }
    }

    public class PlayerData
    {
      public BigInteger coins;
      public BigInteger xpCurrent;
      public int levelPlayer = 1;
      public float speedMultiplier = 1;
      public float moneyMultiplierRemainingTime;
    }
  }
}
