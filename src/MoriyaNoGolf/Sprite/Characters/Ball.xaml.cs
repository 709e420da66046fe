/*
 * View for a ball model that projects the ball's x, y and z onto the canvas and scales it by
 * depth. It subscribes to the model's Moved event and redraws on every model update. It also
 * stores itself in the model's usercontrol field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MoriyaNoGolf.Model;

namespace MoriyaNoGolf.Sprite.Characters
{
    public partial class Ball : UserControl
    {
        Model.Characters.Ball _model;

        public Ball(Model.Characters.Ball model)
        {
            this.InitializeComponent();

            _model = model;

            // Each model Update now triggers SetProperty through this handler.
            _model.Moved += new EventHandler(modelMoved);

            _model.usercontrol = this;
            //今の位置情報にオブジェクトを描画する
            SetProperty();
        }

        void modelMoved(object obj, EventArgs e)
        {
            SetProperty();
        }

        void SetProperty()
        {
            // Perspective projection: x shrinks by the square root of depth around the screen
            // center. For example, x -170 at z 1 lands 170 pixels left of center, and at z 4 only
            // 85.
            double drawx = _model.x / Math.Sqrt(_model.z) + GameScreen.Instance.Width / 2;

            // Height is tripled and shrunk by depth, and a deeper ball moves up by z; with y 0 and
            // z 1 the center sits at 339.
            double drawy = (-_model.y) * 3 / Math.Sqrt(_model.z) - _model.z + 340;


            // Both images are hidden and then only the owner's image is shown, so a ball never
            // displays both.
            ImageKanakoBall.Visibility = Visibility.Collapsed;
            ImageSuwakoBall.Visibility = Visibility.Collapsed;

            if (_model.owner == Model.Characters.Ball.Owner.Kanako)
            {
                ImageKanakoBall.Visibility = Visibility.Visible;
            }
            else
            {
                ImageSuwakoBall.Visibility = Visibility.Visible;
            }
            ScaleTransform st = new ScaleTransform();
            // The scale falls with depth: z 1 gives about 2.39, and z 4 gives about 1.20.
            st.ScaleX = 2 / Math.Sqrt(_model.z * 0.7);
            st.ScaleY = 2 / Math.Sqrt(_model.z * 0.7);

            this.RenderTransform = st;

            // Offsets by half the unscaled size so that the projected point is the control's
            // center.
            this.SetValue(Canvas.LeftProperty, drawx - this.Width / 2);
            this.SetValue(Canvas.TopProperty, drawy - this.Height / 2);
        }
    }
}
