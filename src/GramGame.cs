/*
 * Runs the game loop over a stack of states, with the last list entry on top. A pushed state is
 * loaded and entered at once, but it joins the list only after the current Update pass, so it is
 * first updated on the next frame. Update walks states from the top down and stops after the first
 * blocking state. Draw paints every listed state from the bottom up, so lower states show beneath
 * upper ones. F1 to F6 jump straight to scenes and F10 pops the top state, each firing only on the
 * frame the key goes down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GramMetrics.States;
using GramMetrics.Events;
using GramMetrics.SoundManager;

namespace GramMetrics {
    public class GramGame : Game
    {
        #region Static Variables

        /// <summary>
        /// The singleton instance of this game; all states have access to this
        /// to create textures and such.
        /// </summary>
        private static GramGame _instance = new GramGame();
        /// <summary>
        /// The static initializer builds the one instance, so the private constructor runs the
        /// first time GramGame is touched.
        /// </summary>
        public static GramGame Instance { get { return _instance; } }

        /// <summary>
        /// IDs handed out by UniqueID start at 1.
        /// </summary>
        private static int _idCounter = 1;

        #endregion

        #region Member Variables

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private Texture2D _solidWhiteTexture;
        private KeyboardState _lastKeyboardState;
        private EventManager _eventManager;

        #endregion

        #region Member Properties

        public EventManager EventManager { get { return _eventManager; } }
        internal List<State> states;
        /// <summary>
        /// The last list element is the top of the stack; returns null when no state is listed yet,
        /// such as before the first Update.
        /// </summary>
        internal State TopState {
            get {
                if (states.Count > 0) {
                    return states.ElementAt(states.Count - 1);
                }

                return null;
            }
        }

        public Dictionary<String, Object> GameStats { get; set; }

        #endregion

        #region Main Functions

        List<State> _statesToAdd = new List<State>();
        /// <summary>
        /// Holds the latest frame time for CurrentTime; until the first Update it is a fresh
        /// GameTime whose totals are zero.
        /// </summary>
        GameTime _gameTime = new GameTime();
        private GramGame() {
            _instance                 = this;

            graphics                    = new GraphicsDeviceManager(this);
            this.Content.RootDirectory  = "Content";
            _eventManager               = new EventManager(this);

            this.states                 = new List<State>();
            GameStats = new Dictionary<string, Object>();
        }

        protected override void Initialize() {
			SoundManager.SoundManager.Instance.AddSong("introsong",     "Sound\\Music\\intromusic2",              this);

			SoundManager.SoundManager.Instance.AddSound("flip",         "Sound\\Sound Effects\\Chain_WinchQUIETER",       this);
			SoundManager.SoundManager.Instance.AddSound("doneButton",   "Sound\\Sound Effects\\Floomp-Public_D-340QUIET", this);
            SoundManager.SoundManager.Instance.AddSound("doneRed",      "Sound\\Sound Effects\\ponggg-Contrib_A-1611QUIET", this);
            SoundManager.SoundManager.Instance.AddSound("doneGreen",    "Sound\\Sound Effects\\greenDone1", this);
            SoundManager.SoundManager.Instance.AddSound("graph_PlacePaint",    "Sound\\Sound Effects\\Metallic-Contrib_B-801LOUD", this);
            SoundManager.SoundManager.Instance.AddSound("graph_RemovePaint",    "Sound\\Sound Effects\\Pop_Soun-Contrib_C-7976", this);
            SoundManager.SoundManager.Instance.AddSound("graph_SelectPaint",    "Sound\\Sound Effects\\Techno_B-Contrib_D-714QUIETER", this);

            PushState(new OpeningState());
           
            this.IsMouseVisible = true;
            base.Initialize();
        }

        protected override void LoadContent(){
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // A 32x32 all-white texture lets DrawSolidRectangle stretch it over any rectangle and
            // tint it to any colour.
            _solidWhiteTexture = new Texture2D(GraphicsDevice, 32, 32);
            Color[] colorData = new Color[32 * 32];
            for (int i = 0; i < colorData.Length; ++i) {
                colorData[i] = Color.White;
            }
            _solidWhiteTexture.SetData(colorData);
        }

        protected override void UnloadContent(){ }

        protected override void Update(GameTime gameTime){
            _gameTime = gameTime;
            if( GamePad.GetState( PlayerIndex.One ).Buttons.Back == ButtonState.Pressed )
                Exit();

            KeyboardState state = Keyboard.GetState();
            
            if( IsNewKeyPress(state, Keys.F1) ) {
                // ChangeState pops only listed states, so a state still queued in _statesToAdd
                // survives a key press made in the same frame it was pushed.
                ChangeState(new OpeningState());
            }
            else if( IsNewKeyPress(state, Keys.F2) ) {
                ChangeState(new AfterOpeningBeforeBinary());
            }
            else if( IsNewKeyPress(state, Keys.F3) ) {
                MiniGameState s = new MiniGameState();
                s.MainEntity = new MiniGames.MiniGameBinary.MiniGameBinaryEntity(this, s);
                
                ChangeState(s);
            }
            else if( IsNewKeyPress(state, Keys.F4) ) {
                ChangeState(new AfterBinaryBeforeGraphColoring());
            }
            else if( IsNewKeyPress(state, Keys.F5) ) {
                MiniGameState s = new MiniGameState();
                s.MainEntity = new MiniGames.MiniGameGraphColoring.MiniGameGraphColoringEntity(this, s);
                ChangeState(s);
            }
            else if( IsNewKeyPress(state, Keys.F6) ) {
                ChangeState(new AfterGraphColoringBeforeEnd());
            }
            else if( IsNewKeyPress(state, Keys.F10) ) {
                PopState();
            }

            // Saved after the key checks so the next frame's IsNewKeyPress compares against this
            // frame and a held key fires only once.
            _lastKeyboardState = state;

            // Enumerable.Reverse buffers the list before yielding, so a state popped during its
            // own Update does not disturb this loop.
            foreach( State s in states.Reverse<State>() ){
                s.Update(gameTime);
                if (s.IsBlocking) {
                    break;
                }
            }

            // Queued pushes are appended in push order, so the last state pushed this frame ends
            // up on top.
            if (_statesToAdd.Count > 0) {
                this.states.AddRange(_statesToAdd);
                _statesToAdd.Clear();
            }

            base.Update(gameTime);
        }

        protected bool IsNewKeyPress(KeyboardState newState, Keys key) {
            return (_lastKeyboardState.IsKeyUp(key) && newState.IsKeyDown(key));
        }

        protected override void Draw(GameTime gameTime){
            GraphicsDevice.Clear(Color.Black);
            foreach( State s in states){
                s.Draw(spriteBatch, gameTime);
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// The state is loaded and entered now, but it is not yet on the list, so TopState and
        /// PopState do not see it until Update appends it.
        /// </summary>
        public void PushState(State newState) {
            _statesToAdd.Add(newState);
            newState.LoadContent(this.Content);
            newState.Enter(this);
        }

        /// <summary>
        /// Does nothing when no state is listed; otherwise Exit runs before UnloadContent, and a
        /// push made inside Exit is queued like any other.
        /// </summary>
        public void PopState() {
            if (states.Count > 0) {
                State oldState = this.TopState;

                states.RemoveAt(states.Count - 1);
                oldState.Exit();
                oldState.UnloadContent();
            }
        }

        /// <summary>
        /// Popping first means the old state's Exit runs before the new state is loaded and
        /// entered.
        /// </summary>
        public void ChangeState(State newState) {
            this.PopState();
            this.PushState(newState);
        }

        /// <summary>
        /// Pushes a dissolve wrapper on top of the current states rather than replacing them.
        /// </summary>
        internal void TransitionTo(State newState) {
            this.PushState(new DissolveState(newState));
        }

        #endregion 

        public static int UniqueID {
            // Post-increment returns the current value, so the first two reads give 1 and 2.
            get { return _idCounter++; }
        } 
        public void DrawSolidRectangle(SpriteBatch spriteBatch, Rectangle rect, Color color) {
            spriteBatch.Draw(_solidWhiteTexture, rect, color);
        }

        public GameTime CurrentTime {
            get { return _gameTime; }
        }
       
        internal int Width {
            get { return this.Window.ClientBounds.Width; }
        }

        internal int Height {
            get { return this.Window.ClientBounds.Height; }
        }

        /// <summary>
        /// A rectangle at the origin with the window's current client size, read fresh on each
        /// access.
        /// </summary>
        internal Rectangle Bounds {
            get { return new Rectangle(0, 0, Width, Height); }
        }
    }
}
