/*
 * Shows a single modal summary box built from values in Game.GameStats: the time spent, the number
 * of questions, the first-try correct answers and the incorrect attempts for each of the two
 * mini-games. Clicking it raises OnLastClick, and NextState returns a black ToBeContinuedState.
 */
using GramMetrics.Entities;
using GramMetrics.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GramMetrics.States
{
	class EndOfGameState : GrandmasHouseState
	{

		internal EndOfGameState() : base()
		{
			
			int width = GramGame.Instance.Window.ClientBounds.Width;
			
			SpriteEntity shoeShiner = new SpriteEntity(GramGame.Instance, this, "Textures\\shoeshiner - happy2left");

			// The stats are read as objects when the state is built. String concatenation turns
			// each value into text, and a null value appears as an empty string.
			object binarySpentMin = Game.GameStats["binary-timeSpentMinutes"];
			object binarySpentSec = Game.GameStats["binary-timeSpentSeconds"];

			object graphSpentMin = Game.GameStats["graphcolor-timeSpentMinutes"];
			object graphSpentSec = Game.GameStats["graphcolor-timeSpentSeconds"];

			string binarySpent = "Total time played : "+binarySpentMin+" min "+binarySpentSec+" sec";
			string graphSpent = "Total time played : "+graphSpentMin+" min "+graphSpentSec+" sec";

			// The summary is a 700-wide box centred horizontally, placed 200 pixels above the
			// vertical centre to leave room for its many lines.
			MessageEntity message1 = new MessageEntity(Game, this,
							"Thanks for playing Gram's House! Here's how you did...\n"+
								"\n"+"~ Binary Numbers~\n"+binarySpent+"\n"+
								Game.GameStats["binary-numQuestions"]+
								" questions\n"+Game.GameStats["binary-totalCorrectFirstTry"]+
								" correct first try\n"+Game.GameStats["binary-totalIncorrect"]+
								" incorrect attempts\n"+"\n"+"~ Graph Coloring ~\n"+
								graphSpent+"\n"+Game.GameStats["graphcolor-numQuestions"]+
								" questions\n"+Game.GameStats["graphcolor-numCorrect"]+
								" correct first try\n"+Game.GameStats["graphcolor-numIncorrect"]+
								" incorrect attempts\n",
							new Vector2(width/2 - 350,Game.Height/2 - 200), 700);

			message1.Modal = true;
			message1.SetCharacterAvatar(shoeShiner);
			message1.ForceHeightToAvatar(true);
			message1.DrawOrder = int.MaxValue;
			// Only this one message ends the state; there is no chain.
			message1.OnLastClick += OnLastClick;
			AddEntity(message1);

		}

		protected override State NextState()
		{
			return new ToBeContinuedState(Color.Black);
		}

	
	}
}
