/*
 * Base for collision shapes attached to an owning game object; each shape can link to another
 * through next, which the constructor sets to null, with IsToCheck starting true.
 */
using System;
using System.Windows;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public abstract class Collision
    {
        //位置補正用
        public bool IsToCheck;
        public Point position;
        public Collision next;
        public GameHelper.Model.Object Owner;

        public Collision(GameHelper.Model.Object obj)
        {
            Owner = obj;
            next = null;
            IsToCheck = true;
        }
    }
}
