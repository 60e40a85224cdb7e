using UnityEngine;

namespace Game
{
  /// <summary>
  /// A worker's look: its name and its idle and produce sprites.
  /// </summary>
  public class Character
  {
    public string name;
    public Sprite idle;
    public Sprite produce;
  }
}
