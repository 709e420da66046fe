/*
 * Tests shapes for overlap, each placed by adding its own position to its owner's position, or to
 * the origin when it has no owner. IsHit is the entry point. It skips null or disabled shapes and
 * sends each pair to the circle–circle, rectangle–rectangle or circle–segment test by runtime
 * type, in either order for the segment case. Any other pairing counts as no hit. It then follows
 * the next links of both shapes, so two chains of shapes collide when any reachable pair does.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace GameHelper.Collisions
{
    public class CollisionHelper
    {
        public static bool IsHit(Collision a, Collision b)
        {
            bool result = false;

            if (a == null || b == null)
            {
                return false;
            }
            if (!a.IsToCheck || !b.IsToCheck)
            {
                return false;
            }

            // Only these type pairs are tested; a rectangle paired with a circle or segment, or
            // two segments, leaves result false.
            if (a is CollisionCircle && b is CollisionCircle)
            {
                result = IsHitCircles((CollisionCircle)a, (CollisionCircle)b);
            }
            else if (a is CollisionRect && b is CollisionRect)
            {
                result = IsHitRect((CollisionRect)a, (CollisionRect)b);
            }
            else if (a is CollisionCircle && b is CollisionSegment)
            {
                result = IsHitSegmentCircle(a as CollisionCircle, b as CollisionSegment);
            }
            else if (b is CollisionCircle && a is CollisionSegment)
            {
                result = IsHitSegmentCircle(b as CollisionCircle, a as CollisionSegment);

            }
            // The walk goes down b's chain first and then a's, stopping as soon as a hit is found.
            // A linked shape whose IsToCheck is false returns before its own next checks, so links
            // beyond it on that branch are not reached.
            if (b.next != null && result == false)
            {
                result = IsHit(a, b.next);
            }
            if (result == false && a.next != null)
            {
                result = IsHit(a.next, b);
            }
            return result;
        }

        public static bool IsHitCircles(CollisionCircle a, CollisionCircle b)
        {
            Point ap = new Point(0, 0);
            Point bp = new Point(0, 0);

            if (a.Owner != null)
            {
                ap = a.Owner.position;
            }
            if (b.Owner != null)
            {
                bp = b.Owner.position;
            }
            // Squared distances are compared so no square root is needed. For example, radii 10
            // with offsets 6 and 8 gives 36 + 64 = 100 <= 100, which is a hit, so touching circles
            // count.
            double radii = a.radius + b.radius;

            double distanceX = (a.position.X + ap.X) - (b.position.X + bp.X);
            double distanceY = (a.position.Y + ap.Y) - (b.position.Y + bp.Y);

            // This shortcut only rejects large positive offsets; large negative ones fall through
            // to the squared test, which gives the same answer.
            if (distanceX > radii || distanceY > radii)
            {
                return false;
            }
            if (distanceX * distanceX + distanceY * distanceY <= radii * radii)
            {
                return true;
            }

            return false;
        }

        public static bool IsHitRect(CollisionRect a, CollisionRect b)
        {
            Point ap = new Point(0, 0);
            Point bp = new Point(0, 0);
            if (a.Owner != null)
            {
                ap = a.Owner.position;
            }
            if (b.Owner != null)
            {
                bp = b.Owner.position;
            }


            double aBaseX = ap.X + a.position.X;
            double bBaseX = bp.X + b.position.X;
            double aBaseY = ap.Y + a.position.Y;
            double bBaseY = bp.Y + b.position.Y;
            // indexX and indexY shift the box away from its position, and width and height extend
            // it right and down from there.
            double aX1 = aBaseX + a.indexX;
            double aX2 = aBaseX + a.indexX + a.width;
            double bX1 = bBaseX + b.indexX;
            double bX2 = bBaseX + b.indexX + b.width;
            double aY1 = aBaseY + a.indexY;
            double aY2 = aBaseY + a.indexY + a.height;
            double bY1 = bBaseY + b.indexY;
            double bY2 = bBaseY + b.indexY + b.height;

            // The comparisons are strict, so boxes that only share an edge do not hit. Box a
            // spanning 0–10 and box b spanning 10–20 on X give aX2 > bX1 as 10 > 10, which is
            // false.
            if (aX1 < bX2 && aX2 > bX1 && aY1 < bY2 && aY2 > bY1)
            {
                return true;
            }
            return false;
        }

        public static bool IsHitSegmentCircle(CollisionCircle cir, CollisionSegment seg)
        {
            Point basePoint = new Point(0, 0);
            if (cir.Owner != null)
            {
                basePoint = cir.Owner.position;
            }
            double boX = basePoint.X + cir.position.X;
            double boY = basePoint.Y + cir.position.Y;

            double distance;
            Point po1, po2;
            // GetEdgePoints already adds the segment owner's position, so only the circle needs
            // basePoint.
            seg.GetEdgePoints(out po1, out po2);
            double dx1 = po2.X - po1.X;
            double dy1 = po2.Y - po1.Y;
            double dx2 = po1.X - boX;
            double dy2 = po1.Y - boY;
            double lengthSquared = dx1 * dx1 + dy1 * dy1;
            // A zero-length segment is a single point, and the distance is then just the distance
            // from the circle centre to po1.
            if (lengthSquared == 0)
            {
                distance = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            }
            else
            {
                double dot = dx1 * dx2 + dy1 * dy2;
                // t is the projection of the circle centre onto the segment, as a fraction from
                // po1 to po2, clamped to the segment. For a segment (0,0)–(10,0) and a centre at
                // (5,3): dot = 10·(−5) = −50, t = 0.5, the nearest point is (5,0) and the distance
                // is 3.
                double t = -(dot / lengthSquared);
                if (t < 0) { t = 0; }
                if (t > 1) { t = 1; }
                double nearestX = t * dx1 + po1.X;
                double nearestY = t * dy1 + po1.Y;

                distance = Math.Sqrt((nearestX - boX) * (nearestX - boX) + (nearestY - boY) * (nearestY - boY));
            }
            // The segment's width is added to the radius as extra reach around the line.
            if (distance <= cir.radius + seg.width)
            {
                return true;
            }
            return false;
        }
    }
}
