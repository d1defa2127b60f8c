// Stand-in for the Composite UI Application Block's event broker: named topics that carry an event from its publishers
// to the subscribed methods, within the scope of WorkItems the publisher names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Which subscribers a fired topic reaches.</summary>
    public enum PublicationScope
    {
        /// <summary>Every subscriber.</summary>
        Global,
        /// <summary>The subscribers of the WorkItem that fires.</summary>
        WorkItem,
        /// <summary>The subscribers of the WorkItem that fires and of its descendants.</summary>
        Descendants
    }

    /// <summary>On which thread a subscriber is called.</summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that fires.</summary>
        Publisher,
        /// <summary>On the thread that subscribed (the user-interface thread).</summary>
        UserInterface
    }

    /// <summary>Marks an event whose raising fires the topic.</summary>
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public sealed class EventPublicationAttribute : Attribute
    {
        public EventPublicationAttribute(string topic)
            : this(topic, PublicationScope.Global)
        {
        }

        public EventPublicationAttribute(string topic, PublicationScope scope)
        {
            Topic = topic;
            Scope = scope;
        }

        public string Topic { get; private set; }

        public PublicationScope Scope { get; private set; }
    }

    /// <summary>Marks a method that the topic calls when it is fired.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic)
        {
            Topic = topic;
        }

        public EventSubscriptionAttribute(string topic, ThreadOption threadOption)
        {
            Topic = topic;
            ThreadOption = threadOption;
        }

        public string Topic { get; private set; }

        public ThreadOption ThreadOption { get; set; }
    }

    /// <summary>The topics by name; a topic is made the first time it is named.</summary>
    public class EventTopicCollection
    {
        private readonly Dictionary<string, EventTopic> _topics = new Dictionary<string, EventTopic>();
        private readonly List<Publication> _publications = new List<Publication>();

        public EventTopic this[string topicName]
        {
            get
            {
                lock (_topics)
                {
                    if (!_topics.TryGetValue(topicName, out EventTopic topic))
                    {
                        topic = new EventTopic(topicName);
                        _topics.Add(topicName, topic);
                    }
                    return topic;
                }
            }
        }

        public bool Contains(string topicName)
        {
            lock (_topics)
                return _topics.ContainsKey(topicName);
        }

        /// <summary>Joins the [EventPublication] events and [EventSubscription] methods of an object built in a WorkItem.</summary>
        internal void Register(object item, WorkItem workItem)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = item.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (EventInfo eventInfo in type.GetEvents(all | BindingFlags.DeclaredOnly))
                    foreach (EventPublicationAttribute attribute in eventInfo.GetCustomAttributes<EventPublicationAttribute>())
                    {
                        var publication = new Publication(item, eventInfo, this[attribute.Topic], workItem, attribute.Scope);
                        lock (_publications)
                            _publications.Add(publication);
                    }
                foreach (MethodInfo method in type.GetMethods(all | BindingFlags.DeclaredOnly))
                    foreach (EventSubscriptionAttribute attribute in method.GetCustomAttributes<EventSubscriptionAttribute>())
                        this[attribute.Topic].AddSubscription(item, method, workItem, attribute.ThreadOption);
            }
        }

        /// <summary>Removes every publication and subscription of an object.</summary>
        internal void Unregister(object item)
        {
            lock (_publications)
            {
                foreach (Publication publication in _publications.Where(p => p.Publisher == item).ToList())
                {
                    publication.Detach();
                    _publications.Remove(publication);
                }
            }
            lock (_topics)
                foreach (EventTopic topic in _topics.Values)
                    topic.RemoveSubscriber(item);
        }

        /// <summary>Fires the topic each time the publisher raises its event.</summary>
        private sealed class Publication
        {
            private readonly EventInfo _event;
            private readonly EventTopic _topic;
            private readonly WorkItem _workItem;
            private readonly PublicationScope _scope;
            private readonly Delegate _handler;

            public Publication(object publisher, EventInfo eventInfo, EventTopic topic, WorkItem workItem, PublicationScope scope)
            {
                Publisher = publisher;
                _event = eventInfo;
                _topic = topic;
                _workItem = workItem;
                _scope = scope;
                MethodInfo raise = typeof(Publication).GetMethod("Raised", BindingFlags.Instance | BindingFlags.NonPublic);
                _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, raise);
                eventInfo.GetAddMethod(true).Invoke(publisher, new object[] { _handler });
            }

            public object Publisher { get; private set; }

            public void Detach()
            {
                _event.GetRemoveMethod(true).Invoke(Publisher, new object[] { _handler });
            }

            private void Raised(object sender, EventArgs e)
            {
                _topic.Fire(sender, e, _workItem, _scope);
            }
        }
    }

    /// <summary>One named event and the methods subscribed to it.</summary>
    public class EventTopic
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public EventTopic(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Calls every subscriber in the scope, each with the sender and the event's arguments.</summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            List<Subscription> reached;
            lock (_subscriptions)
                reached = _subscriptions.Where(s => InScope(s.WorkItem, workItem, scope)).ToList();
            // A subscriber that throws ends this loop, so the subscribers after it in the list are
            // not called and its exception reaches the publisher unwrapped. The Composite UI
            // Application Block instead calls every subscriber first and then throws the
            // exceptions it gathered together in one EventTopicException.
            foreach (Subscription subscription in reached)
                subscription.Call(sender, e);
        }

        private static bool InScope(WorkItem subscriber, WorkItem publisher, PublicationScope scope)
        {
            switch (scope)
            {
                case PublicationScope.WorkItem:
                    return subscriber == publisher;
                case PublicationScope.Descendants:
                    for (WorkItem item = subscriber; item != null; item = item.Parent)
                        if (item == publisher)
                            return true;
                    return false;
                default:
                    return true;
            }
        }

        public void AddSubscription(object subscriber, string handlerMethodName, WorkItem workItem, ThreadOption threadOption)
        {
            AddSubscription(subscriber, handlerMethodName, null, workItem, threadOption);
        }

        /// <summary>Subscribes the named method; the parameter types choose among methods of that name.</summary>
        public void AddSubscription(object subscriber, string handlerMethodName, Type[] parameterTypes, WorkItem workItem, ThreadOption threadOption)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo method = parameterTypes == null
                ? subscriber.GetType().GetMethod(handlerMethodName, all)
                : subscriber.GetType().GetMethod(handlerMethodName, all, null, parameterTypes, null);
            if (method == null)
                throw new ArgumentException("The subscriber has no method " + handlerMethodName + " that takes the given parameters.");
            AddSubscription(subscriber, method, workItem, threadOption);
        }

        internal void AddSubscription(object subscriber, MethodInfo method, WorkItem workItem, ThreadOption threadOption)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.Any(s => s.Subscriber == subscriber && s.Method == method))
                    return;
                _subscriptions.Add(new Subscription(subscriber, method, workItem, threadOption));
            }
        }

        public void RemoveSubscription(object subscriber, string handlerMethodName)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Method.Name == handlerMethodName);
        }

        internal void RemoveSubscriber(object subscriber)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Subscriber == subscriber);
        }

        private sealed class Subscription
        {
            private readonly SynchronizationContext _context;

            public Subscription(object subscriber, MethodInfo method, WorkItem workItem, ThreadOption threadOption)
            {
                // The subscriber is held by a strong reference, so it stays alive until
                // RemoveSubscriber or RemoveSubscription drops it. The Composite UI Application
                // Block holds subscribers by weak references.
                Subscriber = subscriber;
                Method = method;
                WorkItem = workItem;
                _context = threadOption == ThreadOption.UserInterface ? SynchronizationContext.Current : null;
            }

            public object Subscriber { get; private set; }

            public MethodInfo Method { get; private set; }

            public WorkItem WorkItem { get; private set; }

            public void Call(object sender, EventArgs e)
            {
                object[] args = Method.GetParameters().Length == 0 ? new object[0] : new object[] { sender, e };
                if (_context == null || _context == SynchronizationContext.Current)
                    Invoke(args);
                else
                    _context.Send(state => Invoke(args), null);
            }

            private void Invoke(object[] args)
            {
                try
                {
                    Method.Invoke(Subscriber, args);
                }
                catch (TargetInvocationException exception)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
        }
    }
}
