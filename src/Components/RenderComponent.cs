/*
 * Base for components that draw, with the two message keys that entities broadcast to them;
 * SpriteEntity.Draw sends MDraw, and both virtual hooks do nothing unless overridden.
 */
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.Components
{
    abstract class RenderComponent : Component
    {
        public static readonly Message MDraw = new Message(typeof(RenderComponent), "Draw");
        public static readonly Message MDrawSprites = new Message(typeof(RenderComponent), "DrawSprites");
        public RenderComponent(GramMetrics.Entities.Entity owner) : base(owner) { }
        public virtual void Draw() { }
        public virtual void DrawSprites(SpriteBatch spriteBatch) { }
    }
}
