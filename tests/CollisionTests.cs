/*
 * Checks CollisionHelper.IsHit on circles, rectangles and segments placed relative to an owner
 * object, where touching does and does not count as a hit, and on shapes chained through next. The
 * helpers build each shape from a few numbers, so each assertion can be traced by hand.
 */
using System.Windows;
using GameHelper.Collisions;
using Xunit;
using static GameHelper.Collisions.CollisionHelper;
using Owner = GameHelper.Model.Object;

namespace MoriyaNoGolf.Tests
{
    public class CollisionTests
    {
        private static Owner At(double x, double y) { return new Owner { position = new Point(x, y) }; }

        private static CollisionCircle Circle(Owner owner, double x, double y, double radius)
        {
            return new CollisionCircle(owner) { position = new Point(x, y), radius = radius };
        }

        private static CollisionRect Rect(Owner owner, double x, double width)
        {
            return new CollisionRect(owner) { position = new Point(x, 0), indexX = 1, indexY = 1, width = width, height = 10 };
        }

        private static CollisionSegment Segment(double length, double width)
        {
            return new CollisionSegment(At(0, 0)) { length = length, width = width, Radian = 0 };
        }

        [Fact]
        public void CirclesHitWithinTheirRadiiOffsetByTheirOwners()
        {
            // The centres at 100 + 10 = 110 and at 0 lie exactly 50 + 60 apart, so touching hits
            // and one less misses; a null owner counts as the origin, since (30, 40) is 50 from
            // (0, 0), which equals 1 + 49.
            Assert.True(IsHit(Circle(At(100, 0), 10, 0, 50), Circle(At(0, 0), 0, 0, 60)));
            Assert.False(IsHit(Circle(At(100, 0), 10, 0, 50), Circle(At(0, 0), 0, 0, 59)));
            Assert.True(IsHit(Circle(null, 0, 0, 1), Circle(At(20, 30), 10, 10, 49)));
            Assert.False(IsHit(Circle(null, 0, 0, 1), Circle(At(20, 30), 10, 10, 48)));
        }

        [Fact]
        public void RectanglesHitWhenTheyOverlapButNotWhenTheyShareAnEdge()
        {
            Assert.True(IsHit(Rect(At(0, 0), 0, 10), Rect(At(5, 5), 4, 10)));
            // Owner 5 plus offset 5 starts this rectangle at 10, where the first one's width from
            // 0 ends, and this shared edge must miss.
            Assert.False(IsHit(Rect(At(0, 0), 0, 10), Rect(At(5, 0), 5, 10)));
        }

        [Fact]
        public void SegmentIsACapsuleOfItsWidthAndAPointWhenItHasNoLength()
        {
            // The numbers place a length of 100 at angle 0 from x = -50 to 50, with width 5 as the
            // radius around it: 14 ≤ 5 + 10 hits, and 60 − 50 = 10 = 5 + 5 hits.
            Assert.True(IsHit(Segment(100, 5), Circle(null, 0, 14, 10)));
            Assert.False(IsHit(Circle(null, 0, 16, 10), Segment(100, 5)));
            Assert.True(IsHit(Circle(null, 60, 0, 5), Segment(100, 5)));
            Assert.False(IsHit(Circle(null, 61, 0, 5), Segment(100, 5)));
            Assert.True(IsHit(Circle(null, 3, 4, 0), Segment(0, 5)));
            Assert.False(IsHit(Circle(null, 3, 4.1, 0), Segment(0, 5)));
        }

        [Fact]
        public void ChainsAreFollowedOnEitherSideAndUncheckedOrUnmatchedPairsMiss()
        {
            var circle = Circle(null, 0, 0, 5);
            var far = Rect(null, 100, 10);
            Assert.False(IsHit(circle, far));
            far.next = Circle(null, 3, 0, 1);
            Assert.True(IsHit(circle, far));
            Assert.True(IsHit(far, circle));

            // A circle and a rectangle in the same place still miss, so the hit above came through
            // the circle in next.
            Assert.False(IsHit(circle, Rect(null, 0, 10)));
            var notChecked = Circle(null, 0, 0, 5);
            notChecked.IsToCheck = false;
            Assert.False(IsHit(circle, notChecked));
        }
    }
}
