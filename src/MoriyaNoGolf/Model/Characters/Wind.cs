/*
 * Wind model with an Update that does nothing and no state.
 */
using System.Windows;
using GameHelper.Collisions;
using GameHelper.Controllers;
using static GameHelper.Random;
using GameHelper.Model;
using System.Windows.Controls;

namespace MoriyaNoGolf.Model.Characters
{
    public class Wind
    {

        public void Update()
        {
        }
    }
}
