using NUnit.Framework;
using Sydefen.DataPackets.Animator;
using Sydefen.Utils.Animator;

namespace Utils.Tests
{
    /// <summary>
    /// The animator's mapping of a value to a speed around the middle of its range, and of the speed
    /// to a timer interval.
    /// </summary>
    [TestFixture]
    public class AnimatorHelperTests
    {
        [Test]
        public void TheMiddleOfAPositiveRangeStandsStill()
        {
            AnimatorHelper helper = new AnimatorHelper(100, 10, -10, 5, 15);

            Assert.That(helper.CalculateSpeed(10), Is.EqualTo(0));
            Assert.That(helper.CalculateSpeed(15), Is.EqualTo(10));
            Assert.That(helper.CalculateSpeed(5), Is.EqualTo(-10));
            Assert.That(helper.Direction, Is.EqualTo(AnimationDirection.Backward));
        }
    }
}
