/*
 * Callback that supplies a Value for a numeric element identifier.
 */
namespace SELDATRO.RuntimeEngine
{
    public interface IRequestValue
    {
        Value RequestValueFor(ulong elementId);
    }
}
