/*
 * Rectangle-shaped collision region for an owner object, holding a position plus a width and
 * height.
 */
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public class CollisionRect : Collision
    {
        // 図形が矩形
        //---------

        public double indexX;
        public double indexY;
        public double width;
        public double height;

        public CollisionRect(Object owner) : base(owner) 
        {

        }
    }
}
