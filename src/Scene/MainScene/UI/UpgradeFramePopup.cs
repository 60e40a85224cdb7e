/*
 * Shows a farm's level, speed and profit and what the next level adds, with an upgrade button
 * priced at the farm's upgrade cost. Open binds a farm, registers the button with the farm's
 * upgrade graph and fills the texts; Close and OnDisable unregister the button. Upgrade applies
 * the farm's upgrade, refreshes the texts and closes the popup once the farm reaches its maximum
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Helpers;
using System.Numerics;
using Game.UI;

namespace Game.Scene.MainScene.UI
{
  public class UpgradeFramePopup : MonoBehaviour
  {
    [SerializeField]
    private UIUpgradePopupButton m_upgradeButton = default;
    [SerializeField]
    private Text m_frameNameText = default;
    [SerializeField]
    private Text m_productionText = default;
    [SerializeField]
    private Text m_cellsCountText = default;
    [SerializeField]
    private Text m_cellsCountAddedValueText = default;
    [SerializeField]
    private Text m_cellsSpeedText = default;
    [SerializeField]
    private Text m_cellsSpeedAddedValueText = default;
    [SerializeField]
    private Text m_cellsProfitText = default;
    [SerializeField]
    private Text m_cellsProfitAddedValueText = default;

    [SerializeField]
    GameObject m_UpgradeSection = default;
    /// <summary>
    /// The upgrade cost last shown on the button, refreshed by UpdateValues whenever the farm is
    /// below its maximum level.
    /// </summary>
    private BigInteger m_cost;
    bool m_isFrameLevelMax = false;
    private ProductionFarm m_farm;

    private void Awake()
    {
      m_upgradeButton.onClick += Upgrade;
    }

    private void OnDestroy()
    {
      m_upgradeButton.onClick -= Upgrade;
    }

    private void OnDisable()
    {
      // Close clears m_farm before deactivating, so this check skips a second removal;
      // deactivating by other means still unregisters the button.
      if (m_farm != null)
        m_farm.upgradeGraph.RemoveListener(m_upgradeButton);
    }

    private void Update()
    {
    }

    public void Open(ProductionFarm farm)
    {
      m_farm = farm;
      m_farm.upgradeGraph.AddListener(m_upgradeButton, true);
      UpdateValues();
      gameObject.SetActive(true);
    }

    public void Close()
    {
      m_farm.upgradeGraph.RemoveListener(m_upgradeButton);
      m_farm = null;
      gameObject.SetActive(false);
    }

    private void UpdateValues()
    {
      /// Side bar values
      m_frameNameText.text = m_farm.farmLabel;
      m_cellsCountText.text = m_farm.level.ToString();
      // For example, speed 1.5 gives 150 and the text "150%".
      m_cellsSpeedText.text = string.Format("{0:0.}%", Mathf.CeilToInt(m_farm.speed * 100));
      m_cellsProfitText.text = MathHelper.ConvertToEngineeringNotation(m_farm.productionPerTime, 3, 3);

      /// Debloque section check
      if (m_farm.level >= m_farm.levelMax)
      {
        // At maximum level the upgrade section is hidden and each gain shows "MAX".
        m_UpgradeSection.SetActive(false);
        m_cellsCountAddedValueText.text = "MAX";
        m_cellsSpeedAddedValueText.text = "MAX";
        m_cellsProfitAddedValueText.text = "MAX";
      }
      else
      {
        m_cost = m_farm.upgradeCost;
        m_UpgradeSection.SetActive(true);
        // Profit gain is the production at the next level minus the current production; for
        // example, 1200 minus 1000 gives 200.
        BigInteger profitAddedValue = m_farm.GetProductionByLevel(m_farm.level + 1) - m_farm.productionPerTime;
        m_upgradeButton.text = "$" + MathHelper.ConvertToEngineeringNotation(m_cost, 6, 3);
        // The level and speed gains are fixed texts and are not read from the farm.
        m_cellsCountAddedValueText.text = "+1";
        m_cellsSpeedAddedValueText.text = "+10%";
        m_cellsProfitAddedValueText.text = string.Format("+{0}", MathHelper.ConvertToEngineeringNotation(profitAddedValue, 3, 3));
      }
    }

    public void Upgrade()
    {
      // Guards against a button press arriving while no farm is bound, for example after Close.
      if (m_farm == null)
      {
        Debug.LogError("UpgradeFramePopup : Trying to upgrade a frame which has not been set to the current popup!");
        return;
      }
      m_farm.Upgrade();
      UpdateValues();

      // UpdateValues has already hidden the upgrade section at this point, so the popup is closed
      // as well.
      if (m_farm.level >= m_farm.levelMax)
        Close();
    }
  }
}
