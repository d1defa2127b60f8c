// Stand-in for the Composite UI Application Block's WorkItem: the container that builds the module's parts, holds their
// items, services, smart parts and workspaces, and joins their event publications and subscriptions through its topics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Marks a constructor parameter or property that the WorkItem fills from its services.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class ServiceDependencyAttribute : Attribute
    {
    }

    /// <summary>A container of the objects, services, smart parts and workspaces of one part of the program.</summary>
    public class WorkItem
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();

        public WorkItem()
        {
            Items = new ManagedObjectCollection<object>(this, false);
            SmartParts = new ManagedObjectCollection<object>(this, true);
            Workspaces = new WorkspaceCollection(this);
            Services = new ServiceCollection(this);
            State = new Dictionary<string, object>();
        }

        public WorkItem Parent { get; private set; }

        public WorkItem RootWorkItem
        {
            get { return Parent == null ? this : Parent.RootWorkItem; }
        }

        public ManagedObjectCollection<object> Items { get; private set; }

        public ManagedObjectCollection<object> SmartParts { get; private set; }

        public WorkspaceCollection Workspaces { get; private set; }

        public ServiceCollection Services { get; private set; }

        public Dictionary<string, object> State { get; private set; }

        /// <summary>The topics are shared by the whole tree of WorkItems.</summary>
        public EventTopicCollection EventTopics
        {
            get { return Parent == null ? _eventTopics : RootWorkItem.EventTopics; }
        }
        private readonly EventTopicCollection _eventTopics = new EventTopicCollection();

        internal Dictionary<string, object> Store
        {
            get { return _items; }
        }

        /// <summary>Creates a child WorkItem of the given type, adds it to the items and builds it.</summary>
        public TWorkItem AddChild<TWorkItem>(string id) where TWorkItem : WorkItem
        {
            return Items.AddNew<TWorkItem>(id);
        }

        /// <summary>Builds an object of the given type in this WorkItem: constructor, dependencies and event wiring.</summary>
        internal object Build(Type type)
        {
            ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false))
                ?? type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
                throw new InvalidOperationException("No public constructor on " + type.FullName);

            object[] args = ctor.GetParameters()
                .Select(p => p.IsDefined(typeof(CreateNewAttribute), false) ? CreateNew(p.ParameterType) : Resolve(p.ParameterType, true))
                .ToArray();
            object built = ctor.Invoke(args);
            if (built is WorkItem child && child != this)
                child.Parent = this;
            Inject(built);
            return built;
        }

        /// <summary>Fills the [ServiceDependency] and [CreateNew] properties of an object and joins its events to the topics.</summary>
        internal void Inject(object target)
        {
            WorkItem owner = target as WorkItem ?? this;
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanWrite)
                    continue;
                if (property.IsDefined(typeof(ServiceDependencyAttribute), true))
                    property.SetValue(target, owner.Resolve(property.PropertyType, true));
                else if (property.IsDefined(typeof(CreateNewAttribute), true))
                    property.SetValue(target, owner.CreateNew(property.PropertyType));
            }
            owner.EventTopics.Register(target, owner);
        }

        private object CreateNew(Type type)
        {
            return Items.AddNew(type, Guid.NewGuid().ToString());
        }

        internal object Resolve(Type type, bool required)
        {
            if (typeof(WorkItem).IsAssignableFrom(type))
                return this;
            object service = Services.Get(type);
            if (service == null && required)
                throw new ServiceMissingException(type);
            return service;
        }

        /// <summary>Removes the event wiring of an object that leaves this WorkItem.</summary>
        internal void Release(object item)
        {
            EventTopics.Unregister(item);
        }
    }

    /// <summary>A service was asked for that no WorkItem up the tree holds.</summary>
    public class ServiceMissingException : Exception
    {
        public ServiceMissingException(Type type)
            : base("The service " + type.FullName + " is not registered.")
        {
        }
    }

    /// <summary>The objects of one WorkItem by name; the smart-part view shows those whose class is a smart part.</summary>
    public class ManagedObjectCollection<TItem> : IEnumerable<KeyValuePair<string, TItem>>
    {
        private readonly WorkItem _workItem;
        private readonly bool _smartPartsOnly;

        internal ManagedObjectCollection(WorkItem workItem, bool smartPartsOnly)
        {
            _workItem = workItem;
            _smartPartsOnly = smartPartsOnly;
        }

        private bool Shows(object item)
        {
            return item is TItem && (!_smartPartsOnly || item.GetType().IsDefined(typeof(SmartPartAttribute), true));
        }

        public int Count
        {
            get { return this.Count(); }
        }

        public TItem this[string id]
        {
            get { return Get(id); }
        }

        /// <summary>
        /// Only stores the object under the ID. Its [ServiceDependency] and [CreateNew] properties
        /// stay unset, and its [EventPublication] and [EventSubscription] members are not joined to
        /// the topics. The Composite UI Application Block builds up an object that is added this
        /// way.
        /// </summary>
        public void Add(TItem item, string id)
        {
            if (_workItem.Store.ContainsKey(id))
                throw new ArgumentException("An object with the ID " + id + " is already in the WorkItem.", "id");
            _workItem.Store.Add(id, item);
        }

        public TTypeToBuild AddNew<TTypeToBuild>(string id) where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild), id);
        }

        public TTypeToBuild AddNew<TTypeToBuild>() where TTypeToBuild : TItem
        {
            return AddNew<TTypeToBuild>(Guid.NewGuid().ToString());
        }

        public object AddNew(Type typeToBuild, string id)
        {
            if (_workItem.Store.ContainsKey(id))
                throw new ArgumentException("An object with the ID " + id + " is already in the WorkItem.", "id");
            // Reserved first, so that objects built while this one is built find its name taken.
            _workItem.Store.Add(id, null);
            try
            {
                object built = _workItem.Build(typeToBuild);
                _workItem.Store[id] = built;
                return built;
            }
            catch
            {
                _workItem.Store.Remove(id);
                throw;
            }
        }

        public bool Contains(string id)
        {
            return _workItem.Store.TryGetValue(id, out object item) && Shows(item);
        }

        public bool Contains(object item)
        {
            return _workItem.Store.Values.Any(value => ReferenceEquals(value, item) && Shows(value));
        }

        public TItem Get(string id)
        {
            return _workItem.Store.TryGetValue(id, out object item) && Shows(item) ? (TItem)item : default(TItem);
        }

        public TTypeToGet Get<TTypeToGet>(string id) where TTypeToGet : TItem
        {
            return Get(id) is TTypeToGet found ? found : default(TTypeToGet);
        }

        public void Remove(TItem item)
        {
            string id = _workItem.Store.FirstOrDefault(pair => ReferenceEquals(pair.Value, item)).Key;
            if (id == null)
                return;
            _workItem.Store.Remove(id);
            _workItem.Release(item);
        }

        public IEnumerator<KeyValuePair<string, TItem>> GetEnumerator()
        {
            return _workItem.Store.Where(pair => Shows(pair.Value))
                .Select(pair => new KeyValuePair<string, TItem>(pair.Key, (TItem)pair.Value)).ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The workspaces by name; a name not held here is looked up in the parent WorkItems.</summary>
    public class WorkspaceCollection
    {
        private readonly WorkItem _workItem;
        private readonly Dictionary<string, IWorkspace> _workspaces = new Dictionary<string, IWorkspace>();

        internal WorkspaceCollection(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public IWorkspace this[string name]
        {
            get
            {
                if (_workspaces.TryGetValue(name, out IWorkspace workspace))
                    return workspace;
                return _workItem.Parent == null ? null : _workItem.Parent.Workspaces[name];
            }
        }

        public void Add(IWorkspace workspace, string name)
        {
            _workspaces[name] = workspace;
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }
    }

    /// <summary>The services by the type they are registered as; a service not held here comes from the parent WorkItems.</summary>
    public class ServiceCollection
    {
        private readonly WorkItem _workItem;
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        internal ServiceCollection(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public void Add<TService>(TService serviceInstance)
        {
            Add(typeof(TService), serviceInstance);
        }

        public void Add(Type serviceType, object serviceInstance)
        {
            if (_services.ContainsKey(serviceType))
                throw new ArgumentException("A service of type " + serviceType.FullName + " is already registered.");
            _services.Add(serviceType, serviceInstance);
        }

        public object AddNew(Type typeToBuild, Type registerAs)
        {
            object service = _workItem.Build(typeToBuild);
            Add(registerAs, service);
            return service;
        }

        public TService AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            return (TService)AddNew(typeof(TService), typeof(TRegisterAs));
        }

        public bool Contains<TService>()
        {
            return Get(typeof(TService)) != null;
        }

        public TService Get<TService>()
        {
            return (TService)Get(typeof(TService));
        }

        public TService Get<TService>(bool ensureExists)
        {
            object service = Get(typeof(TService));
            if (service == null && ensureExists)
                throw new ServiceMissingException(typeof(TService));
            return (TService)service;
        }

        public object Get(Type serviceType)
        {
            if (_services.TryGetValue(serviceType, out object service))
                return service;
            return _workItem.Parent == null ? null : _workItem.Parent.Services.Get(serviceType);
        }

        public void Remove<TService>()
        {
            _services.Remove(typeof(TService));
        }
    }
}
