using System;
using System.Linq;
using System.Reflection;

namespace GramMetrics.Events {
    /**  
     * An Event object refers to some method that it has the ability to call.  Events
     * can refer to any objects (by a passed invokee).  In this way events are similar
     * to closures and partial functions. 
     */
    public class Event {

        private MethodInfo _methodInfo;
        public MethodInfo Method {
            get { return _methodInfo; }
        }

        public Event(Type type, string methodName) {
            // Takes the first public method with that name; overloads are not told apart, and a
            // missing name makes First throw.
            _methodInfo = type.GetMethods().First(method => method.Name.Equals(methodName));
        }
        
    }
}
