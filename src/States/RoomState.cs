/*
 * RoomState adds a full-window background sprite when it is given a texture path.
 * GrandmasHouseState fixes the living-room texture and leaves the following state to subclasses
 * through NextState. It enters that state either from OnLastClick, with a transition, or from
 * Exit, with a push when no state remains on top.
 */
using Microsoft.Xna.Framework;

namespace GramMetrics.States
{
    using GramMetrics.Entities;
    using GramMetrics.Events;

    internal class RoomState : State
    {
        // The following are used for color transitions
        private const float _fadeDuration = 1f; // in seconds

        string _bckgrndTex;

        SpriteEntity _bckgrndEntity;

        public RoomState(string bckgrndTex)
        {
            _bckgrndTex = bckgrndTex;
            if (_bckgrndTex != null)
            {
                _bckgrndEntity = new SpriteEntity(Game, this, _bckgrndTex, Vector2.Zero, Game.Width, Game.Height);
                // The lowest possible DrawOrder, below any value another entity can have.
                _bckgrndEntity.DrawOrder = short.MinValue;
                AddEntity(_bckgrndEntity);
            }
            else
            {
                _bckgrndEntity = null;
            }
        }

        
    }

    // this class has special behaviors that can be shared among all 
    // the instances of the scenario nodes in grandma's house
    internal abstract class GrandmasHouseState : RoomState
    {
        protected MessageEntity _firstMessage;
        protected static readonly int MESSAGE_DISTANCE_FROM_EDGES = 25;

        protected abstract State NextState();

        internal MessageEntity FirstMessage 
        {
            get
            {
                return _firstMessage;
            }
            set
            {
                _firstMessage = value;
                // Setting the first message makes it Modal, so it takes clicks anywhere; assigning
                // null throws a NullReferenceException here.
                _firstMessage.Modal = true;
            }
        }

        protected GrandmasHouseState():base("Textures//GramsHouse//LivingRoom")
        {

        }
      
        public override void Exit()
        {
            base.Exit();
            if (Game.TopState == null)
            {
                State nextState = this.NextState();
                // A null NextState ends the chain with nothing pushed.
                if (nextState != null)
                {
                    Game.PushState(nextState);
                }
            }
        }

        internal void OnLastClick(int x, int y)
        {
            State nextState = this.NextState();
            if (nextState != null)
            {
                Game.TransitionTo(nextState);
            }
        }
    }
}
