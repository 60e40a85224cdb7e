using UnityEngine;
using UnityEngine.UI;

namespace Game
{
  /// <summary>
  /// Shows the worker that an unlocked farm brings.
  /// </summary>
  public class UnlockCharacterPopup : MonoBehaviour
  {
    [SerializeField]
    private Image m_workerImage = default;
    [SerializeField]
    private Text m_workerNameText = default;

    public void ShowWorkerSprite(Sprite sprite, string workerName)
    {
      m_workerImage.sprite = sprite;
      m_workerNameText.text = workerName;
    }
  }
}
