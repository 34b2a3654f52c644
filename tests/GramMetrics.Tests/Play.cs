using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using GramMetrics.Entities;
using GramMetrics.MiniGames.MiniGameGraphColoring;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Xunit;

// One GramGame per process: the tests share it and take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GramMetrics.Tests
{
    /// <summary>
    /// Runs the process's one GramGame on a thread of its own, where its GL context lives: the
    /// first call runs one frame as Program.Main's Run would; time then passes through the game's
    /// own Update.
    /// </summary>
    static class Play
    {
        static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        static readonly MethodInfo _update = typeof(Game).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
        static Thread _thread;
        static TimeSpan _total;

        internal static GramGame Gram { get; private set; }

        /// <summary>
        /// The top of the stack after the first frame.
        /// </summary>
        internal static State StartTop { get; private set; }

        internal static void Run(Action action)
        {
            lock (_work)
            {
                if (_thread == null)
                {
                    _thread = new Thread(() => { foreach (Action work in _work.GetConsumingEnumerable()) work(); }) { IsBackground = true };
                    _thread.Start();
                    _work.Add(() =>
                    {
                        Gram = GramGame.Instance;
                        Gram.RunOneFrame();
                        StartTop = Gram.TopState;
                        _total = Gram.CurrentTime.TotalGameTime;
                    });
                }
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>
        /// Runs GramGame.Update in 50 ms frames until the given seconds have passed.
        /// </summary>
        internal static void Step(double seconds)
        {
            TimeSpan frame = TimeSpan.FromMilliseconds(50);
            for (int i = 0; i < Math.Ceiling(seconds * 20 - 1e-6); i++)
            {
                _total += frame;
                _update.Invoke(Gram, new object[] { new GameTime(_total, frame) });
            }
        }

        /// <summary>
        /// Empties the stack, pending pushes included, and pushes the state; two frames later it is
        /// on top with its entities in place.
        /// </summary>
        internal static T Start<T>(T state) where T : State
        {
            Gram.states.Clear();
            Field<List<State>>(Gram, "_statesToAdd").Clear();
            Gram.PushState(state);
            Step(0.1);
            return state;
        }

        /// <summary>
        /// Runs the test in a new temporary working directory, then removes it.
        /// </summary>
        internal static void InTempDirectory(Action<string> test)
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string home = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try
            {
                test(dir);
            }
            finally
            {
                Directory.SetCurrentDirectory(home);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// A click as State.Update hands it on: IsClicked, then OnClick.
        /// </summary>
        internal static void Click(Entity entity, int x, int y)
        {
            Assert.True(entity.IsClicked(x, y));
            entity.OnClick(x, y);
        }

        internal static void Click(SpriteEntity entity)
        {
            Click(entity, entity.X + entity.Width / 2, entity.Y + entity.Height / 2);
        }

        internal static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        internal static List<RectangleEntity> Rooms(FloorMap map)
        {
            return Field<List<RectangleEntity>>(map, "_roomList");
        }

        /// <summary>
        /// A colour index per room, at most k colours, no two rooms sharing a door alike; null if
        /// there is none.
        /// </summary>
        internal static int[] Colouring(FloorMap map, int k)
        {
            List<RectangleEntity> rooms = Rooms(map);
            int[] colours = new int[rooms.Count];
            bool Fill(int i)
            {
                if (i == rooms.Count)
                    return true;
                for (colours[i] = 0; colours[i] < k; colours[i]++)
                {
                    if (Enumerable.Range(0, i).All(j => colours[j] != colours[i] || !map.RoomsAdjacent(rooms[i], rooms[j])) && Fill(i + 1))
                        return true;
                }
                return false;
            }
            return Fill(0) ? colours : null;
        }

        /// <summary>
        /// Paints as a player does: picks each room's colour button, then clicks the map on a point
        /// of that room that no later room covers.
        /// </summary>
        internal static void Paint(State state, FloorMap map, int[] colours)
        {
            List<ColorButton> buttons = state.Entities.OfType<ColorButton>().ToList();
            List<RectangleEntity> rooms = Rooms(map);
            for (int i = 0; i < rooms.Count; i++)
            {
                ColorButton button = buttons[colours[i]];
                RectangleEntity room = rooms[i];
                if (room.FillColor == button.Color)
                    continue;
                Click(button);
                Point p = (from x in Enumerable.Range(room.X + 4, room.Width - 8)
                           from y in Enumerable.Range(room.Y + 4, room.Height - 8)
                           where !rooms.Skip(i + 1).Any(other => other.IsClicked(x, y))
                           select new Point(x, y)).First();
                Click(map, p.X, p.Y);
            }
        }
    }
}
