/*
 * Base class for behaviour attached to an Entity, with a reflection-based message system. Handlers
 * sit in one static list shared by every component. Message invokes the first entry whose code
 * matches and whose Type this component is an instance of. Broadcast invokes every such entry, and
 * the typed overload goes through the owner entity instead. PostEvent hands the game's event
 * manager a timed record that names this component.
 */
using GramMetrics.Entities;
using GramMetrics.Events;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GramMetrics.Components
{
    class Component
    {
        private Entity _owner;
        /// <summary>
        /// Matches when the two messages share a Code and the first message's Type is one this
        /// component is an instance of, so a handler registered for a base class also matches its
        /// subclasses.
        /// </summary>
        private static Func<Message, Component, Message, bool> _findMessage = (otherMsg, self, thisMsg) => otherMsg.Code == thisMsg.Code && otherMsg.Type.IsInstanceOfType(self);
        public static List<Message> handlers = new List<Message>();

        public Component(Entity owner)
        {
            _owner = owner;
            _owner.OnDeath += new Entity.DeathEventHandler(this.OnEntityDeath);
        }

        public Entity Owner { get { return _owner; } }
        public GramGame Game { get { return this.Owner.Game; } }

        public virtual void Update(GameTime gameTime) { }

        public object Message(Message message, params object[] args)
        {
            Func<Message, bool> findMessage = Lambda.Partial(_findMessage, message, this);
            // First throws InvalidOperationException when no handler matches; the matching
            // handler's Method is invoked with this component as its target.
            return handlers.First(findMessage).Method.Invoke(this, args);
        }

        public object Message(Type toType, Message message, params object[] args)
        {
            return Owner.Message(toType, message, args);
        }

        public void Broadcast(Message message, params object[] args)
        {
            Func<Message, bool> findMessage = Lambda.Partial(_findMessage, message, this);
            foreach (Message method in handlers.Where(findMessage))
            {
                method.Method.Invoke(this, args);
            }
        }

        public virtual void OnEntityDeath() { }

        public void PostEvent(double seconds, GramMetrics.Events.Event eventDefinition, params object[] args)
        {
            Game.EventManager.Schedule(new EventRecord(seconds, eventDefinition, this, args));
        }

    }
}
