/*
 * Declares one query: whether the element with a given ulong id was deleted.
 */
namespace GarroNixInternalInterfaces
{
    public interface IWhatHaveIDone {
        bool HasDeletedThisElement(ulong idOfElement);
    }
}
