/*
 * A tappable button with a text label and a gate on its click event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI
{
  /// <summary>
  /// A tap raises onClick while the button is interactable.
  /// </summary>
  public class PushButton : MonoBehaviour, IPointerClickHandler
  {
    [SerializeField]
    private Text m_text = default;

    public event UnityAction onClick;
    public bool isInteractable = true;

    public string text
    {
      get { return m_text.text; }
      set { m_text.text = value; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      // Taps made while the button is not interactable are dropped without any signal.
      if (isInteractable)
        onClick?.Invoke();
    }
  }
}
