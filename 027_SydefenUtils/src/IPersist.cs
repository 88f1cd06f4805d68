/*
 * Contract for saving an object's state and loading it back.
 */
namespace Sydefen.Utils
{
  public interface IPersist
  {
    void Persist();

    void LoadFromPersistence();
  }
}
