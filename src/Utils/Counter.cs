namespace Game.Utils
{
  /// <summary>
  /// Counts a time down. Adding time keeps the overshoot: ending at -0.5 then adding 3 leaves 2.5.
  /// </summary>
  public class Counter
  {
    private float m_time;

    public Counter(float time)
    {
      m_time = time;
    }

    public bool isEnd => m_time <= 0;

    public void Tick(float deltaTime)
    {
      m_time -= deltaTime;
    }

    public static Counter operator +(Counter counter, float time)
    {
      return new Counter(counter.m_time + time);
    }
  }
}
