/*
 * Callbacks for an upgrade being hidden or shown again.
 */
namespace Game
{
  public interface IUpgradeHiddenState
  {
    void UpgradeHidden();
    void UpgradeVisible();
  }
}
