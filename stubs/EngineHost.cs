// Stand-in for the engine's player loop: not part of the engine's API. It keeps the live objects,
// sends the life-cycle messages, plays frames of 1/30 s, taps objects and presses keys.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
  public static class EngineHost
  {
    /// <summary>
    /// Every frame lasts exactly 1/30 s here, and Time.deltaTime returns that value, while in Unity
    /// frame lengths vary.
    /// </summary>
    public const float frameTime = 1 / 30f;
    public static readonly List<GameObject> objects = new List<GameObject>();
    public static float time { get; private set; }
    internal static KeyCode keyDown;
    private static KeyCode s_pressed;
    private static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> s_routines = new List<(MonoBehaviour, IEnumerator, float)>();
    private static readonly List<(GameObject target, float time)> s_toDestroy = new List<(GameObject, float)>();
    private static readonly Dictionary<(System.Type, string), MethodInfo> s_methods = new Dictionary<(System.Type, string), MethodInfo>();

    /// <summary>Calls the method of that name, private too, declared on the class or a base.</summary>
    internal static void Send(object target, string message)
    {
      var key = (target.GetType(), message);
      if (!s_methods.TryGetValue(key, out var method))
      {
        for (var type = key.Item1; type != null && method == null; type = type.BaseType)
          method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        s_methods[key] = method;
      }
      method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    /// <summary>Awake once, OnEnable or OnDisable on each change, for the object and its children.</summary>
    internal static void Refresh(GameObject gameObject)
    {
      var active = gameObject.activeInHierarchy;
      foreach (var component in gameObject.components.ToList())
      {
        if (active && !component.awoken)
        {
          component.awoken = true;
          Send(component, "Awake");
        }
        if (component.enabledSent != active && component.awoken)
        {
          component.enabledSent = active;
          Send(component, active ? "OnEnable" : "OnDisable");
        }
      }
      foreach (var child in gameObject.children)
        Refresh(child);
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
      Step((owner, routine, 0));
    }

    private static void Step((MonoBehaviour owner, IEnumerator routine, float wake) entry)
    {
      // A yield other than WaitForSeconds, a nested IEnumerator included, only resumes the routine
      // next frame, while Unity runs a yielded IEnumerator as a nested coroutine and waits for it
      // to end.
      if (entry.routine.MoveNext())
        s_routines.Add((entry.owner, entry.routine, time + ((entry.routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    internal static void Destroy(GameObject target, float delay)
    {
      s_toDestroy.Add((target, time + delay));
    }

    private static void DestroyNow(GameObject target)
    {
      if (target.destroyed)
        return;
      foreach (var child in target.children)
        DestroyNow(child);
      target.activeSelf = false;
      Refresh(target);
      target.destroyed = true;
      foreach (var component in target.components.Where(c => c.awoken))
        Send(component, "OnDestroy");
      objects.Remove(target);
    }

    /// <summary>One frame: Start where due, Update, coroutines, then the destructions that are due.</summary>
    public static void Frame()
    {
      keyDown = s_pressed;
      s_pressed = KeyCode.None;
      var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
      foreach (var component in live.Where(c => !c.started && c.gameObject.activeInHierarchy))
      {
        component.started = true;
        Send(component, "Start");
      }
      // Update here, like OnEnable in Refresh, ignores the enabled field, while Unity calls
      // neither on a disabled behaviour.
      foreach (var component in live.Where(c => c.started && c.gameObject.activeInHierarchy))
        Send(component, "Update");
      time += frameTime;
      var routines = s_routines.ToList();
      s_routines.Clear();
      foreach (var entry in routines)
      {
        if (!entry.owner.gameObject.activeInHierarchy)
          continue;
        if (entry.wake <= time)
          Step(entry);
        else
          s_routines.Add(entry);
      }
      foreach (var entry in s_toDestroy.Where(e => e.time <= time).ToList())
      {
        s_toDestroy.Remove(entry);
        DestroyNow(entry.target);
      }
      keyDown = KeyCode.None;
    }

    public static void Run(float seconds)
    {
      for (var frames = (int)System.Math.Round(seconds / frameTime); frames > 0; frames--)
        Frame();
    }

    /// <summary>A tap: OnPointerDown, then OnPointerClick on its handlers, then one frame.</summary>
    public static bool Tap(string name)
    {
      var target = objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
      if (target == null)
        return false;
      foreach (var handler in target.components.OfType<IPointerDownHandler>().ToList())
        handler.OnPointerDown(new PointerEventData());
      foreach (var handler in target.components.OfType<IPointerClickHandler>().ToList())
        handler.OnPointerClick(new PointerEventData());
      Frame();
      return true;
    }

    /// <summary>The key is down during the next frame.</summary>
    public static void Press(KeyCode key)
    {
      s_pressed = key;
    }

    public static void DestroyAll()
    {
      foreach (var target in objects.Where(o => o.transform.parent == null).ToList())
        DestroyNow(target);
      s_routines.Clear();
      s_toDestroy.Clear();
    }
  }
}
