using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
  /// <summary>
  /// The static events are shared by every instance. A tap raises onClick, and the end of its life
  /// time raises onDestroy. Both destroy the object.
  /// </summary>
  public class FlyingBonus : Graphic, IPointerDownHandler
  {
    public static System.Action onClick;
    public static System.Action onDestroy;

    [SerializeField]
    private float m_lifeTime = 10;

    private void Start()
    {
      StartCoroutine(LifeCoroutine());
    }

    private IEnumerator LifeCoroutine()
    {
      yield return new WaitForSeconds(m_lifeTime);
      onDestroy?.Invoke();
      Destroy(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      onClick?.Invoke();
      Destroy(gameObject);
    }
  }
}
