// Stand-in for the engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): only the members that the game calls. Nothing is drawn; EngineHost.Tap
// delivers the pointer events.
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
  public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
  public class UIBehaviour : MonoBehaviour
  {
    protected virtual void Awake() { }
  }

  public class PointerEventData { }

  public interface IPointerClickHandler
  {
    void OnPointerClick(PointerEventData eventData);
  }

  public interface IPointerDownHandler
  {
    void OnPointerDown(PointerEventData eventData);
  }
}

namespace UnityEngine.UI
{
  public class Graphic : UIBehaviour
  {
    public Color color = new Color(1, 1, 1, 1);
    public bool raycastTarget;
  }

  public class Image : Graphic
  {
    public Sprite sprite;
    public float fillAmount = 1;
  }

  public class Text : Graphic
  {
    public string text;
  }

  public class Mask : UIBehaviour { }
}
