/*
 * Lets subclasses raise their own delegate-typed fields by name through reflection. The base
 * constructor indexes every non-public instance delegate field of the runtime type, and RaiseEvent
 * later looks up one field by name and calls each subscribed handler in turn.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace peldador.Utils
{
    public abstract class EventCentral
    {
        private Dictionary<string, FieldInfo> events;

        /// <summary>
        /// GetType returns the most-derived type, so the subclass's fields are indexed here even
        /// though its constructor has not run yet.
        /// </summary>
        public EventCentral()
        {
            LoadEvents();
        }

        private void LoadEvents()
        {
            events = new Dictionary<string, FieldInfo>();
            Type t = this.GetType();

            // Private fields declared in base classes of the runtime type are not returned by this
            // lookup, so only delegates declared in the most-derived class or inherited as
            // non-private are found.
            const BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo[] fields = t.GetFields(bindingFlags);

            foreach (var field in fields)
            {
                if (field.FieldType.IsSubclassOf(typeof(Delegate)))
                {
                    events.Add(field.Name, field);
                }
            }
        }

        public void RaiseEvent(string eventName, params object[] parameters)
        {
            // An unknown name throws KeyNotFoundException.
            FieldInfo eventDelegate = events[eventName];

            object del = eventDelegate.GetValue(this);
            var multicastDel = del as MulticastDelegate;

            // The field is null when nothing is subscribed, in which case raising does nothing.
            if (multicastDel != null)
            {
                foreach (var single in multicastDel.GetInvocationList())
                {
                    // Parameters must match the delegate's signature, and an exception thrown by a
                    // handler comes out wrapped in TargetInvocationException and stops the
                    // handlers after it.
                    single.Method.Invoke(single.Target, parameters);
                }
            }
        }
    }
}
