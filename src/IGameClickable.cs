using UnityEngine.EventSystems;

namespace Game
{
  /// <summary>
  /// An object of the game that the player taps.
  /// </summary>
  public interface IGameClickable : IPointerClickHandler
  {
  }
}
