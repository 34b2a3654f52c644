/*
 * Network of cake swappers with Size inputs. SetInputs pairs the input cakes off in order and
 * gives each pair the same start swapper as its Destination. It also lines the cakes up in a
 * column at x = 50. CreateTestNet builds the smallest case, with two inputs and one swapper.
 */
using GramMetrics.Entities;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace GramMetrics.MiniGames.MiniGameSort
{
    class CakeSortingNetwork : Entity
    {
        int _size;

        private List<CakeSwapper> SwapSet = new List<CakeSwapper>();
        private List<CakeSwapper> StartSwaps = new List<CakeSwapper>();
        private List<CakeSwapper> EndSwaps = new List<CakeSwapper>();

        public CakeSortingNetwork(GramGame game, State state, int size)
            : base(game, state)
        {
            _size = size;
        }

        public int Size { get { return this._size; } }

        public void SetInputs(List<Cake> cakes)
        {
            // Size must equal both the cake count and twice the number of start swappers, so an
            // odd Size always fails here.
            if (cakes.Count != Size || StartSwaps.Count * 2 != Size)
            {
                throw new Exception("Cake misalignment");
            }
            for (int ii = 0; ii < Size; ii += 2)
            {
                // Cakes 2k and 2k+1 both go to start swapper k.
                cakes[ii].Destination = StartSwaps[ii / 2];
                cakes[ii + 1].Destination = StartSwaps[ii / 2];
                cakes[ii].Position = StartPosition(ii);
                cakes[ii + 1].Position = StartPosition(ii + 1);
            }
        }

        private Vector2 StartPosition(int cake)
        {
            // Rows are 50 pixels apart: cake 0 starts at (50, 20) and cake 1 at (50, 70).
            return new Vector2(50, 20 + cake * 50);
        }

        private Vector2 EndPosition(int cake)
        {
            return new Vector2(400, 20 + cake * 50);
        }


        internal static CakeSortingNetwork CreateTestNet(CakeShuffle state)
        {
            CakeSortingNetwork net;
            // Size 2 with a single swapper, which is also the network's one start swapper.
            net = new CakeSortingNetwork(state.Game, state, 2);
            CakeSwapper autobot = new CakeSwapper(state.Game, state);
            net.SwapSet.Add(autobot);
            net.StartSwaps.Add(autobot);
            return net;
        }
    }
}
