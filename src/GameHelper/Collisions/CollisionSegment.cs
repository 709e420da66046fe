/*
 * Describes a line segment centred on its owner's position, or on the origin without an owner, and
 * turned by Radian. GetEdgePoints returns the two ends, half of length away on either side. For
 * example, length 10, Radian 0 and an owner at (100,50) give (105,50) and (95,50).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public class CollisionSegment : Collision
    {
        public double length;
        public double width;
        public double Radian;

        public CollisionSegment(GameHelper.Model.Object owner) : base(owner) { }

        public void GetEdgePoints(out Point p1, out Point p2)
        {
            Point op = new Point(0, 0);
            if (Owner != null)
            {
                op = Owner.position;
            }
            p1 = new Point();
            p2 = new Point();
            double cosr = Math.Cos(Radian);
            double sinr = Math.Sin(Radian);
            double len = length / 2;
            p1.X = op.X + cosr * len;
            p1.Y = op.Y + sinr * len;
            p2.X = op.X - cosr * len;
            p2.Y = op.Y - sinr * len;
        }
    }
}
