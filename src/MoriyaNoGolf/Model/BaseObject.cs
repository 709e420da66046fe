/*
 * Base for movable game objects; Update raises the Moved event so that an attached view can redraw
 * itself from the new state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GameHelper.Model;

namespace MoriyaNoGolf.Model
{
    public abstract class BaseObject : GameHelper.Model.Object
    {
        //イベント用
        public EventHandler Moved;

        //移動ベクトル
        public Point velocity;
        //スピード
        public double speed;
        //移動角度
        public double radian;

        public UserControl usercontrol;

        /// <summary>
        /// With no subscriber, nothing happens.
        /// </summary>
        protected void OnMoved(object sender)
        {
            if (Moved != null)
            {
                Moved(sender, new EventArgs {});
            }
        }

        public virtual void Update()
        {
            // Subclasses change state first and then call this, so listeners see the new values.
            OnMoved(this);
        }
    }
}
