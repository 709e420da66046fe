/*
 * Draws a KanaSuwa model as one of eight images and redraws it on every Moved event the model
 * raises. SetProperty picks the image from the model's kind and status and centres the control on
 * the model's position. The constructor subscribes and draws once, so the sprite is correct before
 * the first move.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MoriyaNoGolf.Model.Characters;

namespace MoriyaNoGolf.Sprite.Characters
{
	public partial class KanaSuwa : UserControl
	{
		private Model.Characters.KanaSuwa _model;
		
		public KanaSuwa( Model.Characters.KanaSuwa model )
		{
			// 必要なフィールドを初期化します
			InitializeComponent();
			_model = model;
			// The model's event keeps a reference to this control for as long as the subscription
			// stays.
			_model.Moved += new EventHandler(modelMoved);

			SetProperty();
		}

		private void modelMoved(object obj, EventArgs e)
		{
			SetProperty();
		}

		private void SetProperty()
		{
			// 初期化
			ImageKanako01.Visibility = Visibility.Collapsed;
			ImageKanako02.Visibility = Visibility.Collapsed;
			ImageKanako03.Visibility = Visibility.Collapsed;
			ImageKanako04.Visibility = Visibility.Collapsed;
			ImageSuwako01.Visibility = Visibility.Collapsed;
			ImageSuwako02.Visibility = Visibility.Collapsed;
			ImageSuwako03.Visibility = Visibility.Collapsed;
			ImageSuwako04.Visibility = Visibility.Collapsed;

			// Status picks the frame (01 to 04) and kind picks the Kanako or Suwako set, so Shu
			// with Suwako shows ImageSuwako03.
			switch ( _model.status )
			{
				case Model.Characters.KanaSuwa.Status.Stanby:
					if ( _model.kind == Model.Characters.KanaSuwa.Kind.Kanako )
					{
						ImageKanako04.Visibility = Visibility.Collapsed;
						ImageKanako01.Visibility = Visibility.Visible;
					}
					else
					{
						ImageSuwako04.Visibility = Visibility.Collapsed;
						ImageSuwako01.Visibility = Visibility.Visible;
					}
					break;
				case Model.Characters.KanaSuwa.Status.Cha:
					if ( _model.kind == Model.Characters.KanaSuwa.Kind.Kanako )
					{
						ImageKanako01.Visibility = Visibility.Collapsed;
						ImageKanako02.Visibility = Visibility.Visible;
					}
					else
					{
						ImageSuwako01.Visibility = Visibility.Collapsed;
						ImageSuwako02.Visibility = Visibility.Visible;
					}
					break;
				case Model.Characters.KanaSuwa.Status.Shu:
					if ( _model.kind == Model.Characters.KanaSuwa.Kind.Kanako )
					{
						ImageKanako02.Visibility = Visibility.Collapsed;
						ImageKanako03.Visibility = Visibility.Visible;
					}
					else
					{
						ImageSuwako02.Visibility = Visibility.Collapsed;
						ImageSuwako03.Visibility = Visibility.Visible;
					}
					break;
				case Model.Characters.KanaSuwa.Status.Men:
					if ( _model.kind == Model.Characters.KanaSuwa.Kind.Kanako )
					{
						ImageKanako03.Visibility = Visibility.Collapsed;
						ImageKanako04.Visibility = Visibility.Visible;
					}
					else
					{
						ImageSuwako03.Visibility = Visibility.Collapsed;
						ImageSuwako04.Visibility = Visibility.Visible;
					}
					break;
				default:
					break;
			}
			// The position marks the sprite's centre: with Width 80 and position.X 200,
			// Canvas.Left becomes 200 - 40 = 160.
			SetValue( Canvas.LeftProperty, _model.position.X - this.Width / 2.0 );
			SetValue( Canvas.TopProperty, _model.position.Y - this.Height / 2.0 );
		}
	}
}
