using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
  /// <summary>
  /// Floating text. Its parts are read from its own object, so a clone needs nothing re-pointed.
  /// </summary>
  public class UITextMesh : MonoBehaviour
  {
    public CanvasGroup group => GetComponent<CanvasGroup>();
    public RectTransform rect => GetComponent<RectTransform>();

    public string text
    {
      get { return GetComponent<Text>().text; }
      set { GetComponent<Text>().text = value; }
    }
  }
}
