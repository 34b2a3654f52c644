/*
 * Wraps a RobotAdvisor in a click-to-continue state that can be dismissed only while the advisor
 * is fully shown. On exit it hands a copy of the advisor to the top state so the advisor can
 * finish sliding away there.
 */
using GramMetrics.States;
using Microsoft.Xna.Framework;

namespace GramMetrics.Entities
{
    class RobotAdvisorState : ClickToContinueState
    {
        private RobotAdvisor _advisor;

        internal RobotAdvisorState(string advice, RobotAdvisorMood mood)
            : base()
        {

            _advisor = new RobotAdvisor(this, advice, mood);
            AddEntity(_advisor);
        }

        public override void Exit()
        {
            // The copy starts in PoppingDown at the old position, so its exit slide runs in the
            // top state. Its bubble is rebuilt there already fading.
            RobotAdvisor advisor = new RobotAdvisor(Game.TopState, _advisor.Advice, _advisor.Mood);
            advisor.Mode = RobotAdvisorMode.PoppingDown;
            if (_advisor.SpeechBubble != null)
            {
                advisor.SpeechBubble = new Bubble(Game.TopState, _advisor.SpeechBubble.Rectangle, _advisor.SpeechBubble.PointTo, _advisor.SpeechBubble.Text);
                advisor.SpeechBubble.Mode = BubbleMode.FadeOut;
                advisor.SpeechBubble.Rectangle = _advisor.SpeechBubble.Rectangle;
                Game.TopState.AddEntity(advisor.SpeechBubble);
            }
            advisor.Position = _advisor.Position;
            Game.TopState.AddEntity(advisor);
        }

        public override bool IsBlocking
        {
            get { return _advisor.Mode == RobotAdvisorMode.Chilling; }
        }

        protected override void QuitClick(int x, int y)
        {
            if (_advisor.Mode == RobotAdvisorMode.Chilling)
            {
                base.QuitClick(x, y);
            }
        }
    }
}
