/*
 * Sorting minigame state that builds a two-input test network and feeds it two cakes: Cakeiness 50
 * at speed 2, and Cakeiness 25 at speed 3. The network is created first because SetInputs checks
 * the cakes against its start swappers.
 */
using GramMetrics.States;
using System.Collections.Generic;

namespace GramMetrics.MiniGames.MiniGameSort
{
    class CakeShuffle : State
    {
        private readonly CakeSortingNetwork SortingNetwork;

        public CakeShuffle()
        {
            SortingNetwork = CakeSortingNetwork.CreateTestNet(this);
            List<Cake> startingCakes = new List<Cake>();
            startingCakes.Add(new Cake(this, 50, 2));
            startingCakes.Add(new Cake(this, 25, 3));
            SortingNetwork.SetInputs(startingCakes);
        }
    }
}
