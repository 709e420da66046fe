/*
 * Base for foreground layers that must supply their own per-frame Update.
 */
using System.Windows;
using System.Windows.Controls;

namespace MoriyaNoGolf.Model
{
    public abstract class ForeGround : RemovableObject
    {
        public abstract void Update();
    }
}
