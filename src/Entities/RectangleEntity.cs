/*
 * Draws a filled rectangle with an optional border by stretching a one-pixel white texture,
 * created at construction, and tinting it with FillColor and BorderColor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.Entities
{
    class RectangleEntity : SpriteEntity
    {

        internal Color FillColor { get; set; }
        internal Color BorderColor { get; set; }
        internal int BorderWidth { get; set; }

        /// <summary>
        /// A border width of zero draws no border.
        /// </summary>
        internal RectangleEntity(GramGame game, GramMetrics.States.State state, Vector2 pos, int width, int height)                       
            : this(game, state, pos, width, height, 0)
        {
        }
        internal RectangleEntity(GramGame game, GramMetrics.States.State state, Vector2 pos, int width, int height, int borderWidth)
            : base(game, state)
        {
            _rect = new Microsoft.Xna.Framework.Rectangle((int)pos.X, (int)pos.Y, width, height);
            _texture = new Texture2D(game.GraphicsDevice, 1, 1);
            _texture.SetData(new Color[] { Color.White });

            FillColor = Color.White;
            BorderColor = Color.Black;

            BorderWidth = borderWidth;

        }

        /// <summary>
        /// Resizes in place, so the top-left corner stays where it is.
        /// </summary>
        internal void SetHeight(int height)
        {
            _rect.Height = height;
        }

        internal void SetWidth(int width)
        {
            _rect.Width = width;
        }

        /// <summary>
        /// Checks whether the rectangle contains another rectangle.
        /// </summary>
        internal bool Contains(RectangleEntity otherRect)
        {
            // True only when the other rectangle lies entirely within this one.
            return _rect.Contains(otherRect._rect);
        }

        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The fill is drawn first so the border strips land on top of it.
            spriteBatch.Draw(_texture, _rect, FillColor);

            // The four strips lie inside _rect, so the border never grows the shape. For a
            // 100-wide rectangle with BorderWidth 2, the right strip spans x from Right-2 to
            // Right, and the corners are painted twice.
            if (BorderWidth > 0)
            {
                //LEFT
                spriteBatch.Draw(_texture, new Rectangle(_rect.Left, _rect.Top, BorderWidth, _rect.Height), BorderColor);
                //RIGHT
                spriteBatch.Draw(_texture, new Rectangle(_rect.Right - BorderWidth, _rect.Top, BorderWidth, _rect.Height), BorderColor);
                //TOP
                spriteBatch.Draw(_texture, new Rectangle(_rect.Left, _rect.Top, _rect.Width, BorderWidth), BorderColor);
                //BOTTOM
                spriteBatch.Draw(_texture, new Rectangle(_rect.Left, _rect.Bottom - BorderWidth, _rect.Width, BorderWidth), BorderColor);
            }
        }
    }
}
