/*
 * Builds the cutscene between the binary and graph-coloring mini-games as a chain of modal
 * dialogue boxes over a fixed Grandma's-house scene. The shoe-shiner speaks first in a centred
 * box, then the player and Gram alternate in full-width boxes anchored to the bottom. Only the
 * first box is added to the state. Each click moves along the NextMessageOnClick links, and a
 * click on the last box raises the state's OnLastClick handler. NextState supplies the follow-up:
 * a mini-game state hosting the graph-coloring entity.
 */
using GramMetrics.Entities;
using GramMetrics.Components;
using GramMetrics.MiniGames.MiniGameGraphColoring;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GramMetrics.States
{
	class AfterBinaryBeforeGraphColoring : GrandmasHouseState
	{

		internal AfterBinaryBeforeGraphColoring()
		{
			// The window width is used two ways: it centres the 700-wide first box (for example,
			// 1024 gives x = 162, spanning 162 to 862), and it sizes the other boxes to the width
			// minus one margin on each side.
			int width = GramGame.Instance.Window.ClientBounds.Width;

			// These empty strings are assigned as NameText on every player and Gram message, so
			// both speakers get the same (empty) name label.
			string firstNameText = "";
			string secondNameText = "";

			// One avatar entity per speaker is shared by all of that speaker's messages, scaled to
			// 30%.
			SpriteEntity avatarSprite1 = new SpriteEntity(GramGame.Instance, this, "Textures\\Avatars\\Player");
		    SpriteEntity avatarSprite2 = new SpriteEntity(GramGame.Instance, this, "Textures\\Avatars\\Gram");
			avatarSprite1.Scale = new Vector2(0.3f,0.3f);
			avatarSprite2.Scale = new Vector2(0.3f,0.3f);

			// This is a separate entity from the on-scene shoeShiner sprite below, although it
			// uses the same texture, so the message owns its own avatar instance.
			SpriteEntity shoeShinerAvatar = new SpriteEntity(GramGame.Instance, this, "Textures\\shoeshiner - happy2left");
			
			// The first box is offset from the window centre by half its 700 width and by 100 up;
			// with a 1024x768 window it sits at (162, 284).
			MessageEntity message1 = new MessageEntity(Game, this,
			        	"Looks like I remembered my binary numbers after all! Each 1 is like a digit in the number system we're used to, except it's worth 1, 2, 4, 8, and 16 instead of 1, 10, 100, 1000, and 10000.",
			        	new Vector2(width/2 - 350,Game.Height/2 - 100), 700);
			message1.Modal = true;
			message1.SetCharacterAvatar(shoeShinerAvatar);
			message1.ForceHeightToAvatar(true);
			// int.MaxValue puts the dialogue after every scene sprite when ordered by DrawOrder;
			// the chair uses 1 and the shoe-shiner uses 0.
			message1.DrawOrder = int.MaxValue;

			// Bottom-anchored boxes start at the top-left margin. AdjustToBottom is applied last,
			// after the avatar and forced height are set.
			MessageEntity message2 = new MessageEntity(Game, this,
						"Check it out Gram! It's coming to life!",
						new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message2.NameText = firstNameText;
		    // Only the player's messages set AvatarOnLeft; Gram's messages leave it at its
		    // default.
		    message2.AvatarOnLeft = true;
			message2.Modal = true;
			message2.SetCharacterAvatar(avatarSprite1);
			message2.ForceHeightToAvatar(true);
			message2.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message2.DrawOrder = int.MaxValue;

			MessageEntity message3 = new MessageEntity(Game, this,
						"It's actually kind of cute.",
						new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message3.NameText = secondNameText;
			message3.Modal = true;
			message3.SetCharacterAvatar(avatarSprite2);
			message3.ForceHeightToAvatar(true);
			message3.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message3.DrawOrder = int.MaxValue;

			MessageEntity message4 = new MessageEntity(Game, this,
			        	"Now we just have to configure it.  It needs to know where one room ends and another begins so it can clean one room at a time.",
			        	new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message4.NameText = firstNameText;
		    message4.AvatarOnLeft = true;
			message4.Modal = true;
			message4.SetCharacterAvatar(avatarSprite1);
			message4.ForceHeightToAvatar(true);
			message4.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message4.DrawOrder = int.MaxValue;

			MessageEntity message5 = new MessageEntity(Game, this,
			        	"I guess that way I won't have to get it to do the whole house at once.",
			        	new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message5.NameText = secondNameText;
			message5.Modal = true;
			message5.SetCharacterAvatar(avatarSprite2);
			message5.ForceHeightToAvatar(true);
			message5.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message5.DrawOrder = int.MaxValue;

			MessageEntity message6 = new MessageEntity(Game, this,
			        	"Exactly! So to set it up, we have to train it on a few sample floor plans.  The only trick is that we should use as few colors as possible to mark the different rooms.",
			        	new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message6.NameText = firstNameText;
		    message6.AvatarOnLeft = true;
			message6.Modal = true;
			message6.SetCharacterAvatar(avatarSprite1);
			message6.ForceHeightToAvatar(true);
			message6.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message6.DrawOrder = int.MaxValue;

			// These links form a one-way chain of six messages, and clicking any box except the
			// last opens the next one.
			message1.NextMessageOnClick = message2;
			message2.NextMessageOnClick = message3;
			message3.NextMessageOnClick = message4;
			message4.NextMessageOnClick = message5;
			message5.NextMessageOnClick = message6;
			// Only the final message raises OnLastClick, so the state ends once the whole
			// conversation has been clicked through.
			message6.OnLastClick += OnLastClick;

			// Only the head of the chain is added here; the later messages are reached through the
			// links.
			AddEntity(message1);
			
			// The scene sprites use fixed pixel positions at half scale, so they do not move with
			// the window size the way the messages do.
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
			// The mini-game entity receives the new state as its owner before the state is
			// returned.
			MiniGameState mg = new MiniGameState();
			mg.MainEntity = new MiniGameGraphColoringEntity(Game, mg);
			return mg;
		}
	}


}
