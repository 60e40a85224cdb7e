/*
 * Models one farm: its level sets how many of its cells work, how much each production adds, and
 * what the next level costs. Start starts the working cells and subscribes to coin changes to keep
 * upgradeGraph.isAvailable current, while Upgrade and Unlock spend coins through
 * ApplicationManager. Each frame it updates the workers of the started cells, and Produce adds the
 * farm's output to the production line's stock.
 */
using System.Numerics;
using Game.Scene.MainScene.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
  /// <summary>
  /// A farm of cells. Each level puts one more cell's worker at work; level 0 is locked.
  /// </summary>
  public class ProductionFarm : MonoBehaviour, IGameClickable
  {
    [SerializeField]
    private string m_farmLabel = default;
    [SerializeField]
    private int m_index = default;
    [SerializeField]
    private int m_level = default;
    [SerializeField]
    private int m_baseProduction = 1;
    [SerializeField]
    private int m_baseCost = 10;
    [SerializeField]
    private ProductionCell[] m_cells = default;
    [SerializeField]
    private ProductionLine m_productionLine = default;
    [SerializeField]
    private MainSceneUIManager m_uiManager = default;

    public string farmLabel => m_farmLabel;
    public int index => m_index;
    public int level => m_level;
    public int levelMax => m_cells.Length;
    /// <summary>
    /// Level 1 gives 1 and level 3 gives 1.2; at level 0 the value is 0.9.
    /// </summary>
    public float speed => 1 + 0.1f * (m_level - 1);
    public BigInteger productionPerTime => GetProductionByLevel(m_level);
    /// <summary>
    /// At level 0 this is the unlock price.
    /// </summary>
    public BigInteger upgradeCost => m_baseCost * BigInteger.Pow(2, m_level);
    public UpgradeGraph upgradeGraph { get; } = new UpgradeGraph();

    public BigInteger GetProductionByLevel(int level)
    {
      // Linear in level: base 5 at level 2 gives 10, and level 0 gives 0.
      return m_baseProduction * (BigInteger)level;
    }

    private void Start()
    {
      for (var i = 0; i < m_level; i++)
        StartCell(i);

      upgradeGraph.isLock = m_level == 0;
      ApplicationManager.onCoinsChange += UpdateAvailability;
      UpdateAvailability();
    }

    private void OnDestroy()
    {
      ApplicationManager.onCoinsChange -= UpdateAvailability;
    }

    private void Update()
    {
      for (var i = 0; i < m_level; i++)
        m_cells[i].worker.CurencyUpdate();
    }

    /// <summary>
    /// The cell is activated first, so that its worker's Awake has run before Setup.
    /// </summary>
    private void StartCell(int cellIndex)
    {
      m_cells[cellIndex].gameObject.SetActive(true);
      m_cells[cellIndex].worker.Setup(this, cellIndex);
    }

    private void UpdateAvailability()
    {
      // Never available at the top level, whatever the coins.
      upgradeGraph.isAvailable = m_level < levelMax && ApplicationManager.datas.coins >= upgradeCost;
    }

    public void Upgrade()
    {
      if (m_level >= levelMax || ApplicationManager.datas.coins < upgradeCost)
        return;

      // The cost is read before the level rises, because upgradeCost follows m_level: at level 1
      // with base 10 the player pays 20, not the 40 of the next level.
      var cost = upgradeCost;
      m_level++;
      StartCell(m_level - 1);
      // Paying last lets the coin event judge the next level.
      ApplicationManager.AddCoins(-cost);
    }

    public void Unlock()
    {
      Upgrade();
      // If the coins fall short, Upgrade does nothing and the farm stays locked.
      upgradeGraph.isLock = m_level == 0;
    }

    public void Produce()
    {
      m_productionLine.Store(productionPerTime);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      m_uiManager.OpenFramePopup(this);
    }
  }
}
