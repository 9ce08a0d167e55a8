// Stand-in for Zenject's fluent binders (ConcreteIdBinder, FromBinder, ScopeConcreteIdArgConditionCopyNonLazyBinder ...):
// one class whose every step edits the same binding record and returns the builder for chaining.
using System;
using System.Linq;

namespace Zenject
{
    public class BindingBuilder<TContract>
    {
        internal readonly Binding Binding;

        internal BindingBuilder(Binding binding)
        {
            Binding = binding;
        }

        public BindingBuilder<TContract> WithId(object id)
        {
            Binding.Id = id;
            return this;
        }

        public BindingBuilder<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            Binding.Concrete = typeof(TConcrete);
            Binding.Source = BindingSource.New;
            return new BindingBuilder<TConcrete>(Binding);
        }

        public BindingBuilder<TContract> FromInstance(TContract instance)
        {
            Binding.Source = BindingSource.Instance;
            Binding.Instance = instance;
            if (instance != null)
            {
                Binding.Concrete = instance.GetType();
                Binding.Owner.QueueForInject(instance);
            }
            return this;
        }

        public BindingBuilder<TContract> FromMethod(Func<InjectContext, TContract> method)
        {
            Binding.Source = BindingSource.Method;
            Binding.Method = context => method(context);
            return this;
        }

        /// <summary>
        /// includeInactive is ignored here, while in Zenject it decides whether inactive objects
        /// are searched.
        /// </summary>
        public BindingBuilder<TContract> FromComponentInHierarchy(bool includeInactive = true)
        {
            Binding.Source = BindingSource.ComponentInHierarchy;
            return this;
        }

        public BindingBuilder<TContract> FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            Binding.Source = BindingSource.ComponentInNewPrefab;
            Binding.Prefab = prefab;
            // The serialized field holds a prefab: out of the scene, only its clones live.
            UnityEngine.EngineLoop.MarkAsPrefab(prefab);
            return this;
        }

        public BindingBuilder<TContract> FromFactory<TFactory>() where TFactory : IFactory<TContract>
        {
            Binding.Source = BindingSource.Factory;
            Binding.FactoryType = typeof(TFactory);
            return this;
        }

        public BindingBuilder<TContract> AsSingle()
        {
            Binding.Scope = BindingScope.Single;
            return this;
        }

        public BindingBuilder<TContract> NonLazy()
        {
            Binding.NonLazy = true;
            return this;
        }

        public BindingBuilder<TContract> WhenInjectedInto<T>()
        {
            return WhenInjectedInto(typeof(T));
        }

        public BindingBuilder<TContract> WhenInjectedInto(params Type[] targets)
        {
            Binding.Condition = context => context.ObjectType != null &&
                                           targets.Any(t => t.IsAssignableFrom(context.ObjectType));
            return this;
        }
    }
}
