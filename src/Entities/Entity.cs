/*
 * Game object that a State updates, draws and hit-tests each frame, and that owns a list of
 * components. Update runs Think and then each component's Update in list order, but only while the
 * entity is alive. Messages are relayed to components in list order. Component lookups compare
 * exact runtime types, so a subclass never satisfies a request for its base type. Die marks the
 * entity dead and cancels its scheduled events, and the owning State drops it on its next Update.
 */
using GramMetrics.Components;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GramMetrics.Entities
{
    class Entity
    {
        protected State State { get; set; }

        internal bool IsDead { get; set; }
        internal bool DrawMe { get; set; }

        /// <summary>
        /// Higher values are drawn later, so they end up on top, and they are tested first for
        /// clicks.
        /// </summary>
        internal int DrawOrder { get; set; }

        internal bool IsClickable { get; set; }
    	

        public delegate void DeathEventHandler();
        public event DeathEventHandler OnDeath { add { } remove { } }
         
        private List<Component> _components = new List<Component>();

        internal Entity(GramGame game, State state)
        {
            this.State = state;
            this.IsDead = false;
            this.DrawMe = true;
            this.IsClickable = true;
        }

        /// <summary>
        /// Read from GramGame.Instance rather than stored on the entity.
        /// </summary>
        public GramGame Game { get { return GramGame.Instance; } }

        internal List<Component> Components { get { return _components; } }

        public void Update(GameTime gameTime)
        {
            if (!IsDead)
            {
                Think(gameTime);
                this.Components.ForEach(component => component.Update(gameTime));
            }
        }

        internal virtual void AddedToState() { }

        protected virtual void Think(GameTime gameTime) { }

        internal object Message(Message msg, params object[] args)
        {
            // Select is lazy, so components after the first one that returns a non-null result are
            // not messaged; when no component returns a result, this returns null.
            return this.Components.Select(comp => comp.Message(msg, args)).FirstOrDefault(result => result != null);
        }

        internal object Message(Type toType, Message msg, params object[] args)
        {
            return this.Components.Where(comp => comp.GetType().Equals(toType)).Select(comp => comp.Message(msg, args)).FirstOrDefault(result => result != null);
        }

        internal void Broadcast(Message message, params object[] args)
        {
            foreach (Component comp in this.Components)
            {
                comp.Broadcast(message, args);
            }
        }

        internal bool HasComponent(Type ofType)
        {
            return this.Components.Any(comp => comp.GetType().Equals(ofType));
        }

        internal Component GetComponent(Type ofType)
        {
            // Throws InvalidOperationException when no component has exactly this type;
            // HasComponent can be checked first.
            return this.Components.First(comp => comp.GetType().Equals(ofType));
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)this.Components.First(comp => comp.GetType().Equals(typeof(T)));
        }
        public List<T> GetComponents<T>() where T : Component
        {
            // Returns an empty list rather than throwing when nothing matches.
            return this.Components.Where(comp => comp.GetType().Equals(typeof(T))).Cast<T>().ToList();
        }


        public virtual void Die()
        {
            this.IsDead = true;
            Game.EventManager.Cancel(this);
        }

        #region Clicking

        internal virtual bool IsClicked(int x, int y)
        {
            // A plain entity is never hit, so State.Update moves on to the entities drawn below
            // it.
            return false;
        }

        internal virtual void OnClick(int x, int y)
        {
        }

        #endregion

        #region Drawing

        public virtual void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch) { }

        #endregion
    }
}
