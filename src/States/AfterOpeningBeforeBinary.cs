/*
 * Builds the opening cutscene that leads into the binary mini-game as five modal dialogue boxes in
 * which the player and Gram alternate, shown over the Grandma's-house scene. Every box spans the
 * window width minus a margin on each side and is anchored to the bottom. Only the first box is
 * added to the state, and each click follows the NextMessageOnClick links. The last box raises
 * OnLastClick, and NextState returns a mini-game state hosting the binary entity.
 */
using GramMetrics.Entities;
using GramMetrics.Components;
using GramMetrics.MiniGames.MiniGameBinary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GramMetrics.States
{
	class AfterOpeningBeforeBinary : GrandmasHouseState
	{

        public AfterOpeningBeforeBinary() 
		{
			// The window width sets each box's width: for 1024 it is 1024 minus twice
			// MESSAGE_DISTANCE_FROM_EDGES.
			int width = GramGame.Instance.Window.ClientBounds.Width;

			// These empty strings become the NameText of every message, so the name label is empty
			// for both speakers.
			string firstNameText = "";
			string secondNameText = "";

			// Each speaker's avatar entity is shared by all of that speaker's messages and drawn
			// at 30% scale.
			SpriteEntity avatarSprite1 = new SpriteEntity(GramGame.Instance, this, "Textures\\Avatars\\Player");
		    SpriteEntity avatarSprite2 = new SpriteEntity(GramGame.Instance, this, "Textures\\Avatars\\Gram");
			avatarSprite1.Scale = new Vector2(0.3f,0.3f);
			avatarSprite2.Scale = new Vector2(0.3f,0.3f);

			// Unlike the later cutscenes, this one has no centred shoe-shiner box; the player
			// opens the conversation.
			MessageEntity message1 = new MessageEntity(Game, this,
			        	"Hey Gram! Great news! Our first robot arrived in the mail today.",
			        	new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message1.NameText = firstNameText;
		    // AvatarOnLeft is set on the player's messages only; Gram's messages keep the default
		    // side.
		    message1.AvatarOnLeft = true;
			message1.Modal = true;
			message1.SetCharacterAvatar(avatarSprite1);
			message1.ForceHeightToAvatar(true);
			// The box is first placed at the top-left margin, then anchored to the bottom with the
			// same margin after its avatar height is forced.
			message1.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			// The maximum DrawOrder orders the dialogue after the scene sprites, which use 0 and
			// 1.
			message1.DrawOrder = int.MaxValue;

			MessageEntity message2 = new MessageEntity(Game, this,
						"That's wonderful dear. What does it do?",
						new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message2.NameText = secondNameText;
			message2.Modal = true;
			message2.SetCharacterAvatar(avatarSprite2);
			message2.ForceHeightToAvatar(true);
			message2.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message2.DrawOrder = int.MaxValue;

			MessageEntity message3 = new MessageEntity(Game, this,
			        	"Well Gram, it's going to help you keep the house clean.  I know how much you love a clean house!",
			        	new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message3.NameText = firstNameText;
		    message3.AvatarOnLeft = true;
			message3.Modal = true;
			message3.SetCharacterAvatar(avatarSprite1);
			message3.ForceHeightToAvatar(true);
			message3.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message3.DrawOrder = int.MaxValue;

			MessageEntity message4 = new MessageEntity(Game, this,
						"I always thought the neighbours were a little jealous of my humble spotless abode.",
						new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message4.NameText = secondNameText;
			message4.Modal = true;
			message4.SetCharacterAvatar(avatarSprite2);
			message4.ForceHeightToAvatar(true);
			message4.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message4.DrawOrder = int.MaxValue;

			MessageEntity message5 = new MessageEntity(Game, this,
			        	"But before we can put this little guy to use, we have to activate it.  The activation uses a binary code... hopefully I can remember how binary numbers work!",
			        	new Vector2(MESSAGE_DISTANCE_FROM_EDGES,MESSAGE_DISTANCE_FROM_EDGES), width - 2*MESSAGE_DISTANCE_FROM_EDGES);
			message5.NameText = firstNameText;
		    message5.AvatarOnLeft = true;
			message5.Modal = true;
			message5.SetCharacterAvatar(avatarSprite1);
			message5.ForceHeightToAvatar(true);
			message5.AdjustToBottom(MESSAGE_DISTANCE_FROM_EDGES);
			message5.DrawOrder = int.MaxValue;

			// The links form a one-way chain of five messages; each click on a box opens the next
			// one.
			message1.NextMessageOnClick = message2;
			message2.NextMessageOnClick = message3;
			message3.NextMessageOnClick = message4;
			message4.NextMessageOnClick = message5;
			// Only the fifth message raises OnLastClick, so the state ends after the whole
			// exchange has been clicked through.
			message5.OnLastClick += OnLastClick;

			// Only message1 is added to the state; the others appear through the chain.
			AddEntity(message1);
			
			// The scene sprites are placed at fixed pixel positions at half scale and do not
			// follow the window size.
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
			// The binary entity is given the new state as its owner before that state is returned.
			MiniGameState mg = new MiniGameState();
			mg.MainEntity = new MiniGameBinaryEntity(Game, mg);
			return mg;
		}
	}


}
