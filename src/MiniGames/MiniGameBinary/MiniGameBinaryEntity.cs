namespace GramMetrics.MiniGames.MiniGameBinary
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GramMetrics.Entities;
    using GramMetrics.States;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Binary mini game: three stages of four target numbers each, shown on five digit cards;
    /// tracks first-try and wrong-answer counts and writes them to logs when it dies.
    /// </summary>
    class MiniGameBinaryEntity : Entity, IDoneButtonDelegate
    {
        // A bit backwards of how we usually index, but makes code easier to read IMO
        // 0 = 1 number, 1 = 2 numbers, 2 = 3 numbers
        /// <summary>
        /// The number of stages of the game
        /// </summary>
        private static readonly int NUM_STAGES = 3;

        /// <summary>
        /// Whether the dots shown in the stage
        /// </summary>
        private static readonly bool[] _showDotsInStage = new bool[] { true, true, false };

        /// <summary>
        /// Whether the 1's and 0's should shown in the stage, and thus whether they will be clickable
        /// </summary>
        private static readonly bool[] _showOnesZerosInStage = new bool[] { false, true, true };

        // Prefixes and suffixes
        /// <summary>
        /// The string separating the prefix from the number in the instructions for stage 1
        /// </summary>
        private static readonly string _stage1InstructionsPrefix = "Click the dots to flip the bits until exactly ";

        /// <summary>
        /// The string separating the number from the suffix in the instructions for stage 1
        /// </summary>
        private static readonly string _stage1InstructionsSuffix = " dots are showing.";

        /// <summary>
        /// The string separating the prefix from the number in the instructions for stage 2
        /// </summary>
        private static readonly string _stage2InstructionsPrefix = "Click the dots or the numbers to flip the bits until exactly ";

        /// <summary>
        /// The string separating the number from the suffix in the instructions for stage 2
        /// </summary>
        private static readonly string _stage2InstructionsSuffix = " dots are showing.  The 1's and 0's make up the binary number.";

        /// <summary>
        /// The string separating the prefix from the number in the instructions for stage 3
        /// </summary>
        private static readonly string _stage3InstructionsPrefix = "Click the numbers to flip the bits until the binary number for ";

        /// <summary>
        /// The string separating the number from the suffix in the instructions for stage 3
        /// </summary>
        private static readonly string _stage3InstructionsSuffix = " is showing.";

        /// <summary>
        /// The strings separating the prefix from the number in the instructions, per stage
        /// </summary>
        private static readonly string[] _stageInstructionPrefixes = new string[]
                                                                   {
                                                                      _stage1InstructionsPrefix,
                                                                      _stage2InstructionsPrefix,
                                                                      _stage3InstructionsPrefix,
                                                                   };

        /// <summary>
        /// The strings separating the number from the suffix in the instructions, per stage
        /// </summary>
        private static readonly string[] _stageInstructionSuffixes = new string[]
                                                                 {
                                                                   _stage1InstructionsSuffix,
                                                                   _stage2InstructionsSuffix,
                                                                   _stage3InstructionsSuffix,
                                                                 };



        // Number of numbers to appear before advancing
        /// <summary>
        /// The number of numbers the user has to click through to succeed at stage 1
        /// </summary>
        private static readonly int NUM_STAGE_1_NUMBERS = 4;
        /// <summary>
        /// The number of numbers the user has to click through to succeed at stage 2
        /// </summary>
        private static readonly int NUM_STAGE_2_NUMBERS = 4;
        /// <summary>
        /// The number of numbers the user has to click through to succeed at stage 3
        /// </summary>
        private static readonly int NUM_STAGE_3_NUMBERS = 4;

        /// <summary>
        /// A list of the number of numbers the user has to click through for each stage, put together for convenience 
        /// </summary>
        private static readonly int[] NUM_STAGE_NUMBERS = new int[] { NUM_STAGE_1_NUMBERS, NUM_STAGE_2_NUMBERS, NUM_STAGE_3_NUMBERS };

        /// <summary>
        /// Number of cards, each one corresponding to a digit in the binary number
        /// </summary>
        private const int NUM_CARDS = 5;

        /// <summary>
        /// An array for the numbers to get to in stage 1
        /// </summary>
        protected int[] _stage1Numbers;

        /// <summary>
        /// An array for the numbers to get to in stage 2
        /// </summary>
        protected int[] _stage2Numbers;


        /// <summary>
        /// An array for the numbers to get to in stage 3
        /// </summary>
        protected int[] _stage3Numbers;


        /// <summary>
        /// The numbers to get to, per stage
        /// </summary>
        protected int[][] _stageNumbers;

        /// <summary>
        /// The current stage-- 0 is stage 1 (4 numbers)
        /// </summary>
        protected int _currentStage;

        /// <summary>
        /// The index of the number the user is on within the current stage.
        /// </summary>
        protected int _currentSubStage;

        /// <summary>
        /// The binary card visualizations.
        /// </summary>
        protected List<BinaryDigitCard> _listOfCards;

        /// <summary>
        /// The largest number the cards can show, in decimal.
        /// </summary>
        protected int _maxDecimalNumber;

        /// <summary>
        /// Instructions for the user.
        /// </summary>
        protected MessageEntity _currentInstructions;

        /// <summary>
        /// The number the user is showing, in decimal. 
        /// </summary>
        protected int _currentNumberInDecimal;

        /// <summary>
        /// The done button.
        /// </summary>
        protected DoneButtonEntity _doneButton;

        /*
         * User statistics
         */

        /// <summary>
        /// How many times did you solve the problem for each stage correctly on the first try
        /// </summary>
        protected int[] _numCorrectFirstTryInStage;

        /// <summary>
        /// Total number of incorrect attempts for each stage
        /// </summary>
        protected int[] _numIncorrectInStage;


        /*
         * Stage-specific user statistics
         */

        /// <summary>
        /// Stage 1, incorrect attempts
        /// </summary>
        protected int[] _incorrectAttemptsStage1;

        /// <summary>
        /// Stage 2, incorrect attempts
        /// </summary>
        protected int[] _incorrectAttemptsStage2;


        /// <summary>
        /// Stage 3, incorrect attempts
        /// </summary>
        protected int[] _incorrectAttemptsStage3;

        /// <summary>
        /// All incorrect attempts per game stage and sub-stage
        /// </summary>
        protected int[][] _incorrectAttempts;

        /// <summary>
        /// Check if game ended
        /// </summary>
        protected bool _gameActive;

        /// <summary>
        /// Set when a correct answer is checked; Think advances once the done button reaches its
        /// release animation, so the stage changes after the button feedback plays.
        /// </summary>
        protected bool _willAdvance;

        /// <summary>
        /// Main display in the main room
        /// </summary>
        protected DigitalDisplay _display;

        /// <summary>
        /// The number the user has to show for the current stage and sub-stage.
        /// </summary>
        internal int CurrentStageSolution
        {
            // Valid only while _currentStage is below NUM_STAGES; after the last stage this would
            // index past the array.
            get { return _stageNumbers[_currentStage][_currentSubStage]; }
        }


        /// <summary>
        /// Main constructor for the game
        /// </summary>
        /// <param name="game">A reference to the world.</param>
        /// <param name="state">The game state.</param>
        internal MiniGameBinaryEntity(GramGame game, MiniGameState state)
            : base(game, state)
        {
            _currentStage = _currentSubStage = 0;

            _listOfCards = new List<BinaryDigitCard>();

            _gameActive = true;

            _willAdvance = false;

            _numCorrectFirstTryInStage = new int[NUM_STAGES];
            _numIncorrectInStage = new int[NUM_STAGES];

            _incorrectAttemptsStage1 = new int[NUM_STAGE_1_NUMBERS];
            _incorrectAttemptsStage2 = new int[NUM_STAGE_2_NUMBERS];
            _incorrectAttemptsStage3 = new int[NUM_STAGE_3_NUMBERS];

            _incorrectAttempts = new int[][] { _incorrectAttemptsStage1, _incorrectAttemptsStage2, _incorrectAttemptsStage3 };


            // Sum of all card values, 16+8+4+2+1 = 31 for five cards.
            for (int i = 0; i < NUM_CARDS; i++)
            {
                _maxDecimalNumber += (int)Math.Pow(2, NUM_CARDS - i - 1);
            }

            // Cards start with all dots showing, so the shown number starts at the maximum, 31.
            _currentNumberInDecimal = _maxDecimalNumber;
            SpriteEntity background = new SpriteEntity(Game, state, "Textures\\binary\\BinaryBckgrnd2", Vector2.Zero, game.Window.ClientBounds.Width, game.Window.ClientBounds.Height);
            SpriteEntity holders = new SpriteEntity(Game, state, "Textures\\binary\\BinaryHolders1", Vector2.Zero, game.Window.ClientBounds.Width, game.Window.ClientBounds.Height);

            State.AddEntity(background);
            State.AddEntity(holders);

            

            RandomizeStageNumbers();

            // Size of BinaryDigitCard
            int dimension = 128;
            

            // Create each BinaryDigitCard and add it to the state
            for (int i = 0; i < NUM_CARDS; i++)
            {
                // Card i has value 2^(4-i), so the leftmost is 16 and the rightmost 1; texture
                // numbers count down from 5 to 1.
                BinaryDigitCard card = new BinaryDigitCard(
                    game,
                    state,
                    "Textures\\binary\\binarybutton" + (NUM_CARDS - i),
                    new Vector2(40 + 150 * i, 50),
                    (int)Math.Pow(2, NUM_CARDS - i - 1),
                    this,
                    dimension,
                    dimension);

                _listOfCards.Add(card);
                State.AddEntity(card);
            }

            // Add the done button
            int buttonDimension = 110;
            // Horizontally centred with a small right nudge of one 120th of the window width; one
            // sixth of the height sits below it.
            Vector2 buttonLocation = new Vector2(game.Window.ClientBounds.Width / 2 - buttonDimension / 2 + game.Window.ClientBounds.Width / 120,
                                                     game.Window.ClientBounds.Height - buttonDimension - game.Window.ClientBounds.Height / 6);
            _doneButton = new DoneButtonEntity(Game, state, buttonLocation, this, buttonDimension, buttonDimension, "Textures\\binary\\binarybuttonanim1");
            State.AddEntity(_doneButton);

            // Rows of the 256px sprite sheet: press, release, green, red, in that order by row
            // offset.
            _doneButton.AddAnimation("onpress", 1280, 256, 5, 0, 0 * 256, 30, false);
            _doneButton.AddAnimation("onrelease", 1280, 256, 5, 0, 1 * 256, 30, false);
            _doneButton.AddAnimation("ongreen", 256, 256, 1, 0, 2 * 256, 1f, false);
            _doneButton.AddAnimation("onred", 256, 256, 1, 0, 3 * 256, 1f, false);

            _doneButton.StopAnimation();

            _display = new DigitalDisplay(State, new Vector2(155, buttonLocation.Y + 20));
            _display.Value = CurrentStageSolution;

            State.AddEntity(_display);

            // Need at least 1 circle initially
            ChangeInstructions();
            ChangeCardVisibility(_showDotsInStage[_currentStage], _showOnesZerosInStage[_currentStage]);

            RobotAdvisor bot = new RobotAdvisor(State, "Hi there. I'm currently in powered down state. Can you enter the unlock codes to reset my circuits?", RobotAdvisorMood.Sad);
            State.AddEntity(bot);
        }

        /// <summary>
        /// Randomize the numbers in _stage1Numbers, _stage2Numbers, and _stage3Numbers, and place them in the overarching array (_stageNumbers).
        /// </summary>
        protected void RandomizeStageNumbers()
        {
            // First, create a shuffled list of the 30 numbers from 2 to 31
            List<int> list = Enumerable.Range(2, 30).OrderBy(a => Guid.NewGuid()).ToList();

            // now take the first numbers for stage 1, then the next ones for each following stage...
            _stage1Numbers = list.Take(NUM_STAGE_1_NUMBERS).ToArray();
            // Targets come from one shuffled list of 2 to 31, so no number repeats across stages;
            // 12 of the 30 are used.
            _stage2Numbers = list.Skip(NUM_STAGE_1_NUMBERS).Take(NUM_STAGE_2_NUMBERS).ToArray();
            _stage3Numbers = list.Skip(NUM_STAGE_1_NUMBERS + NUM_STAGE_2_NUMBERS).Take(NUM_STAGE_3_NUMBERS).ToArray();

            // ...and finally, put them into the stage collection.
            _stageNumbers = new int[][] { _stage1Numbers, _stage2Numbers, _stage3Numbers };
        }

        /// <summary>
        /// Changes the instructions, if the game is active.
        /// </summary>
        protected void ChangeInstructions()
        {
            // Nothing to change once the game has ended
            if ( !_gameActive )
                return;


            // The old message is removed before the new one is added so only one set of
            // instructions is ever shown.
            if (_currentInstructions != null)
                _currentInstructions.Die();

            _currentInstructions = new MessageEntity(
                Game,
                State,
                _stageInstructionPrefixes[_currentStage] + _stageNumbers[_currentStage][_currentSubStage] + _stageInstructionSuffixes[_currentStage],
                new Vector2(50, Game.Window.ClientBounds.Height - 70),
                Game.Window.ClientBounds.Width-80);
            _currentInstructions.SetBorderWidth(3);
            _currentInstructions.Padding = 10;
            State.AddEntity(_currentInstructions);
        }


        /// <summary>
        /// Changes the binary digit value.
        /// </summary>
        /// <param name="card">The card.</param>
        internal void BinaryDigitValueChanged(BinaryDigitCard card)
        {
            if (!_gameActive)
                return;

            // Flipping a dots-down card turns its dots up and adds its value; flipping a dots-up
            // card subtracts it. The sum is updated before FlipCard changes DotsFaceUp.
            if (!card.DotsFaceUp)
            {
                _currentNumberInDecimal = _currentNumberInDecimal + card.CardValue;                    
            }
            else
            {
                _currentNumberInDecimal = _currentNumberInDecimal - card.CardValue;   
            }
            card.FlipCard();
        }

        /// <summary>
        /// Called by the BinaryDigitCard objects to change their visibility when a stage is advance.
        /// </summary>
        /// <param name="cardVisible">Whether to show the dots or not</param>
        /// <param name="digitVisible">Whether to show 1's and 0's or not</param>
        internal void ChangeCardVisibility(Boolean cardVisible, Boolean digitVisible)
        {
            _listOfCards.ForEach(card => card.SetVisibility(cardVisible, digitVisible));
        }

        /// <summary>
        /// A implementation of the done button's action.
        /// Checks if the user-entered answer is correct, and sets the done button to green or red depending
        /// on whether it was or not.
        /// </summary>
        void IDoneButtonDelegate.CheckAnswer()
        {
            // If the game isn't running, we don't want to uselessly compute.
            if (!_gameActive)
                return;

            // A correct answer counts as first try only if this sub-stage has no wrong attempts
            // recorded.
            if (_currentNumberInDecimal == CurrentStageSolution)
            {
                _doneButton.IsCorrect = true;


                // No wrong attempts, so their first try was correct
                if (_incorrectAttempts[_currentStage][_currentSubStage] <= 0)
                {
                    _numCorrectFirstTryInStage[_currentStage]++;
                }

                _willAdvance = true;
            }
            else
            {
                _doneButton.IsCorrect = false;
                // Track statistics for when the user is wrong
                _numIncorrectInStage[_currentStage]++;
                _incorrectAttempts[_currentStage][_currentSubStage]++;
            }

        }

        /// <summary>
        /// Advances the stage.
        /// </summary>
        protected void AdvanceStage()
        {
            // Don't advance if game is done
            if (!_gameActive)
                return;


            bool gameOver = false;

            // Cards are reset below to all dots showing, so the shown number goes back to the
            // maximum to match.
            _currentNumberInDecimal = _maxDecimalNumber;
            _currentSubStage++;

            // Out of sub-stages
            if (_currentSubStage >= _stageNumbers[_currentStage].Length)
            {
                // Create a message for bot saying great work, show her an optional message based on stage
                String dialog = String.Empty;
                // The last stage gets an empty dialog message when it is completed.
                if (_currentStage == 0)
                {
                    dialog = "Great work! That's the first unlock code. Now see if you can get the next one. See those sequence bits?";
                }
                else if (_currentStage == 1)
                {
                    dialog = "Great work! Now onto the last unlock sequence. This one only has the sequence bits.";
                }
            
                RobotAdvisor bot = new RobotAdvisor(State, dialog, RobotAdvisorMood.Happy);
                State.AddEntity(bot);

                // Now change to new stage
                _currentSubStage = 0;
                _currentStage++;

                // no more stages to advance to?
                if (_currentStage >= _stageNumbers.Length)
                {
                    gameOver = true;
                }
            }

            // End of game
            if (gameOver)
            {
                FinishGame();
                return;
            }

            // Display new stage
            _display.Value = CurrentStageSolution;

            // Change to next instruction set
            ChangeInstructions();

            // Reset card flip states and show only dots on new stage
            foreach (BinaryDigitCard card in _listOfCards)
            {
                card.ResetCard();
            }
            ChangeCardVisibility(_showDotsInStage[_currentStage], _showOnesZerosInStage[_currentStage]);
        }

        /// <summary>
        /// Finishes the game.
        /// </summary>
        protected void FinishGame()
        {
            // Cleared first so ChangeInstructions, CheckAnswer and card clicks ignore further
            // input during teardown.
            _gameActive = false;
            _display.Value = 0;

            // Kill everything displaying this mini game.
            foreach (BinaryDigitCard card in _listOfCards)
            {
                card.Die();
            }

            if (_currentInstructions != null)
                _currentInstructions.Die();

            _doneButton.Die();

            Die();
        }

        protected override void Think(GameTime gameTime)
        {
            if (_doneButton.IsCorrect && _doneButton.CurrentAnimation == "onrelease" && _willAdvance)
            {
                _willAdvance = false;
                AdvanceStage();
            }
        }

        /// <summary>
        /// Sends player to the next state.
        /// </summary>
        public override void Die()
        {
            base.Die();


            // Total milliseconds since the state began; Minutes drops whole hours, so play over an
            // hour is logged short.
            TimeSpan timespan = new TimeSpan(0, 0, 0, 0, (int)State.MilliSecondsSinceStateStart);

            Game.GameStats["binary-timeSpentMinutes"] = timespan.Minutes;
            Game.GameStats["binary-timeSpentSeconds"] = timespan.Seconds;

            // Determine various game statistics and dump into the game statistics, which should be recored end-game
            int totalCorrectFirstTry = 0;
            int totalIncorrect = 0;
            int numQuestions = 0;
            for (int i = 0; i < NUM_STAGES; i++)
            {
                Game.GameStats["binary-numCorrectFirstTry-" + (i + 1)] = _numCorrectFirstTryInStage[i];
                Game.GameStats["binary-numIncorrect-" + (i + 1)] = _numIncorrectInStage[i];

                totalCorrectFirstTry += _numCorrectFirstTryInStage[i];
                totalIncorrect += _numIncorrectInStage[i];

                numQuestions += NUM_STAGE_NUMBERS[i];
            }

            Game.GameStats["binary-numQuestions"] = numQuestions;
            Game.GameStats["binary-totalCorrectFirstTry"] = totalCorrectFirstTry;
            Game.GameStats["binary-totalIncorrect"] = totalIncorrect;

            PrintGameStatsToFile();

            // When this mini game's state is on top it transitions away; otherwise the next state
            // is pushed over the current top.
            if (Game.TopState == State)
            {
                Game.TransitionTo(new AfterBinaryBeforeGraphColoring());
                return;
            }

            // Put new state on top of the current top state
            Game.PushState(new AfterBinaryBeforeGraphColoring());

       
        }


        /// <summary>
        /// Appends a readable block to BinaryMiniGame.txt and CSV rows to BinaryMiniGame.csv in the
        /// working directory; both files build up across runs.
        /// </summary>
        protected void PrintGameStatsToFile()
        {
            using System.IO.StreamWriter file = System.IO.File.AppendText("BinaryMiniGame.txt");
            using System.IO.StreamWriter csvFile = System.IO.File.AppendText("BinaryMiniGame.csv");

            file.WriteLine("-------------------------------");
            file.WriteLine("Timestamp : {0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
            file.WriteLine("Total time played : {0} min {1} sec", Game.GameStats["binary-timeSpentMinutes"], Game.GameStats["binary-timeSpentSeconds"]);


            // Fractional minutes, e.g. 3 min 30 sec gives 3.5.
            double timeInMinutes = Convert.ToDouble(Game.GameStats["binary-timeSpentMinutes"]) + Convert.ToDouble(Game.GameStats["binary-timeSpentSeconds"])/60.0;

            // The summary row leaves the first column blank and fills time, date and minutes, with
            // empty columns after; stage rows fill the later columns.
            csvFile.WriteLine(",{0},{1},{2},,,", DateTime.Now.ToString("H:mm"), DateTime.Now.ToString("d/M/yyyy"), Math.Round(timeInMinutes, 2).ToString(System.Globalization.CultureInfo.InvariantCulture));

            for (int i = 0; i < NUM_STAGES; i++)
            {
                file.WriteLine("Stage " + (i + 1) + ":");

                String appendString = " numbers with";
                if (_showOnesZerosInStage[i])
                {
                    if (_showDotsInStage[i])
                        appendString += " dots and binary digits";
                    else
                        appendString += " binary digits";
                }
                else
                {
                    appendString += " dots";
                }

                file.WriteLine("\t" + NUM_STAGE_NUMBERS[i] + appendString);

                file.WriteLine("\tNumber correct first try : {0}", Game.GameStats["binary-numCorrectFirstTry-" + (i + 1)]);
                file.WriteLine("\tNumber incorrect attempts : {0}", Game.GameStats["binary-numIncorrect-" + (i + 1)]);

                // Each "," moves to the next column; each line is a new record
                csvFile.WriteLine("Stage{0},,,,{1},{2},{3}", i + 1, NUM_STAGE_NUMBERS[i], Game.GameStats["binary-numCorrectFirstTry-" + (i + 1)], Game.GameStats["binary-numIncorrect-" + (i + 1)]);
            }

            file.WriteLine("-------------------------------\n");

            file.Flush();
            file.Close();
            
            csvFile.Flush();
            csvFile.Close();
        }
    }
}
