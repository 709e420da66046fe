/*
 * Effect sprite that registers itself as the effect's user control, centres itself on the effect's
 * position and then animates.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MoriyaNoGolf.Model.Effect;

namespace MoriyaNoGolf.Sprite.Effects
{
	public partial class Hit : UserControl
	{
		private double drawPosY;
		private double drawPosX;
		public Hit(Model.Effect.Effect ef)
		{
			// 必要なフィールドを初期化します
			InitializeComponent();
			ef.usercontrol = this;
			drawPosY = -0.5 * this.Height;//Canvasの左上から中心への距離
			drawPosX = -0.5 * this.Width;

			SetValue(Canvas.LeftProperty, ef.position.X + drawPosX);
			SetValue(Canvas.TopProperty, ef.position.Y + drawPosY);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Storyboard1 starts when the control has loaded, not when it is constructed.
			Storyboard1.Begin();
		}
	}
}
