/*
 * Signature of a pooled object's request to be dismissed by its pool.
 */
namespace Game.Helpers
{
  public delegate void PoolEvent(IPooledObject pooledObject);
}
