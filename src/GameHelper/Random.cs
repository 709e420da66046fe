/*
 * Holds one shared System.Random instance in a static field.
 */
using System;

namespace GameHelper
{
    public class Random
    {
        public Random()
        {
        }
        public static System.Random RandomInstance = new System.Random();
    }
}
