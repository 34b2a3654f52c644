/*
 * Sprite node of the sorting network that collects two cakes. It sends the one with the smaller
 * Cakeiness to OutputLow and the other to OutputHigh. AddCake fills the two slots in order, and
 * Think empties both once they are full. A swapper with a missing input counts as a start, and one
 * with a missing output counts as an end.
 */
using GramMetrics.Entities;
using GramMetrics.States;
using System;

namespace GramMetrics.MiniGames.MiniGameSort
{
    class CakeSwapper : SpriteEntity
    {
        Cake[] CakeQueue = new Cake[2];

        CakeSwapper InputA;
        CakeSwapper InputB;
        CakeSwapper OutputLow;
        CakeSwapper OutputHigh;

        public CakeSwapper(GramGame game, State state)
            : base(game, state, "Textures\\cakeswap")
        {
        }

        public bool IsStart { get { return InputA == null || InputB == null; } }

        public bool IsEnd { get { return OutputLow == null || OutputHigh == null; } }

        public bool Full { get { return CakeQueue[0] != null && CakeQueue[1] != null; } }

        protected override void Think(Microsoft.Xna.Framework.GameTime gameTime)
        {
            this.Update(gameTime);
            if (this.Full)
            {
                Cake cake0 = this.CakeQueue[0];
                Cake cake1 = this.CakeQueue[1];
                // Both slots are cleared even when the cakes are not both eatable; in that case
                // their destinations stay as they were.
                this.CakeQueue[0] = null;
                this.CakeQueue[1] = null;

                // sort
                if (cake0.Eatable && cake1.Eatable)
                {
                    if (cake0.Cakeiness < cake1.Cakeiness)
                    {
                        cake0.Destination = OutputLow;
                        cake1.Destination = OutputHigh;
                    }
                    else
                    {
                        // Ties also land here. With Cakeiness 50 in slot 0 and 25 in slot 1, cake0
                        // goes to OutputHigh and cake1 to OutputLow.
                        cake0.Destination = OutputHigh;
                        cake1.Destination = OutputLow;
                    }
                }
            }
        }

        public void AddCake(Cake cake)
        {
            if (CakeQueue[0] == null)
            {
                CakeQueue[0] = cake;
            }
            else if (CakeQueue[1] == null)
            {
                CakeQueue[1] = cake;
            }
            else
            {
                // A third cake arriving before Think has emptied the slots throws.
                throw new Exception("Too maky cakes!");
            }
        }
    }
}
