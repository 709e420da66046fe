/*
 * Plain game object holding a position and its collision shape.
 */
using System;
using System.Windows;
using GameHelper.Collisions;
using System.Windows.Controls;

namespace GameHelper.Model
{
    public class Object
    {
        //座標
        public Point position;
        //当たり判定
        public Collision collision;
    }
}
