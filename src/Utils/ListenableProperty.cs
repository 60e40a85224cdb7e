using System.Collections.Generic;

namespace Game.Utils
{
  /// <summary>
  /// A value that calls its listener when it changes, not when it is set to the same value.
  /// </summary>
  public class ListenableProperty<T>
  {
    private T m_value;
    private readonly System.Action<T> m_onChange;

    public ListenableProperty(T value, System.Action<T> onChange)
    {
      m_value = value;
      m_onChange = onChange;
    }

    public T value
    {
      get { return m_value; }
      set
      {
        if (EqualityComparer<T>.Default.Equals(m_value, value))
          return;
        m_value = value;
        m_onChange(value);
      }
    }

    public static implicit operator T(ListenableProperty<T> property)
    {
      return property.value;
    }
  }
}
