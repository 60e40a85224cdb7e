// Stand-in for the Unity engine (UnityEngine): only the members that the game calls. Nothing is
// drawn; EngineHost plays the frames and runs the life cycle as the engine does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  /// <summary>
  /// Nothing overloads == here, so a destroyed object stays non-null, while in Unity a destroyed
  /// object compares equal to null.
  /// </summary>
  public class Object
  {
    public string name;

    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
      var component = original as Component;
      var source = component == null ? (GameObject)(Object)original : component.gameObject;
      var clone = Clone(source, parent);
      clone.name = source.name + "(Clone)";
      EngineHost.Refresh(clone);
      return component == null ? (T)(Object)clone : (T)(Object)clone.components[source.components.IndexOf(component)];
    }

    private static GameObject Clone(GameObject source, Transform parent)
    {
      var clone = new GameObject(source.name) { activeSelf = source.activeSelf };
      clone.components.Clear();
      foreach (var component in source.components)
      {
        // MemberwiseClone is shallow, so fields that point into the copied hierarchy still point
        // at the originals, while Unity remaps such references to the copies.
        var copy = (Component)component.MemberwiseClone();
        copy.gameObject = clone;
        copy.awoken = copy.started = copy.enabledSent = false;
        clone.components.Add(copy);
      }
      clone.transform.parent = parent;
      foreach (var child in source.children)
        Clone(child, clone.transform);
      return clone;
    }

    public static void Destroy(Object obj, float t = 0)
    {
      // A Component argument throws InvalidCastException here, while Unity destroys just that
      // component.
      EngineHost.Destroy((GameObject)obj, t);
    }
  }

  public class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal bool destroyed;
    public bool activeSelf { get; internal set; } = true;

    public GameObject(string name)
    {
      this.name = name;
      // Every object gets a RectTransform here, where Unity gives a plain Transform.
      components.Add(new RectTransform { gameObject = this });
      EngineHost.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    internal IEnumerable<GameObject> children => EngineHost.objects.Where(o => o.transform.parent == transform).ToList();

    public T AddComponent<T>() where T : Component, new()
    {
      var component = new T { gameObject = this };
      components.Add(component);
      EngineHost.Refresh(this);
      return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
      activeSelf = value;
      EngineHost.Refresh(this);
    }

    /// <summary>
    /// A name that no component defines is skipped silently here, while Unity's SendMessage logs an
    /// error by default.
    /// </summary>
    public void SendMessage(string methodName)
    {
      foreach (var component in components.ToList())
        EngineHost.Send(component, methodName);
    }
  }

  public class Component : Object
  {
    internal bool awoken, started, enabledSent;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>()
    {
      for (var parent = transform; parent != null; parent = parent.parent)
      {
        var found = parent.GetComponent<T>();
        if (found != null)
          return found;
      }
      return default;
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    public void StartCoroutine(IEnumerator routine)
    {
      EngineHost.StartCoroutine(this, routine);
    }
  }

  public class Transform : Component
  {
    public Transform parent;
    public Vector3 eulerAngles;
    /// <summary>
    /// z starts at 0 here, while Unity's default scale is (1, 1, 1).
    /// </summary>
    public Vector3 localScale = Vector2.one;
  }

  public class RectTransform : Transform
  {
    public Vector2 anchorMin, anchorMax, anchoredPosition;
  }

  public struct Vector2
  {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 one => new Vector2(1, 1);
  }

  public struct Vector3
  {
    public float x, y, z;
    public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
  }

  public struct Color
  {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
  }

  public static class Random
  {
    private static readonly System.Random s_random = new System.Random();
    public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
    public static int Range(int min, int max) => s_random.Next(min, max);
  }

  public static class Time
  {
    public static float deltaTime => EngineHost.frameTime;
  }

  public enum KeyCode { None, I }

  public static class Input
  {
    public static bool GetKeyDown(KeyCode key) => key == EngineHost.keyDown;
  }

  public static class Debug
  {
    public static void Log(object message) => System.Console.WriteLine(message);
    public static void LogError(object message) => System.Console.Error.WriteLine(message);
  }

  public static class Mathf
  {
    public static int CeilToInt(float f) => (int)System.Math.Ceiling(f);
  }

  public class WaitForSeconds
  {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class SerializeField : System.Attribute { }

  /// <summary>Blank placeholder: a name only.</summary>
  public class Sprite : Object { }

  public class CanvasGroup : Behaviour
  {
    public float alpha = 1;
  }

  public struct AnimatorStateInfo
  {
    public int fullPathHash;
  }

  /// <summary>
  /// Plays no clip. Its clips' animation events are given as a map from a trigger to the methods
  /// that they call, and SetTrigger sends those messages at once.
  /// </summary>
  public class Animator : Behaviour
  {
    public Dictionary<string, string[]> events = new Dictionary<string, string[]>();

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
    public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { }
    public void SetFloat(string name, float value) { }

    public void SetTrigger(string name)
    {
      if (events.TryGetValue(name, out var methods))
        foreach (var method in methods)
          gameObject.SendMessage(method);
    }
  }
}
