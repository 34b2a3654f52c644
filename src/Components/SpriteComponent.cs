/*
 * Component that loads the named texture through the game's content manager when it is built, and
 * keeps it for the owning entity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GramMetrics;
using GramMetrics.Entities;

namespace GramMetrics.Components
{
	class SpriteComponent : RenderComponent
	{
		private Texture2D _texture;

		public SpriteComponent(Entity owner, string textureName) 
							 : base(owner) 
		{
			_texture = Game.Content.Load<Texture2D>(textureName);
		}


		public override void DrawSprites(SpriteBatch spriteBatch)
		{
		}
	}
}
