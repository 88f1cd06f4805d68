/*
 * Names which value of a variable is meant: actual, target, minimum or maximum.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Attribute
    {
        Actual,
        Target,
        MinSet,
        MaxSet
    }
}
