/*
 * Runs the graph-coloring mini game: the player picks a paint from five color buttons, paints the
 * rooms of a floor map, and presses a done button to have the map checked. The constructor builds
 * the buttons, background, done button and message, then shuffles five floor maps and shows the
 * first. CheckAnswer either pushes a happy RobotAdvisorState or adds a sad advisor in this state.
 * Think advances to the next map once the done button plays its release animation after a correct
 * answer. After the last map, Die records timing and attempt counts in Game.GameStats, appends
 * them to two files and moves on to AfterGraphColoringBeforeEnd.
 */
using GramMetrics.Entities;
using GramMetrics.Events;
using GramMetrics.MiniGames;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.IO;

namespace GramMetrics.MiniGames.MiniGameGraphColoring
{
    class MiniGameGraphColoringEntity : Entity, IDoneButtonDelegate
    {
        protected List<ColorButton> _colorButtons;
        protected List<FloorMap> _floorMaps;
        protected ColorButton _currentSelectedColorButton;
        /// <summary>
        /// Cleared by FinishGame. Once it is false, AdvanceStage and the advancing part of Think do
        /// nothing.
        /// </summary>
        private bool _gameActive;
        private DoneButtonEntity _doneButton;
        /// <summary>
        /// Set by a correct check and consumed by Think when it advances, so one correct answer
        /// advances exactly one map.
        /// </summary>
        private bool _willAdvance;
        /// <summary>
        /// Only the sad advisor added by a failed check is kept here, so Think can send it away
        /// when the stage advances.
        /// </summary>
        private RobotAdvisor _advisor;
        protected FloorMap _currentFloorMap;

        /// <summary>
        /// Per-map counters indexed by position in the shuffled _floorMaps list: maps solved with
        /// no earlier wrong attempt, and wrong attempts.
        /// </summary>
        protected int[] _numCorrectFirstAttempt;
        protected int[] _numIncorrectAttempts;

        private SpriteEntity _bckgrnd;

        internal Bubble CurrentBubble { get; set; }
        internal BubbleState CurrentBubbleState { get; set; }
        /// <summary>
        /// Fades out the old bubble and shows the one for the new state, and setting the state
        /// already current does nothing. Nothing and WaitForCheck have no bubble, so CurrentBubble
        /// becomes null and nothing is added.
        /// </summary>
        internal void SetBubbleState(BubbleState bubbleState)
        {
            if (CurrentBubbleState == bubbleState)
                return;

            if (CurrentBubble != null)
                CurrentBubble.Mode = BubbleMode.FadeOut;

            CurrentBubbleState = bubbleState;
            switch (CurrentBubbleState)
            {
                case BubbleState.ColorBubble:
                    CurrentBubble = new Bubble(State, new Rectangle(380, 30, 300, 100), new Vector2(950, 40), "Click one of these colors to select a paint!");
                    break;
                case BubbleState.PaintBubble:
                    CurrentBubble = new Bubble(State, new Rectangle(300, 50, 300, 200), new Vector2(200, 100), "Now paint the floor plan so no door has two neighbouring rooms with the same color. The robot needs to be able to tell the rooms apart.");
                    break;
                case BubbleState.CheckBubble:
                    CurrentBubble = new Bubble(State, new Rectangle(380, 370, 300, 100), new Vector2(950, 410), "Now check your plan by uploading it to the robot!");
                    break;
                default:
                    CurrentBubble = null;
                    return;
            }

            if (CurrentBubble != null)
                State.AddEntity(CurrentBubble);
        }
        internal enum BubbleState
        {
            Nothing,
            ColorBubble,
            PaintBubble,
            WaitForCheck,
            CheckBubble,
        }

        internal MiniGameGraphColoringEntity(GramGame game, MiniGameState state)
            : base(game, state)
        {
            // Starting from Nothing makes sure the ColorBubble call below passes the same-state
            // check.
            CurrentBubbleState = BubbleState.Nothing;
            SetBubbleState(BubbleState.ColorBubble);

            _gameActive = true;
            _willAdvance = false;
            _colorButtons = new List<ColorButton>();
            _colorButtons.Add(new ColorButton(game, state, new Vector2(690, 25), "red", this));
            _colorButtons.Add(new ColorButton(game, state, new Vector2(690, 95), "blue", this));
            _colorButtons.Add(new ColorButton(game, state, new Vector2(690, 165), "yellow", this));
            _colorButtons.Add(new ColorButton(game, state, new Vector2(690, 235), "green", this));
            _colorButtons.Add(new ColorButton(game, state, new Vector2(690, 305), "purple", this));

            // A window-sized background that ignores clicks.
            _bckgrnd = new SpriteEntity(GramGame.Instance, state, Color.WhiteSmoke, new Vector2(0, 0), GramGame.Instance.Window.ClientBounds.Width, GramGame.Instance.Window.ClientBounds.Height);
            _bckgrnd.IsClickable = false;
            State.AddEntity(_bckgrnd);
           
            foreach (ColorButton cbutton in _colorButtons)
            {
                State.AddEntity(cbutton);
            }

            int doneButtonSize = 80;
            _doneButton = new DoneButtonEntity(Game, state, new Vector2(680, 385), this, doneButtonSize, doneButtonSize, "Textures\\binary\\binarybuttonanim1");
            State.AddEntity(_doneButton);
            // Each animation reads its frames from a different row of the sprite sheet, at y
            // offsets 0, 256, 512 and 768. Press and release are non-looping, and green and red
            // hold a single frame.
            _doneButton.AddAnimation("onpress", 1280, 256, 5, 0, 0, 60, false);
            _doneButton.AddAnimation("onrelease", 1280, 256, 5, 0, 256, 60, false);
            _doneButton.AddAnimation("ongreen", 256, 256, 1, 0, 512, 1, false);
            _doneButton.AddAnimation("onred", 256, 256, 1, 0, 768, 1, false);
            // The first added animation, onpress, became current, and stopping here keeps it from
            // playing until it is started.
            _doneButton.StopAnimation();



            #region floormaps
            _floorMaps = new List<FloorMap>();
            _floorMaps.Add(FloorMap.GetFloorMap1(game, state, this));
            _floorMaps.Add(FloorMap.GetFloorMap2(game, state, this));
            _floorMaps.Add(FloorMap.GetFloorMap3(game, state, this));
            _floorMaps.Add(FloorMap.GetFloorMap4(game, state, this));
            _floorMaps.Add(FloorMap.GetFloorMap5(game, state, this));
            #endregion
            #region shuffle floormaps
            // Seeded from the current millisecond, 0 to 999, so the order varies between runs.
            Random rand = new Random(DateTime.Now.Millisecond);

            int n = _floorMaps.Count;
            // Fisher–Yates shuffle: with five maps, the first pass sets n to 4 and swaps index 4
            // with a random index from 0 to 4, then works down to index 1.
            while (n > 1)
            {
                n--;
                int k = rand.Next(n + 1);
                FloorMap value = _floorMaps[k];
                _floorMaps[k] = _floorMaps[n];
                _floorMaps[n] = value;
            }
            #endregion

            // The first map in shuffled order is the only one added to the state here. Later maps
            // are added as the player advances.
            State.AddEntity(_currentFloorMap = _floorMaps[0]);

            _numCorrectFirstAttempt = new int[_floorMaps.Count]; //completely correct
            _numIncorrectAttempts = new int[_floorMaps.Count]; //number of times incorrect

            MessageEntity message = new MessageEntity(game, state, "Fill the floorplan with as few colors as possible. Don't color rooms that share a door with the same color!", new Vector2(35, Game.Window.ClientBounds.Height - 70), Game.Window.ClientBounds.Width - 200);
            message.SetBorderWidth(0);
            var col = Color.Gray;
            // Lowers only the alpha channel of gray, to 35 of 255.
            col.A = 35;
            message.SetFillColor(col);

            State.AddEntity(message);
        }

        /// <summary>
        /// Turns off every button's Selected flag and starts the toOff animation on any other
        /// button that is on or turning on. Only when turnSelectionOn is true is the given button
        /// marked and remembered as current.
        /// </summary>
        internal void SetSelectedColor(ColorButton colorButton, bool turnSelectionOn)
        {
            foreach (ColorButton otherButt in _colorButtons)
            {
                otherButt.Selected = false;
                if (otherButt != colorButton)
                {
                    if (otherButt.CurrentAnimation == "toOn" || otherButt.CurrentAnimation == "on")
                    {
                        otherButt.CurrentAnimation = "toOff";
                        otherButt.StartAnimation();
                    }
                }
            }
            if (turnSelectionOn)
            {
                colorButton.Selected = true;
                _currentSelectedColorButton = colorButton;
            }
        }

        /// <summary>
        /// White when no paint has been chosen yet.
        /// </summary>
        internal Color SelectedColor()
        {
            if (_currentSelectedColorButton != null)
                return _currentSelectedColorButton.Color;
            else
                return Color.White;
        }

        void IDoneButtonDelegate.CheckAnswer()
        {
            // Ignored while the done button is still animating.
            if (_doneButton.IsAnimating)
                return;

            string advcStr = null;

            // Checks run in the order filled, valid, fewest colors, and the first to fail picks
            // the advice. A map passes only if all three hold.
            if (!_currentFloorMap.IsFilled)
            {
                advcStr = "Oh my, I would like to use this floor plan, but some rooms are not painted. Try filling those in and then we'll see what we can do.";
            }
            else if (!_currentFloorMap.IsValid())
            {
                advcStr = "I would like to try using this map, but... There are two rooms together with the same color. Can you try to fix that so I don't get confused?";
            }
            else if (!_currentFloorMap.UsedMinimumColors())
            {
                advcStr = "This floor map is very good. But you can do even better! Try making it with as few colors as you can, so I can process it at maximum speed.";
            }
            else
            {
                _doneButton.IsCorrect = true;
                _willAdvance = true;
                // Counted as first-attempt correct only if this map had no failed checks.
                if (_numIncorrectAttempts[CurrentMapNum] <= 0)
                    _numCorrectFirstAttempt[CurrentMapNum]++;

                // LastMap is read before advancing, so here it means the map just solved is the
                // final one.
                string advce = (LastMap) ? "Awesome work! You completed my configuration sequence. I am now ready for Gram to use." : "Nice job! Everything was uploaded. I'll now load the next floor plan for you to configure.";
                Game.PushState(new RobotAdvisorState(advce, RobotAdvisorMood.Happy));
            }

            // Every failed check adds a sad advisor to this state and counts one incorrect attempt
            // against the current map.
            if (!_willAdvance)
            {
                _doneButton.IsCorrect = false;
                _advisor = new RobotAdvisor(State, advcStr, RobotAdvisorMood.Sad);
                State.AddEntity(_advisor);
                _numIncorrectAttempts[CurrentMapNum]++;
            }
        }

        internal bool LastMap
        {
            // With five maps this is true at index 4. A map not in the list gives -1 and false.
            get { return CurrentMapNum >= _floorMaps.Count - 1; }
        }

        internal int CurrentMapNum
        {
            get { return _floorMaps.IndexOf(_currentFloorMap); }
        }

        protected void AdvanceStage()
        {
            if (_gameActive == false)
                return;

            // The old map is killed before the next one is shown. LastMap still sees the old map,
            // so solving index 2 loads index 3, while solving index 4 of five ends the game.
            int i = _floorMaps.IndexOf(_currentFloorMap);
            if (i >= 0)
            {
                _currentFloorMap.Die();
                i++;
                if (!LastMap)
                {
                    _currentFloorMap = _floorMaps[i];
                    State.AddEntity(_currentFloorMap);
                }
                else
                {
                    FinishGame();
                }
            }
        }

        protected void FinishGame()
        {
            _gameActive = false;
            Console.WriteLine("Finished Graph Coloring game");

            this.Die();
        }

        protected override void Think(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Tutorial steps: once the map is completely filled while waiting for a check, prompt
            // for the check, and once the done button is updating its animation, drop the prompt.
            // Both run before the _gameActive check.
            if (_currentFloorMap.IsFilled && CurrentBubbleState == BubbleState.WaitForCheck)
            {
                SetBubbleState(BubbleState.CheckBubble);
            }

            if (_doneButton.IsUpdating && CurrentBubbleState == BubbleState.CheckBubble)
            {
                SetBubbleState(BubbleState.Nothing);
            }

            if (_gameActive == false)
                return;

            // Advances only after a correct check, once the done button's current animation is
            // onrelease.
            if (_doneButton.IsCorrect && _doneButton.CurrentAnimation == "onrelease" && _willAdvance)
            {
                if (_advisor != null)
                {
                    _advisor.Mode = RobotAdvisorMode.PoppingDown;
                    _advisor = null;
                }
                _willAdvance = false;
                AdvanceStage();
            }
        }

        public override void Die()
        {
            base.Die();

            //save the data
            TimeSpan timeTaken = new TimeSpan(0, 0, 0, 0, (int)State.MilliSecondsSinceStateStart);
            // Minutes and Seconds are TimeSpan components, so 125,000 ms is stored as 2 and 5.
            Game.GameStats["graphcolor-timeSpentMinutes"] = timeTaken.Minutes;
            Game.GameStats["graphcolor-timeSpentSeconds"] = timeTaken.Seconds;
            int num = 0;
            int numwrong = 0;
            // Sums the per-map counters over every map.
            for (int i = 0; i < _numCorrectFirstAttempt.Length; i++)
            {
                num += _numCorrectFirstAttempt[i];
                numwrong += _numIncorrectAttempts[i];
            }
            Game.GameStats["graphcolor-numQuestions"] = _numCorrectFirstAttempt.Length;
            Game.GameStats["graphcolor-numCorrect"] = num;
            Game.GameStats["graphcolor-numIncorrect"] = numwrong;
            PrintGameStatsToFile();

            // TransitionTo is used only when this entity's state is the top one. Otherwise, for
            // example while a RobotAdvisorState pushed by CheckAnswer sits above it, the follow-up
            // state is pushed instead.
            if (Game.TopState == State)
            {
                Game.TransitionTo(new AfterGraphColoringBeforeEnd());
            }
            else
            {
                Game.PushState(new AfterGraphColoringBeforeEnd());
            }
        }

        /// <summary>
        /// Appends one block to a text log and one line to a CSV file, both opened relative to the
        /// working directory, and reads the stats Die has just stored. The CSV line starts with a
        /// comma and holds time, date, total minutes, map count, first-attempt correct and
        /// incorrect attempts. For example, 2 min 5 s becomes 2 + 5/60 = 2.0833, written as 2.08
        /// with invariant formatting so the decimal separator is a dot.
        /// </summary>
        protected void PrintGameStatsToFile()
        {
            using StreamWriter outputFile = System.IO.File.AppendText("GraphColoringMiniGame.txt");
            using StreamWriter outputFileCsv = File.AppendText("GraphColoringMiniGame.csv");
            string strCsv = "";

            outputFile.WriteLine("-------------------------------");
            outputFile.WriteLine("Timestamp : {0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
         
            strCsv += "," + DateTime.Now.ToString("H:mm") + "," + DateTime.Now.ToString("d/M/yyyy");
            outputFile.WriteLine("Total time played : {0} min {1} sec", Game.GameStats["graphcolor-timeSpentMinutes"], Game.GameStats["graphcolor-timeSpentSeconds"]);
            var convTime = Convert.ToDouble(Game.GameStats["graphcolor-timeSpentMinutes"]) + Convert.ToDouble(Game.GameStats["graphcolor-timeSpentSeconds"]) / 60.0;
            strCsv += "," +   Math.Round(convTime,2).ToString(System.Globalization.CultureInfo.InvariantCulture) ;                
            outputFile.WriteLine("Number of rooms played : {0}", _floorMaps.Count);      
            outputFile.WriteLine("Number correct first attempt : {0}", Game.GameStats["graphcolor-numCorrect"]);
            outputFile.WriteLine("Number incorrect attempts : {0}", Game.GameStats["graphcolor-numIncorrect"]);
            strCsv += "," + _floorMaps.Count + "," + Game.GameStats["graphcolor-numCorrect"] + "," + Game.GameStats["graphcolor-numIncorrect"] ;           
            outputFile.WriteLine("-------------------------------\n");
            outputFile.Flush();
            outputFile.Close();
            
                         
            outputFileCsv.WriteLine(strCsv);
            outputFileCsv.Flush();
            outputFileCsv.Close();
        }
    }
}
