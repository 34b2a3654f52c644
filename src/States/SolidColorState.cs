/*
 * State that fills the game's bounds with one colour and then draws its entities over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.States
{
    class SolidColorState : State
    {
        internal Color Color { get; set; }

        internal SolidColorState(Color color)
        {
            this.Color = color;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            Game.DrawSolidRectangle(spriteBatch, Game.Bounds, Color);
            spriteBatch.End();
            // Runs after the fill's batch has ended, so the entities are drawn on top in a second
            // batch.
            base.Draw(spriteBatch, gameTime);
        }
    }
}
