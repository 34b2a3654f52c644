/*
 * A cake sprite in the sorting minigame that carries a sort key, Cakeiness, and a step length per
 * update, Speed, and moves toward its Destination swapper. While Traveling it steps along Heading
 * on each update. Once within SmallNumber of the target it becomes Eatable and queues itself on
 * that swapper, which may later give it a new Destination. A null Destination counts as Done.
 */
using GramMetrics.Entities;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using System;

namespace GramMetrics.MiniGames.MiniGameSort
{
    class Cake : SpriteEntity
    {
        public readonly int Cakeiness;
        public readonly int Speed;
        internal CakeSwapper Destination;

        public enum CakeState { Uninited, Traveling, Eatable, Sorted };
        public CakeState Currently = CakeState.Uninited;

        public Cake(CakeShuffle state, int cakeiness, int speed)
            : base(state.Game, state, "Textures\\cake1")
        {
            this.Cakeiness = cakeiness;
            this.Speed = speed;
        }

        /// <summary>
        /// The arrival tolerance in pixels. A step never goes past the distance left, so the cake
        /// stops on its target.
        /// </summary>
        private static float SmallNumber = 0.2f;

        public float DistanceLeft { get { return Vector2.Distance(this.Position, Destination.Position); } }

        public bool Eatable { get { return this.DistanceLeft <= SmallNumber; } }

        public bool Done { get { return Destination == null; } }

        public Vector2 Heading
        {
            get
            {
                // Done is checked first because Eatable reads Destination.Position.
                if (this.Done || this.Eatable)
                {
                    return Vector2.Zero;
                }
                else
                {
                    return Vector2.Normalize(Destination.Position - this.Position);
                }
            }
        }

        protected override void Think(GameTime gameTime)
        {
            this.Update(gameTime);
            switch (Currently)
            {
                case CakeState.Uninited:
                    break;
                case CakeState.Traveling:
                    // Example along an axis: with 10 pixels left at Speed 3, the steps are 3, 3, 3
                    // and then 1.
                    this.Position += Heading * Math.Min(Speed, DistanceLeft);

                    if (this.Eatable)
                    {
                        this.Currently = CakeState.Eatable;
                        // Runs only once, because the cake has already left the Traveling state.
                        this.Destination.AddCake(this);
                    }
                    break;
                case CakeState.Eatable:
                    break;
                case CakeState.Sorted:
                    break;
                default:
                    break;
            }
        }
    }
}
