using System.Collections.Generic;
using UnityEngine;

namespace Game.Helpers
{
  /// <summary>
  /// Makes its objects once, inactive. An inactive object is free to be admitted.
  /// </summary>
  public class ObjectPool
  {
    private readonly List<IPooledObject> m_objects = new List<IPooledObject>();

    public ObjectPool(MonoBehaviour prefab, int count, Transform parent)
    {
      for (var i = 0; i < count; i++)
      {
        var pooledObject = (IPooledObject)Object.Instantiate(prefab, parent);
        pooledObject.gameObject.SetActive(false);
        pooledObject.AskToDismiss += Dismiss;
        m_objects.Add(pooledObject);
      }
    }

    /// <summary>
    /// Returns null when every object is in use.
    /// </summary>
    public IPooledObject Admit()
    {
      var index = m_objects.FindIndex(pooledObject => !pooledObject.gameObject.activeSelf);
      if (index < 0)
        return null;

      m_objects[index].OnAdmit(index, m_objects.Count);
      return m_objects[index];
    }

    private void Dismiss(IPooledObject pooledObject)
    {
      pooledObject.OnDismiss();
    }
  }
}
