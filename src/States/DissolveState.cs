/*
 * Cross-fades into NewState: Draw renders NewState to a shared off-screen target, draws
 * PreviousState to the screen, then overlays the target with alpha rising from 0 to 255 over
 * DissolvePeriod seconds. Once Update sees more than DissolvePeriod seconds since construction, it
 * pops itself, and Exit removes the last entry of Game.states and pushes NewState.
 */
using System;

using GramMetrics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace GramMetrics.States
{
    /// <summary>
    /// Fades from the previous state to NewState over DissolvePeriod seconds by drawing NewState to
    /// an off-screen target and blending it in with rising alpha.
    /// </summary>
    class DissolveState : State
    {
        const double DissolvePeriod = 1.0;

        double _startTime;

        /// <summary>
        /// Shared by all instances and created once, at the game's size, on first construction.
        /// </summary>
        static RenderTarget2D _renderTarget;

        internal State NewState { get; set; }
        internal double ElapsedTime {
            get { return (Game.CurrentTime.TotalGameTime.TotalSeconds - _startTime); }
        }

        internal DissolveState(State newState)
        {
            if (_renderTarget == null)
            {
                _renderTarget = new RenderTarget2D(Game.GraphicsDevice, Game.Width, Game.Height);
            }

            NewState = newState;
            // The start time is taken at construction, so ElapsedTime counts from here, not from
            // the first Update.
            _startTime = Game.CurrentTime.TotalGameTime.TotalSeconds;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (ElapsedTime > DissolvePeriod)
            {
                Game.PopState();
            }
        }

        public override void Exit()
        {
            base.Exit();

            Game.states.RemoveAt(Game.states.Count - 1);
            Game.PushState(NewState);
        }
        
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            float time = MathHelper.Clamp((float)(ElapsedTime / DissolvePeriod), 0.0f, 1.0f);
            // Halfway through, time is 0.5 and alpha is (byte)127.5 = 127; the clamp keeps the
            // value within 0 to 255.
            Byte alphaComponent = (Byte)(time * 255);
            Color pictureAlpha = new Color(255, 255, 255, (int)alphaComponent);


            // Rendering NewState into the target first lets PreviousState fill the screen before
            // the blended overlay is drawn.
            Game.GraphicsDevice.SetRenderTarget(_renderTarget);
            NewState.Draw(spriteBatch, gameTime);

            Game.GraphicsDevice.SetRenderTarget(null);
            PreviousState.Draw(spriteBatch, gameTime);


            // NonPremultiplied blending treats the alpha of pictureAlpha as straight opacity for
            // the overlay.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            spriteBatch.Draw(_renderTarget, Vector2.Zero, pictureAlpha);
            spriteBatch.End();
        }
    }
}
