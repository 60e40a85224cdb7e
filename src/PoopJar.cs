/*
 * Moves one load across the screen and hands it over when the load leaves.
 */
using System.Numerics;
using UnityEngine;

namespace Game
{
  /// <summary>
  /// Carries a load to the right from x = 0. Past the screen width it goes idle (inactive) and
  /// raises onLeaveScreen with its load.
  /// </summary>
  public class PoopJar : MonoBehaviour
  {
    public static System.Action<BigInteger> onLeaveScreen;

    [SerializeField]
    private float m_speed = 100;
    [SerializeField]
    private float m_screenWidth = 1080;

    private BigInteger m_load;
    private float m_lineSpeed;

    public bool isIdle => !gameObject.activeSelf;

    public void Send(BigInteger load, float lineSpeed)
    {
      m_load = load;
      m_lineSpeed = lineSpeed;
      var rectTransform = GetComponent<RectTransform>();
      var position = rectTransform.anchoredPosition;
      // Each trip starts again from the left edge and keeps whatever y the jar had.
      position.x = 0;
      rectTransform.anchoredPosition = position;
      gameObject.SetActive(true);
    }

    private void Update()
    {
      var rectTransform = GetComponent<RectTransform>();
      var position = rectTransform.anchoredPosition;
      // The jar moves m_speed × line speed × speed multiplier pixels a second. At 540 × 1 × 1 it
      // passes the default width of 1080 after about 2 s, and with a speed multiplier of 2 after
      // about 1 s.
      position.x += m_speed * m_lineSpeed * ApplicationManager.datas.speedMultiplier * Time.deltaTime;
      rectTransform.anchoredPosition = position;

      if (position.x > m_screenWidth)
      {
        // Deactivating before the event lets any listener already see the jar as idle.
        gameObject.SetActive(false);
        onLeaveScreen?.Invoke(m_load);
      }
    }
  }
}
