/*
 * Builds the closing cutscene after the graph-coloring mini-game as a chain of four modal dialogue
 * boxes over the Grandma's-house scene. The shoe-shiner gives a centred explanation, then the
 * player and Gram alternate in bottom-anchored full-width boxes. Only the first box is added.
 * Clicks follow the NextMessageOnClick links, and the last box raises OnLastClick. NextState then
 * yields the end-of-game state.
 */
using GramMetrics.Entities;
using GramMetrics.Components;
using GramMetrics.MiniGames.MiniGameGraphColoring;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GramMetrics.States
{
	class AfterGraphColoringBeforeEnd : GrandmasHouseState
	{

		internal AfterGraphColoringBeforeEnd()
		{
			// The width centres the first box (x = width/2 - 350 for a 700-wide box) and sizes the
			// others to the width minus two margins.
			int width = GramGame.Instance.Window.ClientBounds.Width;

			// Both speakers get an empty NameText.
			string firstNameText = "";
			string secondNameText = "";

			SpriteEntity avatarSprite1 = new SpriteEntity(GramGame.Instance, this, "Textures\\Avatars\\Player");
		    SpriteEntity avatarSprite2 = new SpriteEntity(GramGame.Instance, this, "Textures\\Avatars\\Gram");
			avatarSprite1.Scale = new Vector2(0.3f,0.3f);
			avatarSprite2.Scale = new Vector2(0.3f,0.3f);

			// This avatar is an entity of its own, separate from the shoe-shiner placed in the
			// scene below.
			SpriteEntity shoeShinerAvatar = new SpriteEntity(GramGame.Instance, this, "Textures\\shoeshiner - happy2left");
			
			// The first box sits 100 pixels above the vertical centre; with a 600-high game area
			// its top edge is at y = 200.
			MessageEntity message1 = new MessageEntity(Game, this,
			        	"All done! Did you notice that you never needed more than four colors to fill in a floor map, no matter how complicated it was? In computer science, this is known as the four color theorem and applies to all kinds of maps,not just floor plans.  Could you tell what kinds of floor plans need fewer than four colors?",
			        	new Vector2(width/2 - 350,Game.Height/2 - 100), 700);
			message1.Modal = true;
			message1.SetCharacterAvatar(shoeShinerAvatar);
			message1.ForceHeightToAvatar(true);
			// The maximum DrawOrder places the dialogue after the scene sprites, which use 0 and
			// 1.
			message1.DrawOrder = int.MaxValue;

			// The box starts at the margin. AdjustToBottom is called once the avatar and the
			// forced height are in place.
			MessageEntity message2 = new MessageEntity(Game, this,
						"Look Gram! He's already starting to clean!",
						new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message2.NameText = firstNameText;
		    // AvatarOnLeft is set only for the player's lines.
		    message2.AvatarOnLeft = true;
			message2.Modal = true;
			message2.SetCharacterAvatar(avatarSprite1);
			message2.ForceHeightToAvatar(true);
			message2.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message2.DrawOrder = int.MaxValue;

			MessageEntity message3 = new MessageEntity(Game, this,
						"Dear granddaughter, if this is the kind of thing you have in mind for me so I can stay at home, then...",
						new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message3.NameText = secondNameText;
			message3.Modal = true;
			message3.SetCharacterAvatar(avatarSprite2);
			message3.ForceHeightToAvatar(true);
			message3.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message3.DrawOrder = int.MaxValue;

			MessageEntity message4 = new MessageEntity(Game, this,
			        	"...everything is going to be just fine, Gram...  Just fine...",
			        	new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message4.NameText = firstNameText;
		    message4.AvatarOnLeft = true;
			message4.Modal = true;
			message4.SetCharacterAvatar(avatarSprite1);
			message4.ForceHeightToAvatar(true);
			message4.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message4.DrawOrder = int.MaxValue;

			// The chain is one-way: message1 leads to message2, then message3, then message4.
			message1.NextMessageOnClick = message2;
			message2.NextMessageOnClick = message3;
			message3.NextMessageOnClick = message4;
			// Only message4 raises OnLastClick, so the state moves on only after all four boxes
			// have been clicked.
			message4.OnLastClick += OnLastClick;

			// Only message1 is added; the rest are reached through the chain.
			AddEntity(message1);
			
			// The chair and shoe-shiner are at fixed pixel positions at half scale; the chair's
			// DrawOrder of 1 orders it after the shoe-shiner's 0.
			SpriteEntity grandmaChair = new SpriteEntity(Game, this, "Textures\\GramsHouse\\grandmaChair" , new Vector2( 450.0f, 190.0f));
			grandmaChair.DrawOrder = 1;
			grandmaChair.Scale = new Vector2(0.5f, 0.5f);
			AddEntity(grandmaChair);			

			SpriteEntity shoeShiner = new SpriteEntity(Game, this, "Textures\\shoeshiner - happy2left" , new Vector2( 370.0f, 280.0f));
			shoeShiner.DrawOrder = 0;
			shoeShiner.Scale = new Vector2(0.5f, 0.5f);
			AddEntity(shoeShiner);			
		}

		protected override State NextState()
		{
			// A fresh EndOfGameState is built here, so its constructor reads the game stats at
			// this point.
			return new EndOfGameState();
		}
	}




}
