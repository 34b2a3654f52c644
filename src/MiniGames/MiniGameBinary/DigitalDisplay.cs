/*
 * Draws a number as red text in the Digital font at a fixed position. The text sits over a
 * background sprite that the constructor adds to the same State as a separate entity.
 */
using GramMetrics.Entities;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.MiniGames.MiniGameBinary
{
    class DigitalDisplay : Entity
    {
        internal Vector2 Position { get; set; }
        internal int Value { get; set; }
        private SpriteFont _font;

        internal DigitalDisplay(State state, Vector2 position)
            : base(state.Game, state)
        {
            Position = position;
            _font = Game.Content.Load<SpriteFont>("Digital");
            // The background sprite keeps the default DrawOrder of 0, so State.Draw paints it
            // before this text.
            DrawOrder = 20;

            SpriteEntity clockbg = new SpriteEntity(this.Game, this.State, "Textures\\clockbg", this.Position - new Vector2(53, 46));
            clockbg.Scale = new Vector2(1.6f, 1.4f);
            this.State.AddEntity(clockbg);
        }

        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // PadLeft gives at least two digits: 7 shows as 07, while 123 stays 123.
            spriteBatch.DrawString(_font, Value.ToString().PadLeft(2, '0'), Position, Color.Red);
        }
    }
}
