/*
 * Short-lived effect that queues its own removal after about forty frames of updates.
 */
using System.Windows;
using GameHelper.Collisions;
using GameHelper.Controllers;
using static GameHelper.Random;
using GameHelper.Model;
using System.Windows.Controls;

namespace MoriyaNoGolf.Model.Effect
{
    public class Effect : RemovableObject
    {
       
        private int substatus;

        public override void Update()
        {
            // The counter is checked before it is incremented, so the 42nd Update is the first to
            // call Remove, and every later Update calls it again while the effect is still
            // updated.
            if (substatus > 40)
            {
                Remove();
            }
            substatus++;
        }

        /// <summary>canvasの中から消去を予約</summary>
        public override void Remove()
        {
            // Only queued; the effect leaves the list when GameScreen handles InstancesEffect2Del.
            GameScreen.Instance.InstancesEffect2Del.Add(this);
        }

        public override void Add()
        {
            GameScreen.Instance.InstancesEffect.Add(this);
        }
    }
}
