/*
 * ClassOne and ClassTwo are aliases for values 1 and 2, so the value 0 names no member.
 */
namespace Sydefen.ComponentUtils.PJLink
{
    public enum CommandClass
    {
        Class1 = 1,
        Class2 = 2,
        ClassOne = Class1,
        ClassTwo = Class2
    }
}
