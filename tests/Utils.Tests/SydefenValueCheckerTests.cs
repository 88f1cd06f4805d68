using System.Numerics;
using NUnit.Framework;
using Sydefen.Utils.Conversion;

namespace Utils.Tests
{
    /// <summary>
    /// The numeric comparison of two values of any number type.
    /// </summary>
    [TestFixture]
    public class SydefenValueCheckerTests
    {
        [Test]
        public void ABigIntegerIsComparedWithADouble()
        {
            Assert.That(SydefenValueChecker.Compare(new BigInteger(5), 2.5), Is.EqualTo(SydefenValueChecker.NumericRelationship.GreaterThan));
        }
    }
}
