/*
 * Binds a numeric code to a public method of a type, looked up by name, and adds the new binding
 * to Component.handlers as soon as it is constructed.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace GramMetrics.Components
{
    internal class Message
    {
        private int _code;
        private MethodInfo _methodInfo;
        private Type _type;

        public int Code
        {
            get { return _code; }
        }

        public Type Type
        {
            get { return _type; }
        }

        public MethodInfo Method
        {
            get { return _methodInfo; }
        }

        public Message(Type type, String methodName)
        {
            _type = type;
            _code = GramGame.UniqueID;
            // GetMethods with no binding flags lists only public methods. First throws
            // InvalidOperationException when no name matches, and among overloads it takes
            // whichever is listed first.
            _methodInfo = type.GetMethods()
                .First(methodInfo => methodInfo.Name.Equals(methodName));
            
            Component.handlers.Add(this);
        }
    }
}
