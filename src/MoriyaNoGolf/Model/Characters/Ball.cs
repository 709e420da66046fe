/*
 * Model of a thrown ball in pseudo-3D coordinates. Each Update adds the velocities, applies
 * gravity to dy and then raises Moved. Add and Remove put the ball into GameScreen lists, with
 * removal only queued.
 */
using System.Windows;
using GameHelper.Collisions;
using GameHelper.Controllers;
using static GameHelper.Random;
using GameHelper.Model;
using System.Windows.Controls;

namespace MoriyaNoGolf.Model.Characters
{
    public class Ball : RemovableObject
    {
        public enum Owner
        {
            Suwako,
            Kanako,
        }

        public double x;
        public double y;
        public double z;

        public double dx;
        public double dy;
        public double dz;

        public Owner owner;
        public Ball()
        {
            dx = 0;
            dy = 0;
            dz = 0;
            
            x = 0;
            y = 0;
            z = 0;
        }

        public override void Update()
        {
            
            // Sideways drift applies only while the ball is above ground, so a just-thrown ball at
            // y 0 gains height before it drifts.
            if (y> 0)
            {
                x += dx;
            }
            y += dy;
            z += dz;
            // Gravity of 0.05 per frame applies only while dy is nonzero, so a ball still resting
            // at dy 0 stays put until it is thrown.
            if(dy!=0)
            {
                dy-=0.05;
            }

            base.Update();
        }

        /// <summary>canvasに追加</summary>
        public override void Add()
        {
            GameScreen.Instance.InstancesBall.Add(this);
        }

        /// <summary>canvasから削除</summary>
        public override void Remove()
        {
            // Only queues the ball for deletion, so it is not taken out of the list while that
            // list may still be looping.
            GameScreen.Instance.InstancesBall2Del.Add(this);
        }

    }
}
