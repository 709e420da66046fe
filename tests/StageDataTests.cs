/*
 * Checks that StageData.Stagedatas holds exactly one stage with two aa targets at fixed positions,
 * and that repeated reads return the same list instance, so loading happens once.
 */
using MoriyaNoGolf.Def;
using Xunit;

namespace MoriyaNoGolf.Tests
{
    public class StageDataTests
    {
        [Fact]
        public void ShippedStagesAreLoadedOnce()
        {
            var stages = StageData.Stagedatas;
            var targets = Assert.Single(stages).data;
            Assert.Equal(2, targets.Count);
            Assert.Equal((YukkuriType.aa, -100.0, 0.0), (targets[0].type, targets[0].x, targets[0].y));
            Assert.Equal((YukkuriType.aa, 100.0, 50.0), (targets[1].type, targets[1].x, targets[1].y));
            Assert.Same(stages, StageData.Stagedatas);
        }
    }
}
