/*
 * Declares UpgradeStateDelegate, a callback taking no arguments and returning nothing.
 */
namespace Game
{
  public delegate void UpgradeStateDelegate();
}
