/*
 * Animates an advisor sprite that slides up from below, shows its advice in a speech bubble, and
 * slides away when clicked. Think drives a timed state machine over RobotAdvisorMode: Nothing
 * moves to PoppingUp, and PoppingUp interpolates over PopTime seconds to Chilling. A click while
 * Chilling starts PoppingDown, which fades the bubble and, once PopTime passes, kills the advisor
 * and its click catcher. Setting Mode clears the change time, so the next Think restarts the
 * clock.
 */
using GramMetrics.States;
using Microsoft.Xna.Framework;

namespace GramMetrics.Entities
{
    class RobotAdvisor : SpriteEntity
    {
        private static readonly Vector2 StartPosition = new Vector2(490, 490); // Off screen
        private static readonly Vector2 ChillingPosition = new Vector2(490, 320);
        private static readonly Rectangle SpeechBubbleRect = new Rectangle(20, 330, 480, 150);
        /// <summary>
        /// Integer arithmetic gives (550, 380), and the bubble receives it as its PointTo.
        /// </summary>
        private static readonly Vector2 SpeechPosition = new Vector2(1000/2 + 50, 380);

        private RobotAdvisorMood _mood;
        private RobotAdvisorMode _mode;
        private ClickSnagger _snagger;
        internal RobotAdvisorMood Mood { get { return _mood; } }
        internal string Advice { get; set; }
        private const double PopTime = 0.3;

        internal RobotAdvisorMode Mode 
        { 
            get { return _mode;}
            set
            {
                _lastModeChangeTime = null;
                _mode = value;
                switch (value)
                {
                    case RobotAdvisorMode.Chilling:
                        // A new bubble is created and added each time Chilling is entered, using
                        // Advice as it stands at that moment.
                        SpeechBubble = new Bubble(State, SpeechBubbleRect, SpeechPosition, Advice);
                        State.AddEntity(SpeechBubble);
                        break;
                    case RobotAdvisorMode.PoppingDown:
                        if (SpeechBubble != null)
                            SpeechBubble.Mode = BubbleMode.FadeOut;
                        break;
                }
            }
        }

        internal Bubble SpeechBubble { get; set; }

        private double? _lastModeChangeTime = null;

        internal RobotAdvisor(GramMetrics.States.State state, string advice, RobotAdvisorMood mood)
            : base(state.Game, state, mood == RobotAdvisorMood.Happy ? "Textures\\shoeshiner - happy2left" : "Textures\\shoeshiner - sadleft", StartPosition)
        {
            _mood = mood;
            Advice = advice;
            Scale = new Vector2(0.6f, 0.6f);
            DrawOrder = 100;
            // Catches clicks for this advisor. It is added to the state separately and is killed
            // along with the advisor.
            _snagger = new ClickSnagger(State, new ClickEventHandler(Clicky));
            State.AddEntity(_snagger);
        }


        protected override void Think(GameTime gameTime)
        {
            double totalTime = gameTime.TotalGameTime.TotalSeconds;
            if (!_lastModeChangeTime.HasValue)
            {
                _lastModeChangeTime = totalTime;
            }

            double timeSinceModeChange = totalTime - _lastModeChangeTime.Value;
            // Fraction of the slide completed, clamped to 0..1. At 0.15 s of 0.3 it is 0.5, which
            // puts the sprite at (490, 405) on the way up.
            float modePercentage = MathHelper.Clamp((float)timeSinceModeChange / (float)PopTime, 0, 1);

            switch (Mode)
            {
                case RobotAdvisorMode.Nothing:
                    Mode = RobotAdvisorMode.PoppingUp;
                    break;

                case RobotAdvisorMode.PoppingUp:
                    if (timeSinceModeChange >= PopTime)
                    {
                        Position = ChillingPosition;
                        Mode = RobotAdvisorMode.Chilling;
                    }
                    else
                    {
                        Position = Vector2.Lerp(StartPosition, ChillingPosition, modePercentage);
                    }
                    break;

                case RobotAdvisorMode.PoppingDown:
                    if (timeSinceModeChange >= PopTime)
                    {
                        this.Die();
                        _snagger.Die();
                        _snagger = null;
                    }
                    else
                    {
                        Position = Vector2.Lerp(ChillingPosition, StartPosition, modePercentage);
                    }
                    break;

            }

            // A Mode change made above has cleared the time again, so the new mode's clock starts
            // at this frame's time.
            if (!_lastModeChangeTime.HasValue)
            {
                _lastModeChangeTime = gameTime.TotalGameTime.TotalSeconds;
            }
        }

        private void Clicky(int x, int y)
        {
            // Clicks during either slide are ignored.
            if (Mode == RobotAdvisorMode.Chilling)
            {
                Mode = RobotAdvisorMode.PoppingDown;
            }
        }
    }
}
