/*
 * State showing one 256x256 shoutmon image at a random spot, which pops itself off the game's
 * state stack while Q is held. It overrides Update and Draw without calling the base versions, so
 * any entities added to it are neither updated nor drawn. LoadContent must run before Draw,
 * because the image is null until then.
 */
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace GramMetrics.States
{
    public class ShoutmonState : State
    {
        private TexturedRectangle shoutmon;



        /// <summary>
        /// Constructs the ShoutMon state presenting a shoutmon textured object placed on a random spot on screen.
        /// </summary>
        public ShoutmonState()
            : base()
        {
            shoutmon = null;
        }

        public override void LoadContent(ContentManager content)
        {
            Random ran = new Random();
            // Random.Next is never negative, so each corner coordinate falls between 0 and 511.
            shoutmon = new TexturedRectangle(content, "Textures\\shoutmon", ran.Next() % 512, ran.Next() % 512, 256, 256);
        }


        public override void Enter(GramGame game)
        {
            base.Enter(game);
        }

        public override void Update(GameTime gameTime)
        {
            // Quit shoutmon state when Q is pressed.
            if (Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.Q))
            {
                // The key is read as held, not as a new press.
                Game.PopState();
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            shoutmon.draw(spriteBatch);
            spriteBatch.End();
        }

        public override void Exit() { }

        public override void UnloadContent() { }
    }
}
