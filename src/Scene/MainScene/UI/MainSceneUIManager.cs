/*
 * Routes a farm tap to the unlock or upgrade popup, and shuts popups.
 */
using UnityEngine;

namespace Game.Scene.MainScene.UI
{
  /// <summary>
  /// Opens the farm popups and closes whichever popup is open.
  /// </summary>
  public class MainSceneUIManager : MonoBehaviour
  {
    [SerializeField]
    private MainSceneManager m_sceneManager = default;
    [SerializeField]
    private UpgradeFramePopup m_upgradeFramePopup = default;
    [SerializeField]
    private UnlockFramePopup m_unlockFramePopup = default;
    [SerializeField]
    private GameObject[] m_popups = default;

    public MainSceneManager sceneManager => m_sceneManager;

    public void OpenFramePopup(ProductionFarm farm)
    {
      // A level-0 farm is locked, so it gets the unlock popup.
      if (farm.level == 0)
        m_unlockFramePopup.Open(farm);
      else
        m_upgradeFramePopup.Open(farm);
    }

    public void CloseActivePopup()
    {
      // Every listed popup is deactivated, open or not, so none stays open after the call.
      foreach (var popup in m_popups)
        popup.SetActive(false);
    }
  }
}
