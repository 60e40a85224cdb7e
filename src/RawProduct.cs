/*
 * Moves a pooled product sprite up its parent rect and hands it back to the pool at the top.
 * OnAdmit places it at a random horizontal anchor with a random tilt and sets an alpha from its
 * index in the batch. Update then raises its anchored y by speed times the global speed
 * multiplier. When y reaches 0, Update raises AskToDismiss instead of moving, and OnDismiss hides
 * it.
 */
using Game.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
  public class RawProduct : MonoBehaviour, IPooledObject
  {
    public float speed = 10;

    [SerializeField]
    private Image m_sprite = default;
    private RectTransform m_rectTransform;
    private ObjectPool m_pool;

    public event PoolEvent AskToDismiss;
    public RectTransform rectTransform
    {
      get
      {
        if (m_rectTransform == null)
          m_rectTransform = GetComponent<RectTransform>();

        return m_rectTransform;
      }
    }

    public void OnAdmit(float objectIndex, float objectsCount)
    {
      Vector3 eulers = Vector2.zero;
      var anchorMin = rectTransform.anchorMin;
      var anchoredPosition = rectTransform.anchoredPosition;
      var color = m_sprite.color;
      // Random horizontal anchor between 0 and 1 of the parent width.
      var x = Random.Range(0, 1.0f);
      var alpha = objectIndex / objectsCount;
      eulers.z = Random.Range(0, 180);
      anchorMin.x = x;
      anchoredPosition.x = 0;
      // For example, index 3 of 6 gives 0.5 and alpha 0.85; indexes from 0 to the count map to
      // alphas from 0.7 to 1.0.
      color.a = 0.7f + 0.3f * alpha;

      // Equal min and max anchors keep the rect unstretched, and an x offset of 0 puts it exactly
      // at the chosen fraction of the width.
      rectTransform.anchorMax = rectTransform.anchorMin = anchorMin;
      rectTransform.anchoredPosition = anchoredPosition;
      transform.eulerAngles = eulers;
      transform.localScale = Vector2.one;
      m_sprite.color = color;
      gameObject.SetActive(true);
    }

    public void OnDismiss()
    {
      gameObject.SetActive(false);
    }

    private void Update()
    {
      var pos = rectTransform.anchoredPosition;
      pos.y += speed * ApplicationManager.datas.speedMultiplier * Time.deltaTime;

      // Reaching y 0 raises the dismiss event and leaves the position unchanged for that frame.
      if (pos.y >= 0)
        AskToDismiss(this);
      else
        rectTransform.anchoredPosition = pos;
    }

    GameObject IPooledObject.gameObject => this.gameObject;
  }
}
