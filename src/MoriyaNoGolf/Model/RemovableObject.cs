using System.Windows;
using System.Windows.Controls;

namespace MoriyaNoGolf.Model
{
    /// <summary>
    // GameScreenのchildrenに追加したり消したり出来る
    /// </summary>
    public abstract class RemovableObject : BaseObject
    {
        //canvasに追加
        public abstract void Add();

        //canvasから削除
        public abstract void Remove();

    }
}
