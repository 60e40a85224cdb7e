using UnityEngine;

namespace Game.Helpers
{
  /// <summary>
  /// An object that an ObjectPool admits and dismisses.
  /// </summary>
  public interface IPooledObject
  {
    event PoolEvent AskToDismiss;
    void OnAdmit(float objectIndex, float objectsCount);
    void OnDismiss();
    GameObject gameObject { get; }
  }
}
