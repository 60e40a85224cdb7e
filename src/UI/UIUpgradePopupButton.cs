namespace Game.UI
{
  /// <summary>
  /// Button that is interactable while its upgrade is available.
  /// </summary>
  public class UIUpgradePopupButton : PushButton, IUpgradeAvailableState
  {
    public void UpgradeAvailable()
    {
      isInteractable = true;
    }

    public void UpgradeUnavailable()
    {
      isInteractable = false;
    }
  }
}
