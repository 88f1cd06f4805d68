namespace Sydefen.Definitions.Interfaces
{
    /// <summary>
    /// Compares what of an object is saved, to tell whether it has changes to save.
    /// </summary>
    public interface IPersistenceEquality<T>
    {
        bool AreSerializedFieldsEqual(T param);
    }
}
