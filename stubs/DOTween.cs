// Stand-in for the DOTween plug-in (DG.Tweening): it only feeds the renderer, which is not
// rebuilt, so a tween sets its end value at once. DORestart puts back the values that its target
// had before its tweens; DOKill forgets them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
  public enum Ease { InExpo, OutQuart }

  public enum LoopType { Yoyo }

  public class Tweener
  {
    public Tweener SetEase(Ease ease) => this;
    public Tweener SetLoops(int loops, LoopType loopType) => this;
  }

  public static class ShortcutExtensions
  {
    private static readonly Dictionary<Component, System.Action> s_restore = new Dictionary<Component, System.Action>();

    private static Tweener To(Component target, System.Action restore)
    {
      s_restore[target] = s_restore.TryGetValue(target, out var earlier) ? restore + earlier : restore;
      return new Tweener();
    }

    public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
    {
      var alpha = target.alpha;
      target.alpha = endValue;
      return To(target, () => target.alpha = alpha);
    }

    public static Tweener DOFade(this Graphic target, float endValue, float duration)
    {
      var color = target.color;
      target.color = new Color(color.r, color.g, color.b, endValue);
      return To(target, () => target.color = color);
    }

    public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
    {
      var position = target.anchoredPosition;
      target.anchoredPosition = new Vector2(position.x, endValue);
      return To(target, () => target.anchoredPosition = position);
    }

    public static void DORestart(this Component target)
    {
      if (s_restore.TryGetValue(target, out var restore))
        restore();
    }

    public static void DOKill(this Component target, bool complete = false)
    {
      s_restore.Remove(target);
    }
  }
}
