/*
 * Fixed foreground layer that never moves; Update only raises Moved, and Add and Remove throw, so
 * it can't go through the add or remove lists.
 */
using System;
using System.Windows;

namespace MoriyaNoGolf.Model
{
    // 前景(山の稜線の随分拡大したやつ)を描画する
    public class Foreground01 : ForeGround
    {
        int substatus;

        public override void Update()
        {
            //移動先指定は無い。
            OnMoved(this);
        }

        public override void Remove()
        {
            throw new System.NotSupportedException();
        }

        //追加
        public override void Add()
        {
            throw new System.NotSupportedException();
        }
    }
}
