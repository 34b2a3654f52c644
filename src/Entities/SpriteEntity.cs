/*
 * Entity drawn as one texture stretched to fill its rectangle, which also holds its position and
 * serves as its click area. The texture is loaded from the content pipeline by asset name, or is a
 * 1x1 texture filled with a solid colour. With an empty name there is no texture, and nothing is
 * drawn. DrawSprites stretches the texture to the rectangle's size and then multiplies by the
 * extra Scale factor. Only the solid-colour texture belongs to the entity and is disposed when it
 * dies.
 */
using GramMetrics.Components;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace GramMetrics.Entities
{
    class SpriteEntity : Entity
    {

        #region Attributes

        protected Texture2D _texture;
        protected Rectangle _rect;
        private bool _ownsTexture;

        internal Vector2 Position
        {
            get { return new Vector2(_rect.X, _rect.Y); }
            // The int casts truncate fractions, so setting (10.7, 3.2) stores (10, 3).
            set { _rect.X = (int)value.X; _rect.Y = (int)value.Y; }
        }


        /// <summary>
        /// Extra multiplier applied after the texture is stretched to the rectangle; every
        /// constructor except the protected one sets it to (1, 1).
        /// </summary>
        internal Vector2 Scale { get; set; }
        internal SpriteEffects Effects { get; set; }

        internal int X { get { return _rect.X; } }
        internal int Y { get { return _rect.Y; } }
        internal virtual void SetX(int x) { _rect.X = x; }
        internal virtual void SetY(int y) { _rect.Y = y; }

        internal int Width { get { return _rect.Width; } }
        internal int Height { get { return _rect.Height; } }
        #endregion

        #region Constructors

        internal SpriteEntity()
            : this(GramGame.Instance, GramGame.Instance.TopState, "", new Vector2(0, 0))
        {
        }

        internal SpriteEntity(GramGame game, State state, string textureName)
            : this(game, state, textureName, new Vector2(0, 0))
        {
        }

        internal SpriteEntity(GramGame game, State state, string textureName, Vector2 iPosition)
            : base(game, state)
        {
            if (textureName != "")
                _texture = Game.Content.Load<Texture2D>(textureName);
            else
                _texture = null;
            // Without a texture the rectangle is 0x0; otherwise it takes the texture's own size.
            _rect = new Rectangle((int)iPosition.X, (int)iPosition.Y, _texture != null ? _texture.Width : 0, _texture != null ? _texture.Height : 0);
            Scale = new Vector2(1, 1);
        }

        internal SpriteEntity(GramGame game, State state, string textureName, Vector2 iPosition, int width, int height)
            : base(game, state)
        {
            _texture = Game.Content.Load<Texture2D>(textureName);
            _rect = new Rectangle((int)iPosition.X, (int)iPosition.Y, width, height);
            Scale = new Vector2(1, 1);
        }

        internal SpriteEntity(GramGame game, State state, Color color, Vector2 iPosition, int width, int height)
            : base(game, state)
        {
            // A 1x1 texture of the colour, which DrawSprites stretches to width by height.
            _texture = new Texture2D(GramGame.Instance.GraphicsDevice, 1, 1);
            _texture.SetData(new[] { color });
            _ownsTexture = true;
            _rect = new Rectangle((int)iPosition.X, (int)iPosition.Y, width, height);
            Scale = new Vector2(1, 1);
        }

        protected SpriteEntity(GramGame game, State state) 
            : base(game, state)
        { 
            this.State = state; 
        }

        #endregion

        #region Accessors / Overrides

        internal override bool IsClicked(int x, int y)
        {
            // Tests the rectangle alone, without Scale applied.
            return _rect.Contains(x, y);
        }

        public virtual void Draw(GameTime gameTime)
        {
            Broadcast(RenderComponent.MDraw);
        }

        public event EventHandler<EventArgs> DrawOrderChanged { add { } remove { } }

        public bool Visible { get { return true; } }

        public event EventHandler<EventArgs> VisibleChanged { add {  }  remove {  } }

        /// <summary>
        /// A solid-colour texture was made for this entity alone, so it is released when the entity
        /// dies; dead entities are no longer drawn.
        /// </summary>
        public override void Die()
        {
            base.Die();
            if (_ownsTexture)
                _texture.Dispose();
        }

        #endregion

        #region Drawing
        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (_texture == null)
                return;
            // Example: a 32x16 texture in a 64x16 rectangle gives (2, 1); with Scale (1.6, 1.4)
            // the result is (3.2, 1.4).
            Vector2 scale = new Vector2((float)_rect.Width / _texture.Width, (float)_rect.Height / _texture.Height);
            scale *= Scale;
            // The white tint leaves the texture's colours unchanged; origin, rotation and layer
            // depth are all zero.
            spriteBatch.Draw(_texture, Position, null, Color.White, 0f, new Vector2(0, 0), scale, Effects, 0f);
        }
        #endregion
    }
}
