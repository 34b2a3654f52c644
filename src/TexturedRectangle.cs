/*
 * Texture paired with a destination rectangle and an opacity. The constructors load the asset by
 * name and either size the rectangle to the texture or stretch it to a given width and height.
 * draw paints it with a SpriteBatch the caller has already begun.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics
{
    class TexturedRectangle
    {
        public Texture2D texture;
        public Rectangle rectangle;
        public float alpha;

        public TexturedRectangle()
        {
            texture = null;
            rectangle = new Rectangle();
            alpha = 1.0f;
        }

        public TexturedRectangle(ContentManager content, string assetName)
        {
            texture = content.Load<Texture2D>(assetName);
            // Placed at (0, 0) at the texture's own size.
            rectangle = new Rectangle(0, 0, texture.Width, texture.Height);
            alpha = 1.0f;
        }

        public TexturedRectangle(ContentManager content, string assetName, int x, int y)
        {
            texture = content.Load<Texture2D>(assetName);
            rectangle = new Rectangle(x, y, texture.Width, texture.Height);
            alpha = 1.0f;
        }

        public TexturedRectangle(ContentManager content, string assetName, int x, int y, int width, int height)
        {
            texture = content.Load<Texture2D>(assetName);
            rectangle = new Rectangle(x, y, width, height);
            alpha = 1.0f;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            // A null batch draws nothing. The white tint keeps the texture's colours, and alpha
            // sets opacity from 0 to 1, for example 0.5 for half-transparent.
            if (spriteBatch != null)
                spriteBatch.Draw(texture, rectangle, new Color(1, 1, 1, alpha));
        }

    } // class TexturedRectangle
}
