/*
 * View for the foreground layer, placed once in the constructor. Its left edge sits half its width
 * left of the model X and its top sits a full height above the model Y, so that point becomes its
 * bottom center. The Moved handler is empty, so later updates never move it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MoriyaNoGolf.Model;

namespace MoriyaNoGolf.Sprite
{
    /// <summary>
    /// Foreground01.xaml specifies a content of a game object.
    /// (Header File)
    /// </summary>
    public partial class Foreground01 : UserControl
    {
        double drawPosY;
        double drawPosX;

        public Foreground01(Model.Foreground01 model)
        {
            this.InitializeComponent();

            // event handler の登録
            model.Moved += new EventHandler(_model_moved);

            // Read after InitializeComponent so that the XAML size is used for the offsets.
            drawPosY = -this.Height;
            drawPosX = -0.5 * this.Width;

            SetProperty(model);
        }

        //何も起きない
        void _model_moved(object sender, EventArgs e)
        {
        }

        void SetProperty(Model.Foreground01 model)
        {
            // For example, with Width 800, Height 200 and model position (400, 480), the layer
            // lands at Left 0 and Top 280.
            this.SetValue(Canvas.LeftProperty, model.position.X + drawPosX);
            this.SetValue(Canvas.TopProperty, model.position.Y + drawPosY);
        }
    }
}
