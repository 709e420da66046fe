/*
 * Thrower character driven by a per-frame state machine that cycles Stanby, Cha, Shu, Men and back
 * to Stanby, using substatus as a frame counter within each state. In Stanby it spawns a ball
 * beside itself, registers the ball's sprite and plays its sound. In Men it launches that ball
 * through the latestBall reference. Kanako throws from the left and Suwako from the right, each
 * with a sideways bias toward the middle.
 */
using System;
using System.Windows;
using GameHelper.Collisions;
using GameHelper.Controllers;
using static GameHelper.Random;
using GameHelper.Model;
using System.Windows.Controls;

namespace MoriyaNoGolf.Model.Characters
{
    public class KanaSuwa : BaseObject
    {
        public enum Kind
        {
            Kanako,
            Suwako
        }

        public enum Status
        {
            Stanby,
            Cha,
            Shu,
            Men
        }

        /// <summary>
        /// Frames spent in the current state; it is incremented before the switch, so the first
        /// frame of a state sees 1.
        /// </summary>
        private int substatus;
        /// <summary>
        /// Extra random frames that Men lasts past its base 20.
        /// </summary>
        private int ShotElapse;

        public Status status;

        public Kind kind;
        //投げたボールに力を加えるために保持する
        private Ball latestBall;


        public KanaSuwa(Kind _kind)
        {
            substatus = 0;
            status = Status.Stanby;
            kind = _kind;
        }


        public override void Update()
        {
            // Counting comes first, so the substatus == 1 checks run on the first frame after each
            // reset.
            substatus++;
            switch (status)
            {
                case Status.Stanby:
                    if (substatus < 30)
                    {
                        // Spawns exactly one ball per cycle, on the state's first frame.
                        if (substatus == 1)
                        {
                            Ball ball = new Ball();

                            if (kind == Kind.Kanako)
                            {
                                ball.x = -170;
                                ball.y = 0;
                                ball.owner = Characters.Ball.Owner.Kanako;
                            }
                            else
                            {
                                ball.x = 170;
                                ball.y = 0;
                                ball.owner = Characters.Ball.Owner.Suwako;
                            }
                            // Starts at depth 1, because the sprite divides by the square root of
                            // z.
                            ball.z = 1;

                            Sprite.Characters.Ball sprite = new Sprite.Characters.Ball(ball);

                            GameScreen.Instance.AddCharacter(sprite);
                            ball.Add();

                            // Kept so that Men can set the ball's velocity later.
                            latestBall = ball;

                            //SE再生
                            if (kind == Kind.Kanako)
                            {
                                GameScreen.Instance.Play(GameScreen.SETYPE.Kana);
                            }
                            else
                            {
                                GameScreen.Instance.Play(GameScreen.SETYPE.Suwa);
                            }

                        }
                    }
                    else
                    {
                        substatus = 0;
                        // Relies on the enum order Stanby, Cha, Shu, Men to advance to the next
                        // phase; the counter reset makes that phase start counting again from 1.
                        status++;
                    }
                    break;

                case Status.Cha:
                    if (substatus >= 30)
                    {
                        substatus = 0;
                        status++;
                    }
                    break;

                case Status.Shu:
                    if (substatus >= 30)
                    {
                        substatus = 0;
                        status++;
                        // Picked once per throw, before Men starts.
                        ShotElapse = GameHelper.Random.RandomInstance.Next(30);
                    }
                    break;

                case Status.Men:
                    // For example, with ShotElapse 7 the throw happens at frame 1 and the state
                    // returns to Stanby at frame 27.
                    if (substatus < 20 + ShotElapse)
                    {
                        if (substatus == 1)
                        {
                            // Launch values: dy 8 upward, which gravity then wears down, and dz
                            // 0.3 of depth per frame.
                            latestBall.dy = 8;
                            latestBall.dz = 0.3;

                            // The random offset is biased by 10 toward the other side; for
                            // example, NextDouble 0.5 gives 0, so Kanako gets dx 10 and Suwako
                            // gets -10.
                            latestBall.dx = RandomInstance.NextDouble() * 40 - 20;
                            if (kind == Kind.Kanako)
                            {
                                latestBall.dx += 10;
                            }
                            else
                            {
                                latestBall.dx -= 10;
                            }
                            // Cleared once thrown, so the next cycle's ball is the only one
                            // affected.
                            latestBall = null;
                        }
                    }
                    else
                    {
                        substatus = 0;
                        status = Status.Stanby;
                    }
                    break;
            }
            base.Update();
        }
    }
}
