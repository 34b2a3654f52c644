/*
 * Holds two states. MiniGameState adds MainEntity when entered and kills it when exited, so
 * MainEntity must be set before Enter. FadeTransition redraws the previous state and covers it
 * with a full-screen rectangle of Destination whose alpha rises from 0 to 255 over Period seconds.
 */
using GramMetrics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.States
{
    class MiniGameState : State
    {
        public Entity MainEntity { get; set; }

        public MiniGameState()
        {
        }

        public override void Enter(GramGame game)
        {
            base.Enter(game);
            AddEntity(MainEntity);
        }

        public override void Exit()
        {
            base.Exit();
            MainEntity.Die();
        }
    }

    class FadeTransition : State
    {
        internal Color Destination { get; set; }
        internal double Period { get; set; }

        private double _startTime;

        internal FadeTransition(Color destination, double period)
        {
            Destination = destination;
            Period = period;
            // The fade clock starts at construction, not when the state is entered.
            _startTime = Game.CurrentTime.TotalGameTime.TotalSeconds;
        }

        private double ElapsedTime
        {
            get { return Game.CurrentTime.TotalGameTime.TotalSeconds - _startTime; }
        }

        private float T
        {
            // Fade progress from 0 to 1: with Period 2 and 0.5 s elapsed, T is 0.25 and alpha is
            // 63. After Period it holds at 1.
            get { return MathHelper.Clamp((float) ElapsedTime/(float) Period, 0, 1); }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);

            var a = (byte)(T * 255);

            // The earlier state is drawn first so that the translucent overlay covers it.
            PreviousState.Draw(spriteBatch, gameTime);

            spriteBatch.Begin();
            Game.DrawSolidRectangle(spriteBatch, Game.Bounds, new Color(Destination.R, Destination.G,
                                                                         Destination.B, a));
            spriteBatch.End();
        }
    }
}
