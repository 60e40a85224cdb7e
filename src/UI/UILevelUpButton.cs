namespace Game.UI
{
  /// <summary>
  /// Button that is interactable while the player can level up.
  /// </summary>
  public class UILevelUpButton : UIUpgradePopupButton
  {
  }
}
