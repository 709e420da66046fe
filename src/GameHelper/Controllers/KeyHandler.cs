using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GameHelper.Controllers
{
    /// <summary>
    /// Listens to an element's KeyDown and KeyUp and answers whether a key is held now.
    /// </summary>
    public class KeyHandler
    {
        private HashSet<Key> pressedKeys = new HashSet<Key>();

        public KeyHandler(UIElement owner)
        {
            owner.KeyDown += new KeyEventHandler(owner_KeyDown);
            owner.KeyUp += new KeyEventHandler(owner_KeyUp);
        }

        public bool IsKeyPressed(Key key)
        {
            return pressedKeys.Contains(key);
        }

        void owner_KeyDown(object sender, KeyEventArgs e)
        {
            pressedKeys.Add(e.Key);
        }

        void owner_KeyUp(object sender, KeyEventArgs e)
        {
            pressedKeys.Remove(e.Key);
        }
    }
}
