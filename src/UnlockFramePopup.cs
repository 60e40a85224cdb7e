/*
 * Popup that offers to unlock a farm for its upgrade cost and then introduces the farm's worker.
 * Open binds the farm, registers the button with the farm's upgrade graph and sets the price, and
 * OnDisable unregisters the button. Unlock unlocks the farm, hides this popup and shows the
 * character popup with the farm's worker sprite and name.
 */
using Game.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
  public class UnlockFramePopup : MonoBehaviour
  {
    [SerializeField]
    private Text m_nameText = default;
    [SerializeField]
    private UI.UIUpgradePopupButton m_unlockButton = default;
    [SerializeField]
    private UnlockCharacterPopup m_unlockCharacterPopup = default;

    private ProductionFarm m_farm;

    private void Start()
    {
      m_unlockButton.onClick += Unlock;
    }

    private void OnDestroy()
    {
      m_unlockButton.onClick -= Unlock;
    }

    private void OnDisable()
    {
      // m_farm is kept after disabling, so removal runs only when a farm has been bound.
      if (m_farm != null)
        m_farm.upgradeGraph.RemoveListener(m_unlockButton);
    }

    public void Open(ProductionFarm farm)
    {
      m_farm = farm;
      m_farm.upgradeGraph.AddListener(m_unlockButton, true);
      UpdateValues();
      gameObject.SetActive(true);
    }

    private void OnEnable()
    {
      // Refreshes the price on each activation; before any Open, m_farm is null and nothing
      // changes.
      UpdateValues();
    }

    public void Unlock()
    {
      m_farm.Unlock();
      UpdateValues();
      gameObject.SetActive(false);
      m_unlockCharacterPopup.gameObject.SetActive(true);
      // Worker data is fetched after the unlock and passed to the character popup as its idle
      // sprite and name.
      var workerData = ApplicationManager.assets.GetProductionWorkerData(m_farm);
      m_unlockCharacterPopup.ShowWorkerSprite(workerData.idle, workerData.name);
    }

    private void UpdateValues()
    {
      if (m_farm != null)
      {
        m_unlockButton.text = "$" + MathHelper.ConvertToEngineeringNotation(m_farm.upgradeCost, 6, 3);
      }
    }
  }
}
