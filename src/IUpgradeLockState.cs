/*
 * Callbacks for an upgrade turning locked or unlocked.
 */
namespace Game
{
  public interface IUpgradeLockState
  {
    void UpgradeLocked();
    void UpgradeUnlocked();
  }
}
