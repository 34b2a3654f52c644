using System;

namespace GramMetrics.Events {
    public class EventRecord {
        /// <summary>
        /// The args array is kept as passed and handed to Invoke unchanged, so its count and types
        /// must match the method.
        /// </summary>
        public EventRecord(double seconds, Event fired, object invokee, params Object[] args) {
            _triggerTime = seconds;
            _event = fired;
            _invokee = invokee;
            _args = args;
        }

        #region Member Properties
        /*  
         *  The time in seconds at which this event will be executed.
         */
        private double _triggerTime;
        public double TriggerTime {
            get { return _triggerTime; }
            set { _triggerTime = value; }
        }

        /*  
         *  This event is the function that may be executed.
         */
        private Event _event;
        public Event Event {
            get { return _event; }
        }

        /*  
         *  The object upon which the event is invoked.
         */
        private object _invokee;
        public object Invokee {
            get { return _invokee; }
        }

        /* 
         * The arguments passed to this function when it is invoked.
         */
        private object[] _args;
        public object[] Args {
            get { return _args; }
        }
        #endregion

        #region Member Functions
        /*   
         *  Returns true if this event should have been executed at or
         * before the time given.
         */
        public bool IsReadyAt(double totalSeconds) {
            // Uses less-or-equal, so an event whose time equals the given time counts as ready.
            return (this.TriggerTime <= totalSeconds);
        }
        
        /*  
         * Calls the contained event's method using the given
         * invokee and arguments.
         */
        public object Trigger() {
            // Exceptions thrown by the target come back wrapped by reflection; the return value is
            // whatever the method returned.
            return _event.Method.Invoke(_invokee, _args);
        }
        #endregion
    }
}
