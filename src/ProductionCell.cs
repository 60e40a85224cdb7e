using Game.Helpers;
using UnityEngine;

namespace Game
{
  /// <summary>
  /// A farm's cell: its worker, and the products that rise from below its anchor.
  /// </summary>
  public class ProductionCell : MonoBehaviour
  {
    [SerializeField]
    private ProductionWorker m_worker = default;
    [SerializeField]
    private RawProduct m_productPrefab = default;
    [SerializeField]
    private int m_productsCount = 5;
    [SerializeField]
    private float m_productStartDepth = -100;

    private ObjectPool m_pool;

    public ProductionWorker worker => m_worker;

    private void Awake()
    {
      m_pool = new ObjectPool(m_productPrefab, m_productsCount, transform);
    }

    public void DisplayProduct()
    {
      var product = (RawProduct)m_pool.Admit();
      if (product == null)
        return;

      // OnAdmit keeps the anchored y, so the start depth is set here.
      var position = product.rectTransform.anchoredPosition;
      position.y = m_productStartDepth;
      product.rectTransform.anchoredPosition = position;
    }
  }
}
