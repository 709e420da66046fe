/*
 * Runs the golf round, driven once per rendered frame by CompositionTarget.Rendering through
 * GameLoop. The state runs Start, then Gaming, then GameOver, and substatus counts frames inside
 * the current state. Start creates the two characters and waits 60 frames. Each Gaming frame calls
 * Update to move wind, balls, effects and the clock, then Check to score balls that have come
 * down, then RemoveObjects to clear queued objects. GameOver waits 60 frames, unhooks the frame
 * handler, updates the stored high score and navigates to the GameOver page. The static Instance
 * gives access to the current screen and its canvases.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GameHelper.Collisions;
using System.Globalization;
using System.IO;
using MoriyaNoGolf.Model;
using MoriyaNoGolf.Sprite;
using MoriyaNoGolf.Model.Characters;
using MoriyaNoGolf.Model.Effect;
using MoriyaNoGolf.Sprite.Characters;
using MoriyaNoGolf.Sprite.Effect;
using GameHelper;
using GameHelper.Controllers;

namespace MoriyaNoGolf
{
    public partial class GameScreen : UserControl
    {
        /// <summary>
        /// substatus is reset to 0 by each ToBe method and counts frames spent in the current
        /// status.
        /// </summary>
        enum Status { Start,  Gaming, GameOver }
        /// <summary>
        /// One entry is subtracted from time each frame, in turn. The six entries sum to 10, so 60
        /// frames remove 100, and time counts hundredths of a second at the 60 fps cap set in App.
        /// The starting 12000 therefore shows as 2:00.00.
        /// </summary>
        static int[] timeCount = new int[6] { 1, 2, 1, 2, 2, 2 };
        static int[] levelTable = new int[4] { 3000, 6000, 9000, 12000 };
        static int[] appearance = new int[4] { 40, 50, 70, 90 };

        /// <summary>
        /// Selects which preloaded sound stream Play uses.
        /// </summary>
        public enum SETYPE { Itai, Bosu, Jump, Kana, Suwa };
        /// <summary>
        /// Wind and ball dx are both clamped to plus or minus this value.
        /// </summary>
        const double windMax = 0.7;
        int time = 12000;
        /// <summary>
        /// Only used modulo 6 to pick the timeCount entry.
        /// </summary>
        ulong frame = 0;
        System.Random random = new System.Random();
        /// <summary>
        /// Set in the constructor; Check and RemoveObjects reach the screen through it.
        /// </summary>
        static GameScreen instance = null;
        Status status;
        int substatus = 0;

        public Point ClickPoint = new Point(0, 0);
        /// <summary>
        /// Keeps the value Clicked had before the latest left-button press.
        /// </summary>
        public bool LastClicked = false;
        public bool Clicked = false;
        public int score = 0;
        Point LastMousePosition = new Point(0, 0);
        Point CurrentMousePosition = new Point(0, 0);
        /// <summary>
        /// Stays within plus or minus windMax; Update changes it from the arrow keys and lets it
        /// decay toward zero otherwise.
        /// </summary>
        double wind = 0.0;
        /// <summary>
        /// Static and replaced each time a GameScreen is constructed.
        /// </summary>
        public static KeyHandler keyHandler;

        /// <summary>
        /// Filled from embedded resources in UserControl_Loaded; Play copies one of them on each
        /// call.
        /// </summary>
        Stream SoundItai, SoundBosu, SoundJump, SoundKana, SoundSuwa;

        public static GameScreen Instance
        {
            get { return instance; }
        }

        public List<ForeGround> InstancesForeground = new List<ForeGround>();
        public List<BaseObject> InstancesBackGround = new List<BaseObject>();
        public List<Model.Characters.KanaSuwa> InstancesKanaSuwa = new List<Model.Characters.KanaSuwa>();
        public List<Effect> InstancesEffect = new List<Effect>();
        /// <summary>
        /// Effects queued here are taken off EffectCanvas and out of InstancesEffect by
        /// RemoveObjects after Check, outside the enumerations in Update and Check.
        /// </summary>
        public List<Effect> InstancesEffect2Del = new List<Effect>();
        public List<Model.Characters.Ball> InstancesBall = new List<Model.Characters.Ball>();
        /// <summary>
        /// Balls queued here are taken off CharactersCanvas and out of InstancesBall by
        /// RemoveObjects in the same way.
        /// </summary>
        public List<Model.Characters.Ball> InstancesBall2Del = new List<Model.Characters.Ball>();

		public GameScreen(FrameworkElement parent)
		{
			InitializeComponent();

            keyHandler = new KeyHandler(parent);

            // The handler stays attached until the GameOver state removes it, so GameLoop runs
            // once per rendered frame until then.
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);

            score = Defines.StartScore;

			// StartStage only sets the status. The characters are created on the first Start frame
			// of GameLoop.
			instance = this;
			this.StartStage();
		}

        /// <summary>
        /// Creates Kanako at x 120 and Suwako at x 470, both at y 300. Each model gets a sprite on
        /// CharactersCanvas and joins InstancesKanaSuwa, so Update advances it every Gaming frame.
        /// The start storyboard then begins.
        /// </summary>
        private void InitializeKanaSuwa()
        {
            Model.Characters.KanaSuwa k;
            Sprite.Characters.KanaSuwa c;

            k = new Model.Characters.KanaSuwa(Model.Characters.KanaSuwa.Kind.Kanako);
            k.position.X = 120;
            k.position.Y = 300;
            c = new Sprite.Characters.KanaSuwa(k);
            AddCharacter(c);
            InstancesKanaSuwa.Add(k);

            k = new Model.Characters.KanaSuwa(Model.Characters.KanaSuwa.Kind.Suwako);
            k.position.X = 470;
            k.position.Y = 300;
            c = new Sprite.Characters.KanaSuwa(k);
            AddCharacter(c);
            InstancesKanaSuwa.Add(k);

            StartStoryBoard.Begin();
        }

        private void UnInitializeKanaSuwa()
        {
            // Only empties the model list; the sprites added by InitializeKanaSuwa stay on
            // CharactersCanvas.
            InstancesKanaSuwa.Clear();
        }

        private void StartStage()
        {
            ToBeStart();
        }

        private void ToBeStart()
        {
            substatus = 0;
            status = Status.Start;
        }

        private void ToBeGaming()
        {
            substatus = 0;
            status = Status.Gaming;
        }

        private void ToBeGameOver()
        {
            substatus = 0;
            status = Status.GameOver;
        }

        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            GameLoop();
        }

        // to be update every frame
        private void Update()
        {
            #region Update time width

            for (int i = 0; i < timeCount.Length; i++)
            {
                if (time <= levelTable[i])
                {
                    break;
                }
            }
            #endregion
            #region KanaSuwa update
            foreach (var a in InstancesKanaSuwa)
            {
                a.Update();
            }
            #endregion
            // Left takes precedence when both arrows are held. Each held frame moves the wind by
            // 0.02, so reaching windMax from zero takes 35 frames.
            if (keyHandler.IsKeyPressed(Key.Left))
            {
                wind -= 0.02;
                if (wind < -windMax)
                {
                    wind = -windMax;
                }
            }
            else if (keyHandler.IsKeyPressed(Key.Right))
            {
                wind += 0.02;
                if (wind > windMax)
                {
                    wind = windMax;
                }
            }
            else if (wind > 0)
            {
                wind -= 0.01;
                if (wind < 0)
                {
                    wind = 0;
                }
            }
            else if (wind < 0)
            {
                wind += 0.01;
                if (wind > 0)
                {
                    wind = 0;
                }
            }
            #region Wind Meter update

            // All fourteen bars are hidden first, then shown again cumulatively from the
            // thresholds below. For example, wind 0.45 exceeds 4/7 of windMax (0.4) but not 5/7
            // (0.5), so P1 to P4 are shown.
            WindMeter.RectP1.Visibility = Visibility.Collapsed;
            WindMeter.RectP2.Visibility = Visibility.Collapsed;
            WindMeter.RectP3.Visibility = Visibility.Collapsed;
            WindMeter.RectP4.Visibility = Visibility.Collapsed;
            WindMeter.RectP5.Visibility = Visibility.Collapsed;
            WindMeter.RectP6.Visibility = Visibility.Collapsed;
            WindMeter.RectP7.Visibility = Visibility.Collapsed;

            WindMeter.RectN1.Visibility = Visibility.Collapsed;
            WindMeter.RectN2.Visibility = Visibility.Collapsed;
            WindMeter.RectN3.Visibility = Visibility.Collapsed;
            WindMeter.RectN4.Visibility = Visibility.Collapsed;
            WindMeter.RectN5.Visibility = Visibility.Collapsed;
            WindMeter.RectN6.Visibility = Visibility.Collapsed;
            WindMeter.RectN7.Visibility = Visibility.Collapsed;
            // An exact equality check is enough here because the clamps above assign windMax
            // itself, so the outer bar lights only when the wind is fully clamped.
            if (wind == windMax)
            {
                WindMeter.RectP7.Visibility = Visibility.Visible;
            }
            else if (wind == -windMax)
            {
                WindMeter.RectN7.Visibility = Visibility.Visible;
            }

            if (wind > windMax * 6 / 7)
            {
                WindMeter.RectP6.Visibility = Visibility.Visible;
            }
            else if (wind < -windMax * 6 / 7)
            {
                WindMeter.RectN6.Visibility = Visibility.Visible;
            }

            if (wind > windMax * 5 / 7)
            {
                WindMeter.RectP5.Visibility = Visibility.Visible;
            }
            else if (wind < -windMax * 5 / 7)
            {
                WindMeter.RectN5.Visibility = Visibility.Visible;
            }

            if (wind > windMax * 4 / 7)
            {
                WindMeter.RectP4.Visibility = Visibility.Visible;
            }
            else if (wind < -windMax * 4 / 7)
            {
                WindMeter.RectN4.Visibility = Visibility.Visible;
            }

            if (wind > windMax * 3 / 7)
            {
                WindMeter.RectP3.Visibility = Visibility.Visible;
            }
            else if (wind < -windMax * 3 / 7)
            {
                WindMeter.RectN3.Visibility = Visibility.Visible;
            }

            if (wind > windMax * 2 / 7)
            {
                WindMeter.RectP2.Visibility = Visibility.Visible;
            }
            else if (wind < -windMax * 2 / 7)
            {
                WindMeter.RectN2.Visibility = Visibility.Visible;
            }

            if (wind > windMax * 1 / 7)
            {
                WindMeter.RectP1.Visibility = Visibility.Visible;
            }
            else if (wind < -windMax * 1 / 7)
            {
                WindMeter.RectN1.Visibility = Visibility.Visible;
            }
            #endregion
            #region Ball update
            foreach (var i in InstancesBall)
            {
                // Only balls with positive y are pushed by the wind. Each frame adds half the wind
                // to dx, and dx is then clamped to plus or minus windMax in either direction.
                if (i.y > 0)
                {
                    i.dx += wind / 2;
                    if (Math.Abs(i.dx) > windMax)
                    {
                        if (i.dx < 0)
                        {
                            i.dx = -windMax;
                        }
                        else
                        {
                            i.dx = windMax;
                        }
                    }
                }
                i.Update();
            }
            #endregion
            #region Effect update
            foreach (var e in InstancesEffect)
            {
                e.Update();
            }
            #endregion
            // The clock is lowered after everything else in the frame, so Check sees the new time.
            time -= timeCount[frame % 6];
            frame++;
        }

        
        private void Check()
        {
            int add = 0;
            foreach (Model.Characters.Ball i in InstancesBall)
            {
                // A ball counts as landed once y goes negative. It is scored by its distance |x|
                // from the centre, and the ranges are tested from the smallest, so |x| = 35 gives
                // 200.
                if (i.y < 0)
                {
                    double CurrentX = Math.Abs(i.x);
                    if (CurrentX < 20)
                    {
                        add = 500;
                    }
                    else if (CurrentX < 50)
                    {
                        add = 200;
                    }
                    else if (CurrentX < 100)
                    {
                        add = 100;
                    }
                    else if (CurrentX < 400)
                    {
                        add = 50;
                    }
                    else
                    {
                        add = 0;
                    }
                    if (add > 0)
                    {
                        Effect eff = new Effect();
                        // Projects the ball's landing spot to screen space. x is divided by the
                        // square root of z and offset by half the screen width, and y is scaled
                        // and moved up by z, so the score popup appears where the ball is drawn.
                        eff.position.X = i.x / Math.Sqrt(i.z) + GameScreen.Instance.Width / 2;
                        eff.position.Y = -i.y * 3 / Math.Sqrt(i.z) - i.z + 340;
                        PointGet p = new PointGet(eff);
                        InstancesEffect.Add(eff);
                        // Kanako's balls take points away, so their popup shows the negated value.
                        if (i.owner == Model.Characters.Ball.Owner.Kanako)
                        {
                            p.TextPoint.Text = String.Format("{0} Point!", -add);
                        }
                        else
                        {
                            p.TextPoint.Text = String.Format("{0} Point!", add);
                        }
                        EffectCanvas.Children.Add(p);
                    }
                    if (i.owner == Model.Characters.Ball.Owner.Kanako)
                    {
                        score -= add;
                    }
                    else
                    {
                        score += add;
                    }

                    // Remove queues the ball in InstancesBall2Del, as InstancesBall cannot be
                    // modified while this foreach is running; RemoveObjects removes it later.
                    i.Remove();
                }
            }
            // Checked after the balls, so balls landing on the last frame still score before the
            // state changes.
            if (time <= 0)
            {
                ToBeGameOver();
            }
        }

        private void GameLoop()
        {
            switch (status)
            {
                case Status.Gaming:
                    #region Update
                    Update();
                    #endregion
                    #region Judge
                    Check();
                    #endregion
                    #region Remove Removable Objects
                    // Runs after Update and Check so the live lists are changed only after they
                    // have been enumerated in this frame.
                    RemoveObjects();
                    #endregion
                    break;
                case Status.GameOver:
                    // Waits 60 frames, about one second, before leaving the screen.
                    substatus++;
                    if (substatus == 60)
                    {
                        // コンポジションターゲットのterndering停止
                        CompositionTarget.Rendering -= CompositionTarget_Rendering;
                        // ページ切り変え先のページを作ります。
                        PageSwitcher parent = this.Parent as PageSwitcher;
                        GameOver p = new GameOver(parent);
                        p.Score = score;
                        // The stored high score is kept with thousands separators (for example
                        // "12,345"), so it is parsed with AllowThousands under the invariant
                        // culture.
                        UInt32 cmp = UInt32.Parse(HighScore._highestScore, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
                        // int and UInt32 compare as Int64, so a negative score stays below any
                        // stored high score.
                        if (score > cmp)
                        {
                            HighScore._highestScore = score.ToString("N0", CultureInfo.InvariantCulture);
                            HighScore.WriteOutHighScore();
                            p.IsNewHighScore = true;
                        }
                        // IsAllClear is set only when the round ends above the starting score.
                        if (score > Defines.StartScore)
                        {
                            p.IsAllClear = true;
                        }
                        parent.Navigate(p);
                    }
                    break;
                case Status.Start:
                    // substatus is 0 only on the first Start frame, so the characters are created
                    // once per Start.
                    if (substatus == 0)
                    {
                        InitializeKanaSuwa();
                    }
                    substatus++;
                    if (substatus == 60)
                    {
                        ToBeGaming();
                    }
                    break;
            }

            // Both texts are refreshed every frame in every status. 12000 hundredths formats as
            // 12000/100/60 = 2 minutes, 120 % 60 = 0 seconds and 0 hundredths, which gives
            // "2:00.00".
            ScoreText.Text = score.ToString("N0", CultureInfo.InvariantCulture);
            TimeText.Text = String.Format("{0}:{1:00}.{2:00}", time / 100 / 60, time / 100 % 60, time % 100);
        }

        /// <summary>
        /// These helpers put a control on, or take it off, one of the canvases BackgroundCanvas,
        /// ForegroundCanvas, CharactersCanvas and EffectCanvas.
        /// </summary>
        public void AddBackground(UserControl usercontrol)
        {
            BackgroundCanvas.Children.Add(usercontrol);
        }

        public void RemoveBackground(UserControl usercontrol)
        {
            BackgroundCanvas.Children.Remove(usercontrol);
        }

        public void AddForeground(UserControl usercontrol)
        {
            ForegroundCanvas.Children.Add(usercontrol);
        }

        public void AddCharacter(UserControl usercontrol)
        {
            CharactersCanvas.Children.Add(usercontrol);
        }

        public void RemoveCharacter(UserControl usercontrol)
        {
            CharactersCanvas.Children.Remove(usercontrol);
        }

        public void AddEffect(UserControl usercontrol)
        {
            EffectCanvas.Children.Add(usercontrol);
        }

        public void RemoveEffect(UserControl usercontrol)
        {
            EffectCanvas.Children.Remove(usercontrol);
        }

		private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			ClickPoint = e.GetPosition(this);
            LastClicked = Clicked;
            Clicked = true;
		}

        /// <summary>
        /// Takes each queued effect's and ball's control off its canvas, drops the object from its
        /// live list, and then empties both queues so nothing is removed twice.
        /// </summary>
        private void RemoveObjects()
        {
            foreach (var i in InstancesEffect2Del)
            {
                GameScreen.Instance.RemoveEffect(i.usercontrol);
                InstancesEffect.Remove(i);
            }
            InstancesEffect2Del.Clear();

            foreach (var i in InstancesBall2Del)
            {
                GameScreen.Instance.RemoveCharacter(i.usercontrol);
                InstancesBall.Remove(i);
            }
            InstancesBall2Del.Clear();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            System.Reflection.Assembly asm = this.GetType().Assembly;

            // Loads each sound from an embedded resource by its manifest name.
            // GetManifestResourceStream returns null when no resource has that name.
            SoundItai = asm.GetManifestResourceStream("MoriyaNoGolf.SE.itai.mp3");
            SoundBosu = asm.GetManifestResourceStream("MoriyaNoGolf.SE.bosu00.mp3");
            SoundJump = asm.GetManifestResourceStream("MoriyaNoGolf.SE.pyoro44_a.mp3");
            SoundKana = asm.GetManifestResourceStream("MoriyaNoGolf.SE.chashumen1.mp3");
            SoundSuwa = asm.GetManifestResourceStream("MoriyaNoGolf.SE.chashumen2.mp3");
        }

        /// <summary>
        /// Each call creates a new MediaElement, with its own copy of the sound, so sounds can
        /// overlap; it is removed from LayoutRoot when playback ends or fails.
        /// </summary>
        public void Play(SETYPE type)
        {
            Stream stream;
            switch (type)
            {
                case SETYPE.Itai:
                    stream = SoundItai;
                    break;
                case SETYPE.Bosu:
                    stream = SoundBosu;
                    break;
                case SETYPE.Jump:
                    stream = SoundJump;
                    break;
                case SETYPE.Kana:
                    stream = SoundKana;
                    break;
                case SETYPE.Suwa:
                    stream = SoundSuwa;
                    break;
                default:
                    stream = null;
                    break;
            }
            if (stream != null)
            {
                // The shared resource stream is rewound before each copy, because the previous
                // read left it at its end.
                stream.Position = 0;
                stream = new MemoryStream(new BinaryReader(stream).ReadBytes((int)stream.Length));
            }
            var me = new MediaElement();
            me.Volume = 0.3;
            me.SetSource(stream);
            me.MediaEnded += new RoutedEventHandler(me_MediaEnded);
            LayoutRoot.Children.Add(me);

            me.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(me_MediaFailed);
            me.Play();
        }

        void me_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            LayoutRoot.Children.Remove(sender as MediaElement);
        }

        void me_MediaEnded(object sender, RoutedEventArgs e)
        {
            var me = sender as MediaElement;
            LayoutRoot.Children.Remove(me);
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // The newest stylus point of the move event is taken as the current mouse position.
            StylusPointCollection points = e.StylusDevice.GetStylusPoints(this);
            StylusPoint last = points[points.Count - 1];
            CurrentMousePosition.X = last.X;
            CurrentMousePosition.Y = last.Y;
        }
    }
}
