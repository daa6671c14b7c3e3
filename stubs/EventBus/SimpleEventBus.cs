// Stand-in for the SimpleEventBus library, which the package registry does not serve for net48:
// one default bus; a posted object reaches, after the delay, every method marked [EventSubscriber]
// of each registered object whose one parameter accepts the object's type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace EventBus
{
    [AttributeUsage(AttributeTargets.Method)]
    public class EventSubscriberAttribute : Attribute
    {
    }

    public class SimpleEventBus
    {
        private static readonly SimpleEventBus defaultBus = new SimpleEventBus();

        private readonly List<object> subscribers = new List<object>();

        public static SimpleEventBus GetDefaultEventBus()
        {
            return defaultBus;
        }

        public void Register(object subscriber)
        {
            lock (this.subscribers)
            {
                if (!this.subscribers.Contains(subscriber))
                {
                    this.subscribers.Add(subscriber);
                }
            }
        }

        /// <summary>
        /// Delivers on a pool thread after the delay; with no delay, on the caller's thread.
        /// </summary>
        public void Post(object eventObject, TimeSpan delay)
        {
            if (delay <= TimeSpan.Zero)
            {
                this.Deliver(eventObject);
                return;
            }
            Task.Delay(delay).ContinueWith(t => this.Deliver(eventObject));
        }

        private void Deliver(object eventObject)
        {
            object[] targets;
            lock (this.subscribers)
            {
                targets = this.subscribers.ToArray();
            }
            foreach (object target in targets)
            {
                foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.IsDefined(typeof(EventSubscriberAttribute), true) && parameters.Length == 1
                        && parameters[0].ParameterType.IsInstanceOfType(eventObject))
                    {
                        try
                        {
                            method.Invoke(target, new[] { eventObject });
                        }
                        catch (TargetInvocationException ex)
                        {
                            Console.WriteLine("EventBus: " + ex.InnerException);
                        }
                    }
                }
            }
        }
    }
}
