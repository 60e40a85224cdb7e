/*
 * Callbacks for an upgrade turning available or unavailable.
 */
namespace Game
{
  public interface IUpgradeAvailableState
  {
    void UpgradeAvailable();
    void UpgradeUnavailable();
  }
}
