/*
 * Checks the rules the game's parts rest on: the floor-plan colouring checks, Animation frame
 * timing, EventManager ordering and cancelling, MessageEntity sizing, and the RobotAdvisor's life
 * cycle. Tests that touch the game run inside Run and start from a plain SolidColorState. The
 * Animation test builds its objects directly, outside Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GramMetrics.Entities;
using GramMetrics.Events;
using GramMetrics.MiniGames.MiniGameGraphColoring;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Xunit;
using static GramMetrics.Tests.Play;

namespace GramMetrics.Tests
{
    /// <summary>
    /// The rules the parts of the game rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void EveryFloorPlanNeedsExactlyItsMinimumColours()
        {
            Run(() =>
            {
                var state = new MiniGameState();
                var colors = new[] { Color.Red, Color.Blue, Color.Yellow, Color.Green, Color.Purple };
                // The five plan builders are called with a null entity, so each map is checked on
                // its own.
                var makers = new Func<GramGame, MiniGameState, MiniGameGraphColoringEntity, FloorMap>[]
                {
                    FloorMap.GetFloorMap1, FloorMap.GetFloorMap2, FloorMap.GetFloorMap3, FloorMap.GetFloorMap4, FloorMap.GetFloorMap5,
                };
                foreach (var make in makers)
                {
                    FloorMap map = make(Gram, state, null);
                    List<RectangleEntity> rooms = Rooms(map);
                    // No colouring exists with one colour fewer, so MinColorsNeeded is a true
                    // minimum. Colouring then finds one with exactly that many.
                    Assert.Null(Colouring(map, map.MinColorsNeeded - 1));
                    int[] colouring = Colouring(map, map.MinColorsNeeded);
                    Assert.False(map.IsFilled);

                    for (int i = 0; i < rooms.Count; i++)
                        rooms[i].FillColor = colors[colouring[i]];
                    Assert.True(map.IsFilled && map.IsValid() && map.UsedMinimumColors() && map.IsCorrectAnswer());

                    // Unpainted: White is no paint, but still counts as one more colour.
                    Color first = rooms[0].FillColor;
                    rooms[0].FillColor = Color.White;
                    Assert.False(map.IsFilled || map.IsCorrectAnswer());

                    // A clash: two rooms that share a door, in one colour.
                    RectangleEntity neighbour = rooms.First(r => map.RoomsAdjacent(rooms[0], r));
                    rooms[0].FillColor = neighbour.FillColor;
                    Assert.True(map.IsFilled);
                    Assert.False(map.IsValid() || map.IsCorrectAnswer());
                    // Restoring the colour makes the map valid again, so the checks read the
                    // current fills each time.
                    rooms[0].FillColor = first;
                    Assert.True(map.IsValid());
                }
            });
        }

        [Fact]
        public void AnimationStepsOneFramePerTickLoopsOrStopsOnTheLast()
        {
            // Both ticks carry only elapsed time; total time stays zero.
            GameTime tick = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));
            GameTime partTick = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.06));

            // The two 0.06 s ticks add up to 0.12 s, and after the 0.1 s tick the frame shown is
            // index 2, at (200, 100). Update returns true only from then on, on the last frame,
            // where a non-looping animation stays.
            var once = new Animation(300, 50, 3, 0, 100, 10f, false);
            Assert.False(once.Update(partTick));
            Assert.Equal(0, once.CurrentFrameNumber);
            Assert.False(once.Update(partTick));
            Assert.False(once.Update(tick));
            Assert.Equal(new Rectangle(200, 100, 100, 50), once.CurrentFrame);
            Assert.True(once.Update(tick));
            Assert.True(once.Update(tick));
            Assert.Equal(2, once.CurrentFrameNumber);
            // Reset puts the frame back to 0.
            once.Reset();
            Assert.Equal(0, once.CurrentFrameNumber);

            // A looping two-frame animation: its second tick returns true and wraps to frame 0.
            var looping = new Animation(200, 50, 2, 0, 0, 10f, true);
            Assert.False(looping.Update(tick));
            Assert.True(looping.Update(tick));
            Assert.Equal(0, looping.CurrentFrameNumber);
        }

        public class Recorder
        {
            public List<string> Calls = new List<string>();

            public void Hit(string name)
            {
                // Records each call's argument. The quit call cancels its own recorder during
                // dispatch, and the test checks that the other events still fire.
                Calls.Add(name);
                // As Entity.Die does from a scheduled call: the event cancels its own invokee.
                if (name == "quit")
                    GramGame.Instance.EventManager.Cancel(this);
            }
        }

        [Fact]
        public void EventsFireInTimeOrderUnlessCancelled()
        {
            Run(() =>
            {
                Start(new SolidColorState(Color.Black));
                var hit = new Event(typeof(Recorder), "Hit");
                var kept = new Recorder();
                var cancelled = new Recorder();
                var quitter = new Recorder();
                // Scheduled out of time order, with two at 0.1. cancelled is withdrawn before any
                // frame runs.
                Gram.EventManager.Schedule(new EventRecord(0.3, hit, kept, "late"));
                Gram.EventManager.Schedule(new EventRecord(0.1, hit, kept, "early"));
                Gram.EventManager.Schedule(new EventRecord(0.2, hit, cancelled, "never"));
                Gram.EventManager.Schedule(new EventRecord(0.1, hit, quitter, "quit"));
                Gram.EventManager.Cancel(cancelled);

                // Three frames (0.15 s) fire only the two 0.1 events. Four more reach 0.35 s and
                // fire late, while never still does not run.
                Step(0.15);
                Assert.Equal(new[] { "early" }, kept.Calls);
                Assert.Equal(new[] { "quit" }, quitter.Calls);
                Step(0.2);
                Assert.Equal(new[] { "early", "late" }, kept.Calls);
                Assert.Empty(cancelled.Calls);
            });
        }

        [Fact]
        public void MessagesWrapToTheirWidthAndKeepToTheBottom()
        {
            Run(() =>
            {
                State state = Start(new SolidColorState(Color.Black));
                // Height counts the rows at x = 10 on a 480-row screen that hit the message,
                // measuring its clickable height.
                int Height(MessageEntity m) => Enumerable.Range(0, 480).Count(y => m.IsClicked(10, y));

                var shortMessage = new MessageEntity(Gram, state, "Hi", Vector2.Zero, 200);
                var longMessage = new MessageEntity(Gram, state, string.Join(" ", Enumerable.Repeat("word", 60)), Vector2.Zero, 200);
                // Sixty words wrapped to 200 pixels stand more than five times as tall as a single
                // word.
                Assert.True(Height(longMessage) > 5 * Height(shortMessage));

                longMessage.AdjustToBottom(25);
                // With a bottom margin of 25, row 454 is the last inside and 455 the first
                // outside.
                Assert.True(longMessage.IsClicked(10, 480 - 25 - 1));
                Assert.False(longMessage.IsClicked(10, 480 - 25));

                var avatar = new SpriteEntity(Gram, state, "Textures\\Avatars\\Player") { Scale = new Vector2(0.3f, 0.3f) };
                shortMessage.SetCharacterAvatar(avatar);
                shortMessage.ForceHeightToAvatar(true);
                // Forced to the avatar, the hit height equals the avatar's height at scale 0.3,
                // less padding at top and bottom.
                Assert.Equal((int)(avatar.Height * 0.3f) - 2 * shortMessage.Padding, Height(shortMessage));
            });
        }

        [Fact]
        public void AdvisorPopsUpTalksAndLeavesWithItsBubble()
        {
            Run(() =>
            {
                State state = Start(new SolidColorState(Color.Black));
                var advisor = new RobotAdvisor(state, "Hello", RobotAdvisorMood.Sad);
                state.AddEntity(advisor);

                // At 0.1 s the advisor is still popping up with no bubble. By 0.5 s it is chilling
                // with a bubble holding its text. 0.1 s later the bubble fades in, and by 1.1 s it
                // is normal.
                Step(0.1);
                Assert.Equal(RobotAdvisorMode.PoppingUp, advisor.Mode);
                Assert.Null(advisor.SpeechBubble);
                Step(0.4);
                Assert.Equal(RobotAdvisorMode.Chilling, advisor.Mode);
                Bubble bubble = advisor.SpeechBubble;
                Assert.Equal("Hello", bubble.Text);
                Step(0.1);
                Assert.Equal(BubbleMode.FadeIn, bubble.Mode);
                Step(0.5);
                Assert.Equal(BubbleMode.Normal, bubble.Mode);

                // One click switches both modes at once, with no frame run in between; 12 frames
                // later both are dead.
                Click(state.Entities.OfType<ClickSnagger>().Single(), 10, 10);
                Assert.Equal(RobotAdvisorMode.PoppingDown, advisor.Mode);
                Assert.Equal(BubbleMode.FadeOut, bubble.Mode);
                Step(0.6);
                Assert.True(advisor.IsDead && bubble.IsDead);
            });
        }
    }
}
