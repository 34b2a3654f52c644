/*
 * Base screen of the game, holding a list of entities that it updates, hit-tests and draws each
 * frame. Entities added through AddEntity wait in a separate list. They join the main list after
 * the update loop or at the start of Draw, so the main list is not changed while it is being
 * walked. Update removes dead entities, sends a fresh left click to the topmost clickable entity
 * it hits, then updates every entity. Draw paints live, visible entities in rising DrawOrder.
 */
using GramMetrics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GramMetrics.States
{
    public abstract class State
    {
        #region Components

        protected MouseState prevMouseState;

        public double MilliSecondsSinceStateStart;
        protected bool _firstUpdateForState;

        #endregion

        #region Entities

        private List<Entity> _entities;
        private List<Entity> _entitiesToAdd;

        internal List<Entity> Entities
        {
            get { return _entities; }
        }

        #endregion

        public GramGame Game
        {
            get { return GramGame.Instance; }
        }

        public State()
        {
            // Seeding with the current mouse state keeps a button already held on entry from
            // counting as a new click.
            prevMouseState = Mouse.GetState();
            _entities = new List<Entity>();
            _entitiesToAdd = new List<Entity>();
        }

        #region * File management * *
        public virtual void LoadContent(ContentManager content) { }
        #endregion

        #region * Events * *

        public virtual void Enter(GramGame game)
        {
            MilliSecondsSinceStateStart = 0;
        }

        public virtual void Update(GameTime gameTime)
        {
            MilliSecondsSinceStateStart += gameTime.ElapsedGameTime.TotalMilliseconds;
            List<Entity> toRemove = _entities.Where(item => item.IsDead).ToList();
            toRemove.ForEach(e => _entities.Remove(e));

            MouseState mouseState = Mouse.GetState();
            // Only the frame where the button changes from released to pressed counts as a click.
            if (mouseState.LeftButton.Equals(ButtonState.Pressed) && prevMouseState.LeftButton.Equals(ButtonState.Released))
            {
                // Highest DrawOrder comes first, so the entity drawn on top wins; break stops
                // after the first hit.
                List<Entity> entities = _entities.OrderByDescending(entity => entity.DrawOrder).ToList();
                foreach (Entity e in entities)
                {
                    if (e.IsClickable)
                    {
                        if (e.IsClicked(Mouse.GetState().X, Mouse.GetState().Y))
                        {
                            e.OnClick(Mouse.GetState().X, Mouse.GetState().Y);
                            break;
                        }
                    }
                }
            }

            _entities.ForEach(entity => entity.Update(gameTime));
            // Entities queued during the updates join here and get their first Update on the next
            // frame.
            _entities.AddRange(_entitiesToAdd);
            _entitiesToAdd.Clear();
            prevMouseState = Mouse.GetState();
        }

        public virtual void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Flushing here lets entities queued before the first Update still be drawn.
            _entities.AddRange(_entitiesToAdd);
            _entitiesToAdd.Clear();
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            // OrderBy is stable, so entities with equal DrawOrder are drawn in list order.
            List<Entity> entities = _entities.OrderBy(entity => entity.DrawOrder).ToList();
            foreach (Entity e in entities)
            {
                if (!e.IsDead && e.DrawMe)
                {
                    e.DrawSprites(gameTime, spriteBatch);
                }
            }
            spriteBatch.End();
        }

        public virtual void Exit() { }
        public virtual void UnloadContent() { }

        #endregion

        #region * Attributes & Accessors  * *

        public virtual bool IsBlocking
        {
            get
            {
                return true;
            }
        }

        internal State PreviousState
        {
            get
            {
                // Throws ArgumentOutOfRangeException for the state at index 0, or for a state not
                // in Game.states.
                return Game.states[Game.states.IndexOf(this) - 1];
            }
        }

        #endregion

        #region * Methods * *

        internal void AddEntity(Entity newEntity)
        {
            _entitiesToAdd.Add(newEntity);
            // Called right away, while the entity is only queued and not yet in Entities.
            newEntity.AddedToState();
        }

        #endregion

    } // class State
}
