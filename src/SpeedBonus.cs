/*
 * Clickable speed-bonus graphic that reports through static events: a press raises onClick and
 * hides it, while Deactivate hides it and raises onDestroyed.
 */
using DG.Tweening;
using Game.Helpers;
using System.Numerics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
  public class SpeedBonus : Graphic, IPointerDownHandler
  {
    public static System.Action onClick;
    public static System.Action onDestroyed;

    public void Deactivate()
    {
      gameObject.SetActive(false);
      onDestroyed?.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      onClick?.Invoke();
      gameObject.SetActive(false);
    }
  }
}
