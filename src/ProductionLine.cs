/*
 * Gathers the farms' output into a stock and ships it off in a single jar, and tracks the line's
 * level, speed and upgrade cost. Update sends the next load whenever the jar is idle, and coin
 * changes keep upgradeGraph.isAvailable in step.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
  /// <summary>
  /// Stores what the farms produce and sends it off screen in its jar, one load of profit at most.
  /// </summary>
  public class ProductionLine : MonoBehaviour, IGameClickable
  {
    [SerializeField]
    private int m_level = 1;
    [SerializeField]
    private int m_baseCapacity = 10;
    [SerializeField]
    private int m_baseCost = 10;
    [SerializeField]
    private PoopJar m_jar = default;
    [SerializeField]
    private UpgradeLinePopup m_upgradePopup = default;

    private BigInteger m_stock;

    public int level => m_level;
    public BigInteger profit => GetProfitByLevel(m_level);
    /// <summary>
    /// Always equal to m_baseCapacity: with base 10 at level 1 it is 20 − 10 = 10.
    /// </summary>
    public BigInteger capacityGain => GetProfitByLevel(m_level + 1) - profit;
    /// <summary>
    /// Each level adds a quarter: level 1 gives 1 and level 3 gives 1.5.
    /// </summary>
    public float speed => 1 + 0.25f * (m_level - 1);
    public BigInteger upgradeCost => m_baseCost * BigInteger.Pow(2, m_level);
    public UpgradeGraph upgradeGraph { get; } = new UpgradeGraph();

    private BigInteger GetProfitByLevel(int level)
    {
      return m_baseCapacity * (BigInteger)level;
    }

    private void Start()
    {
      ApplicationManager.onCoinsChange += UpdateAvailability;
      UpdateAvailability();
    }

    private void OnDestroy()
    {
      ApplicationManager.onCoinsChange -= UpdateAvailability;
    }

    private void Update()
    {
      // One load per trip: with a stock of 35 and a profit of 10, the jar takes 10 and 25 stay for
      // later trips.
      if (m_jar.isIdle && m_stock > 0)
      {
        var load = BigInteger.Min(m_stock, profit);
        m_stock -= load;
        m_jar.Send(load, speed);
      }
    }

    private void UpdateAvailability()
    {
      // The line has no top level, so coins alone decide availability.
      upgradeGraph.isAvailable = ApplicationManager.datas.coins >= upgradeCost;
    }

    public void Store(BigInteger amount)
    {
      m_stock += amount;
    }

    public void Upgrade()
    {
      if (ApplicationManager.datas.coins < upgradeCost)
        return;

      // The cost is read before the level rises: with base 25 at level 1 the player pays 50.
      var cost = upgradeCost;
      m_level++;
      ApplicationManager.AddCoins(-cost);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      m_upgradePopup.gameObject.SetActive(true);
    }
  }
}
