/*
 * Drives each part of the game end to end on the one shared GramGame from Play. Each test starts
 * or builds a state, advances time in 50 ms frames with Step, and clicks entities as State.Update
 * would. It then checks the state stack, private fields read by reflection and GameStats, and for
 * the two mini-games the text and CSV files they write. Every body runs inside Run, so it executes
 * on the game's own thread and a failed assertion there is rethrown to xUnit. Start clears the
 * stack first, so no test inherits another's states.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GramMetrics.Entities;
using GramMetrics.MiniGames.MiniGameBinary;
using GramMetrics.MiniGames.MiniGameGraphColoring;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static GramMetrics.Tests.Play;

namespace GramMetrics.Tests
{
    /// <summary>
    /// One test per part of the game, each through the game's own classes.
    /// </summary>
    public class GameFlowTests
    {
        [Fact]
        public void StartShowsTheIntroWithTheSoundsRegistered()
        {
            Run(() =>
            {
                // StartTop was captured right after the one RunOneFrame done by the first Run
                // call, so this checks what the game itself put on top, not what Start pushed.
                Assert.IsType<OpeningState>(StartTop);
                // _sounds is private, so Field reads it by reflection. Sorting the keys ordinally
                // makes the check independent of dictionary order, and comparing the whole list
                // means any sound added or dropped fails it.
                var sounds = Field<Dictionary<string, SoundEffect>>(SoundManager.SoundManager.Instance, "_sounds");
                Assert.Equal(new[] { "doneButton", "doneGreen", "doneRed", "flip", "graph_PlacePaint", "graph_RemovePaint", "graph_SelectPaint" },
                             sounds.Keys.OrderBy(k => k, StringComparer.Ordinal));
                Assert.True(Field<Dictionary<string, Song>>(SoundManager.SoundManager.Instance, "_songs").ContainsKey("introsong"));
            });
        }

        [Fact]
        public void IntroClickEndsTheSlideAndLeavingPushesTheFirstDialogue()
        {
            Run(() =>
            {
                OpeningState intro = Start(new OpeningState());
                // Single also asserts the intro has exactly one ClickSnagger. Every click in this
                // test goes to it at (10, 10), which Click first asserts is inside it.
                ClickSnagger snagger = intro.Entities.OfType<ClickSnagger>().Single();
                // Step(0.6) runs 12 frames before and after the first click, after which
                // _currentSlide reads 1.
                Step(0.6);
                Click(snagger, 10, 10);
                Step(0.6);
                Assert.Equal(1, Field<int>(intro, "_currentSlide"));

                // Each round is 22 frames, a click, then 62 frames. Five rounds plus the first
                // click make six clicks; the loop variable only counts them.
                for (int slide = 1; slide < 6; slide++)
                {
                    Step(1.1);
                    Click(snagger, 10, 10);
                    Step(3.1);
                }
                // One more frame lets the stack change land: the intro is gone from Gram.states
                // and the first dialogue is on top.
                Step(0.1);
                Assert.DoesNotContain(intro, Gram.states);
                Assert.IsType<AfterOpeningBeforeBinary>(Gram.TopState);
            });
        }

        [Fact]
        public void ClickingThroughADialogueDissolvesIntoItsNextState()
        {
            Run(() =>
            {
                AfterOpeningBeforeBinary dialogue = Start(new AfterOpeningBeforeBinary());
                // Five clicks, one frame apart, walk the dialogue through its messages. It must
                // stay on top until the last.
                for (int click = 1; click <= 5; click++)
                {
                    Assert.Same(dialogue, Gram.TopState);
                    // Clicks go to the live message with the highest DrawOrder, the one drawn over
                    // the rest. Dead ones from earlier clicks are skipped, and (400, 240) must
                    // fall inside it since Click asserts IsClicked.
                    MessageEntity top = dialogue.Entities.OfType<MessageEntity>().Where(m => !m.IsDead).OrderBy(m => m.DrawOrder).Last();
                    Click(top, 400, 240);
                    Step(0.05);
                }
                // After the fifth click a DissolveState is on top. 22 more frames bring in the
                // binary mini-game and remove the dialogue from the stack.
                Assert.IsType<DissolveState>(Gram.TopState);
                Step(1.1);
                MiniGameState next = Assert.IsType<MiniGameState>(Gram.TopState);
                Assert.IsType<MiniGameBinaryEntity>(next.MainEntity);
                Assert.DoesNotContain(dialogue, Gram.states);
            });
        }

        [Fact]
        public void BinaryGamePlaysTwelveTargetsAndWritesItsStats()
        {
            // InTempDirectory makes a fresh folder the working directory. The files the game
            // writes land there and are read back after Run returns, before the folder is deleted.
            InTempDirectory(dir =>
            {
                Run(() =>
                {
                    MiniGameState state = new MiniGameState();
                    MiniGameBinaryEntity game = new MiniGameBinaryEntity(Gram, state);
                    state.MainEntity = game;
                    Start(state);
                    List<BinaryDigitCard> cards = state.Entities.OfType<BinaryDigitCard>().ToList();
                    // Five cards worth 16 down to 1 can show any target from 0 to 31.
                    Assert.Equal(new[] { 16, 8, 4, 2, 1 }, cards.Select(c => c.CardValue));
                    DoneButtonEntity done = state.Entities.OfType<DoneButtonEntity>().Single();

                    // Cards start with their dots up; a click shows or hides that card's value.
                    void Show(int number)
                    {
                        foreach (BinaryDigitCard card in cards)
                        {
                            // A card is clicked only when its face disagrees with its bit. For 5,
                            // the 4 and 1 cards must have DotsFaceUp true and 16, 8 and 2 false.
                            // The click goes to the card while it is drawn, otherwise to its
                            // BinaryDigit.
                            if (card.DotsFaceUp != ((number & card.CardValue) != 0))
                                Click(card.DrawMe ? (SpriteEntity)card : card.BinaryDigit);
                        }
                    }
                    // Clicked twice, as an impatient player does: the press counts once.
                    void PressDone()
                    {
                        Click(done);
                        Click(done);
                        // 50 frames let the press be judged and the next target set before the
                        // test reads CurrentStageSolution again.
                        Step(2.5);
                    }

                    // first ^ 1 flips the lowest bit, so the number shown is off by one (a target
                    // of 6 is shown as 7). The target is then checked to be unchanged after the
                    // wrong press.
                    int first = game.CurrentStageSolution;
                    Show(first ^ 1);
                    PressDone();
                    Assert.Equal(first, game.CurrentStageSolution);
                    // Twelve right answers follow, the first on the target just missed. That gives
                    // 12 questions, 11 right first try, 1 incorrect, and leaves the game entity
                    // dead.
                    for (int target = 0; target < 12; target++)
                    {
                        Show(game.CurrentStageSolution);
                        PressDone();
                    }

                    Assert.True(game.IsDead);
                    Assert.Equal(12, Gram.GameStats["binary-numQuestions"]);
                    Assert.Equal(11, Gram.GameStats["binary-totalCorrectFirstTry"]);
                    Assert.Equal(1, Gram.GameStats["binary-totalIncorrect"]);
                    // 24 more frames put the next dialogue on top.
                    Step(1.2);
                    Assert.IsType<AfterBinaryBeforeGraphColoring>(Gram.TopState);
                });
                // The files hold smaller figures than the GameStats totals: the text has a
                // first-try count of 3, and the CSV a Stage1 row ending 4,3,1.
                Assert.Contains("Number correct first try : 3", File.ReadAllText(Path.Combine(dir, "BinaryMiniGame.txt")));
                Assert.Contains("Stage1,,,,4,3,1", File.ReadAllLines(Path.Combine(dir, "BinaryMiniGame.csv")));
            });
        }

        [Fact]
        public void GraphColoringAnswersEachMistakeAndFinishesFivePlans()
        {
            InTempDirectory(dir =>
            {
                Run(() =>
                {
                    MiniGameState state = new MiniGameState();
                    state.MainEntity = new MiniGameGraphColoringEntity(Gram, state);
                    Start(state);
                    DoneButtonEntity done = state.Entities.OfType<DoneButtonEntity>().Single();
                    // Current returns the single FloorMap not yet dead; over the five plans below
                    // it returns five different maps.
                    FloorMap Current() => state.Entities.OfType<FloorMap>().Single(m => !m.IsDead);
                    string Check()
                    {
                        // Check counts advisors, presses done and waits 50 frames. It returns the
                        // Advice of the one advisor added since, or null if none. Skip relies on
                        // new entities following old ones in Entities, and SingleOrDefault throws
                        // if two appear.
                        int advisors = state.Entities.OfType<RobotAdvisor>().Count();
                        Click(done);
                        Step(2.5);
                        return state.Entities.OfType<RobotAdvisor>().Skip(advisors).SingleOrDefault()?.Advice;
                    }

                    FloorMap map = Current();
                    // right uses exactly MinColorsNeeded colours, found by Play.Colouring's
                    // backtracking search.
                    int[] right = Colouring(map, map.MinColorsNeeded);
                    // Three wrong checks on the first plan, one per kind of mistake. First nothing
                    // is painted. Next every room is colour 0, so neighbours clash. Last, room 0
                    // gets colour index MinColorsNeeded, one colour more than needed.
                    Assert.Contains("not painted", Check());
                    Paint(state, map, right.Select(c => 0).ToArray());
                    Assert.Contains("same color", Check());
                    Paint(state, map, right.Select((c, i) => i == 0 ? map.MinColorsNeeded : c).ToArray());
                    Assert.Contains("few colors", Check());

                    var seen = new List<FloorMap>();
                    // Each plan is painted right and checked. Ten frames later a RobotAdvisorState
                    // is on top, and clicking its ClickSnagger plus 50 frames brings the next
                    // plan.
                    for (int plan = 0; plan < 5; plan++)
                    {
                        map = Current();
                        seen.Add(map);
                        Paint(state, map, Colouring(map, map.MinColorsNeeded));
                        Click(done);
                        Step(0.5);
                        RobotAdvisorState happy = Assert.IsType<RobotAdvisorState>(Gram.TopState);
                        Click(happy.Entities.OfType<ClickSnagger>().First(), 10, 10);
                        Step(2.5);
                    }

                    // numCorrect is 4, not 5, because the first plan was solved only after the
                    // three checks above. numIncorrect counts all three, the unpainted one
                    // included.
                    Assert.Equal(5, seen.Distinct().Count());
                    Assert.Equal(5, Gram.GameStats["graphcolor-numQuestions"]);
                    Assert.Equal(4, Gram.GameStats["graphcolor-numCorrect"]);
                    Assert.Equal(3, Gram.GameStats["graphcolor-numIncorrect"]);
                    Step(1.2);
                    Assert.IsType<AfterGraphColoringBeforeEnd>(Gram.TopState);
                });
                Assert.Contains("Number incorrect attempts : 3", File.ReadAllText(Path.Combine(dir, "GraphColoringMiniGame.txt")));
                // The CSV holds one line, ending in the same three totals.
                Assert.EndsWith(",5,4,3", File.ReadAllLines(Path.Combine(dir, "GraphColoringMiniGame.csv")).Single());
            });
        }

        [Fact]
        public void EndOfGameSummarisesTheStatsAndLeadsToBeContinued()
        {
            Run(() =>
            {
                // These values overwrite whatever earlier tests left under the same keys. Each
                // differs from its neighbours, so a figure shown in the wrong place fails the
                // match.
                var stats = new Dictionary<string, object>
                {
                    ["binary-timeSpentMinutes"] = 3, ["binary-timeSpentSeconds"] = 7, ["binary-numQuestions"] = 12,
                    ["binary-totalCorrectFirstTry"] = 10, ["binary-totalIncorrect"] = 4,
                    ["graphcolor-timeSpentMinutes"] = 2, ["graphcolor-timeSpentSeconds"] = 9, ["graphcolor-numQuestions"] = 5,
                    ["graphcolor-numCorrect"] = 3, ["graphcolor-numIncorrect"] = 6,
                };
                foreach (var stat in stats)
                    Gram.GameStats[stat.Key] = stat.Value;

                EndOfGameState end = Start(new EndOfGameState());
                MessageEntity summary = end.Entities.OfType<MessageEntity>().Single();
                // _messageText is private. Each block words its first-try figure as correct first
                // try, drawn from totalCorrectFirstTry for binary and numCorrect for graph
                // colouring.
                string text = Field<string>(summary, "_messageText");
                Assert.Contains("Total time played : 3 min 7 sec\n12 questions\n10 correct first try\n4 incorrect attempts", text);
                Assert.Contains("Total time played : 2 min 9 sec\n5 questions\n3 correct first try\n6 incorrect attempts", text);

                // Clicking the summary leads, 24 frames on, to ToBeContinuedState.
                Click(summary, 400, 240);
                Step(1.2);
                Assert.IsType<ToBeContinuedState>(Gram.TopState);
            });
        }

        [Fact]
        public void StateStackPushesAtTheEndOfUpdateAndBlocksBelow()
        {
            Run(() =>
            {
                SolidColorState below = Start(new SolidColorState(Color.Black));
                var top = new SolidColorState(Color.White);
                // PushState only queues the state: the top stays below until one frame's Update
                // ends.
                Gram.PushState(top);
                Assert.Same(below, Gram.TopState);
                Step(0.05);
                Assert.Same(top, Gram.TopState);

                double belowTime = below.MilliSecondsSinceStateStart;
                Step(0.5);
                // Ten frames with top above leave below's MilliSecondsSinceStateStart unchanged,
                // so a covered state is not updated.
                Assert.Equal(belowTime, below.MilliSecondsSinceStateStart);

                // F1..F6: the pop is at once, the push waits for the end of Update.
                var replacement = new SolidColorState(Color.Red);
                Gram.ChangeState(replacement);
                Assert.Same(below, Gram.TopState);
                Step(0.05);
                // After the frame the stack is exactly below then replacement, with the top last.
                Assert.Equal(new State[] { below, replacement }, Gram.states);

                // F10
                Gram.PopState();
                Step(0.5);
                Assert.Same(below, Gram.TopState);
                // Once uncovered, below's clock runs again.
                Assert.True(below.MilliSecondsSinceStateStart > belowTime);
                Gram.PopState();
                // This third pop finds the stack already empty; the test expects no exception from
                // it.
                Gram.PopState();
                Assert.Empty(Gram.states);
            });
        }
    }
}
