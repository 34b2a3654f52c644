using System.Collections.Generic;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using System.Linq;

namespace GramMetrics.Events
{
    /// <summary>
    /// Game component that fires scheduled EventRecords in order of trigger time. It adds itself to
    /// the game's components on construction.
    /// </summary>
    public class EventManager : GameComponent
    {
        List<EventRecord> _events = new List<EventRecord>();
        GameTime _lastTime;
        public EventManager(GramGame game) : base(game)
        {
            Game.Components.Add(this);
        }

        public void Schedule(EventRecord eventRecord)
        {
            // TriggerTime comes in as a delay in seconds and is turned into absolute game time.
            // Before the first Update it stays as given.
            if (_lastTime != null)
            {
                eventRecord.TriggerTime += _lastTime.TotalGameTime.TotalSeconds;
            }

            // Keeps the list sorted by time. Equal times go after existing ones, so ties fire in
            // scheduling order.
            for (int i = 0; i < _events.Count; i++)
            {
                if (eventRecord.TriggerTime < _events[i].TriggerTime)
                {
                    _events.Insert(i, eventRecord);
                    return;
                }
            }
            _events.Add(eventRecord);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            _lastTime = gameTime;
            var totalTime = gameTime.TotalGameTime.TotalSeconds;
            // Because the list is sorted, only the head needs to be checked. Every due event fires
            // in the same frame. The head is removed before it fires, so a Cancel or Clear made by
            // the event itself finds the list as it stands.
            while (_events.Count > 0 && _events.First().IsReadyAt(totalTime))
            {
                EventRecord due = _events.First();
                _events.RemoveAt(0);
                due.Trigger();
            }
        }

        public void Cancel(object obj)
        {
            // Copied to a list first, because removing while enumerating the query would throw.
            IEnumerable<EventRecord> records =
                (from rec in _events
                where rec.Invokee == obj
                select rec).ToList();
            foreach (EventRecord record in records)
            {
                _events.Remove(record);
            }
        }

        public void Clear()
        {
            _events.Clear();
        }
    }
}
