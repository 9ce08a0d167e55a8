// Stand-in for Zenject's binding records: one Bind... statement, i.e. the contract types it answers,
// where the value comes from (new, instance, method, scene, prefab, factory), its scope and condition.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    /// <summary>
    /// A binding matches a request when its contracts include the type, its Id equals the requested
    /// one (so a null Id matches only null) and any Condition passes. GetInstance caches the first
    /// value for Single scope and builds a new one on every Transient call. Create picks among a
    /// fixed instance, a method, a scene search, a new prefab, a factory's parameterless Create or
    /// a new object.
    /// </summary>
    internal enum BindingSource
    {
        New,
        Instance,
        Method,
        ComponentInHierarchy,
        ComponentInNewPrefab,
        Factory
    }

    internal enum BindingScope
    {
        Transient,
        Single
    }

    internal class Binding
    {
        public DiContainer Owner;
        public List<Type> Contracts = new List<Type>();
        public Type Concrete;
        public object Id;
        public BindingSource Source = BindingSource.New;
        public BindingScope Scope = BindingScope.Transient;
        public object Instance;
        public Func<InjectContext, object> Method;
        public UnityEngine.Object Prefab;
        public Type FactoryType;
        public Func<InjectContext, bool> Condition;
        public bool NonLazy;

        private bool _hasValue;
        private object _value;

        public bool Matches(Type contract, object id, InjectContext context)
        {
            return Contracts.Contains(contract) && Equals(Id, id) && (Condition == null || Condition(context));
        }

        public object GetInstance(InjectContext context)
        {
            if (Scope != BindingScope.Transient && _hasValue)
                return _value;

            object value;
            // AsSingle bindings made with new share one instance per concrete type in their container,
            // like Zenject (Bind<IA>().To<C>().AsSingle() and Bind<C>().AsSingle() give the same C).
            if (Scope == BindingScope.Single && Source == BindingSource.New)
                value = Owner.GetSharedSingleton(Concrete, context);
            else
                value = Create(context);

            if (Scope != BindingScope.Transient)
            {
                _hasValue = true;
                _value = value;
            }

            return value;
        }

        private object Create(InjectContext context)
        {
            switch (Source)
            {
                case BindingSource.Instance:
                    return Instance;
                case BindingSource.Method:
                    return Method(new InjectContext
                    {
                        Container = context.Container ?? Owner,
                        MemberType = context.MemberType,
                        MemberName = context.MemberName,
                        ObjectType = context.ObjectType,
                        ObjectInstance = context.ObjectInstance,
                        Identifier = context.Identifier,
                        Optional = context.Optional,
                        ParentContext = context.ParentContext
                    });
                case BindingSource.ComponentInHierarchy:
                    return Owner.FindComponentInScene(Concrete);
                case BindingSource.ComponentInNewPrefab:
                    return Owner.InstantiatePrefabForComponent(Concrete, Prefab, null);
                case BindingSource.Factory:
                {
                    var factory = Owner.Instantiate(FactoryType);
                    var create = FactoryType.GetMethods().First(m => m.Name == "Create" && m.GetParameters().Length == 0);
                    return create.Invoke(factory, null);
                }
                default:
                    return Owner.InstantiateType(Concrete, null, context);
            }
        }

        public override string ToString()
        {
            return string.Join(", ", Contracts.Select(c => c.Name)) + " -> " + (Concrete != null ? Concrete.Name : "?") +
                   (Id != null ? " (Id " + Id + ")" : "");
        }
    }
}
