// Stand-in for Zenject's DiContainer: a small working container. Bindings are looked up in this
// container first and then in its parent (the project container); constructor, field, property and
// method injection ([Inject], with Id); a List<T> asks for every binding of T.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        private const BindingFlags InstanceMembers =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly ConditionalWeakTable<object, object> Injected = new ConditionalWeakTable<object, object>();

        [ThreadStatic] private static List<Type> _building;

        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly List<object> _injectQueue = new List<object>();

        public DiContainer()
        {
        }

        public DiContainer(DiContainer parentContainer)
        {
            ParentContainer = parentContainer;
        }

        public DiContainer ParentContainer { get; }

        // ---------------------------------------------------------------- binding

        public BindingBuilder<TContract> Bind<TContract>()
        {
            return new BindingBuilder<TContract>(AddBinding(typeof(TContract), new[] { typeof(TContract) }));
        }

        public BindingBuilder<T> BindInterfacesAndSelfTo<T>()
        {
            var contracts = typeof(T).GetInterfaces().Concat(new[] { typeof(T) });
            return new BindingBuilder<T>(AddBinding(typeof(T), contracts));
        }

        public BindingBuilder<TContract> BindInstance<TContract>(TContract instance)
        {
            return Bind<TContract>().FromInstance(instance);
        }

        /// <summary>Old-style signals: the signal class is bound as one instance for the container.</summary>
        public BindingBuilder<TSignal> DeclareSignal<TSignal>()
        {
            return Bind<TSignal>().AsSingle();
        }

        public void QueueForInject(object instance)
        {
            _injectQueue.Add(instance);
        }

        private Binding AddBinding(Type concrete, IEnumerable<Type> contracts)
        {
            var binding = new Binding { Owner = this, Concrete = concrete };
            binding.Contracts.AddRange(contracts.Distinct());
            _bindings.Add(binding);
            return binding;
        }

        // ---------------------------------------------------------------- resolving

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        public object Resolve(Type contract)
        {
            return Resolve(new InjectContext(this, contract));
        }

        public TContract ResolveId<TContract>(object id)
        {
            return (TContract)ResolveId(typeof(TContract), id);
        }

        public object ResolveId(Type contract, object id)
        {
            return Resolve(new InjectContext(this, contract, id));
        }

        public TContract TryResolve<TContract>() where TContract : class
        {
            return (TContract)Resolve(new InjectContext(this, typeof(TContract)) { Optional = true });
        }

        public object Resolve(InjectContext context)
        {
            if (context.Container == null)
                context.Container = this;

            var type = context.MemberType;
            if (type == typeof(DiContainer))
                return this;

            var binding = FindBinding(context);
            if (binding != null)
                return binding.GetInstance(context);

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in ResolveAll(element, context))
                    list.Add(item);
                return list;
            }

            if (context.Optional)
                return type.IsValueType ? Activator.CreateInstance(type) : null;

            throw new ZenjectException("Unable to resolve '" + type.FullName + "'" +
                                       (context.Identifier != null ? " with Id '" + context.Identifier + "'" : "") +
                                       (context.ObjectType != null ? " while building '" + context.ObjectType.FullName + "'" : "") +
                                       BuildChain());
        }

        private Binding FindBinding(InjectContext context)
        {
            for (var container = this; container != null; container = container.ParentContainer)
            {
                var matches = container._bindings
                    .Where(b => b.Matches(context.MemberType, context.Identifier, context))
                    .ToList();
                if (matches.Count == 0)
                    continue;

                // A binding with a condition (WhenInjectedInto) is more specific than one without.
                var conditional = matches.Where(b => b.Condition != null).ToList();
                if (conditional.Count > 0)
                    matches = conditional;

                if (matches.Count > 1)
                    throw new ZenjectException("Found multiple matches for '" + context.MemberType.FullName + "'" +
                                               (context.ObjectType != null ? " while building '" + context.ObjectType.FullName + "'" : "") +
                                               ": " + string.Join("; ", matches));
                return matches[0];
            }

            return null;
        }

        private List<object> ResolveAll(Type contract, InjectContext parent)
        {
            var context = new InjectContext
            {
                Container = this,
                MemberType = contract,
                ObjectType = parent.ObjectType,
                ObjectInstance = parent.ObjectInstance,
                MemberName = parent.MemberName,
                Identifier = parent.Identifier,
                ParentContext = parent.ParentContext
            };

            var result = new List<object>();
            for (var container = this; container != null; container = container.ParentContainer)
            {
                foreach (var binding in container._bindings.Where(b => b.Matches(contract, context.Identifier, context)).ToList())
                    result.Add(binding.GetInstance(context));
            }

            return result;
        }

        /// <summary>
        /// Every object this container itself binds under the given interface (no parent, no
        /// conditional bindings), each once: the context's IInitializable/ITickable/... lists.
        /// </summary>
        internal List<T> ResolveLocal<T>()
        {
            var result = new List<T>();
            var context = new InjectContext(this, typeof(T));
            foreach (var binding in _bindings.Where(b => b.Condition == null && b.Contracts.Contains(typeof(T))).ToList())
            {
                var instance = binding.GetInstance(context);
                if (instance is T item && !result.Any(x => ReferenceEquals(x, item)))
                    result.Add(item);
            }

            return result;
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
                binding.GetInstance(new InjectContext(this, binding.Contracts[0]) { Identifier = binding.Id });
        }

        internal void FlushInjectQueue()
        {
            while (_injectQueue.Count > 0)
            {
                var queued = _injectQueue.ToList();
                _injectQueue.Clear();
                foreach (var instance in queued)
                    Inject(instance);
            }
        }

        internal object GetSharedSingleton(Type concrete, InjectContext context)
        {
            if (_singletons.TryGetValue(concrete, out var instance))
                return instance;

            instance = InstantiateType(concrete, null, context);
            _singletons[concrete] = instance;
            return instance;
        }

        // ---------------------------------------------------------------- creating

        public T Instantiate<T>()
        {
            return (T)InstantiateType(typeof(T), null, null);
        }

        public T Instantiate<T>(IEnumerable<object> extraArgs)
        {
            return (T)InstantiateType(typeof(T), extraArgs, null);
        }

        public object Instantiate(Type type)
        {
            return InstantiateType(type, null, null);
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent)
        {
            // The clone is made straight from the prefab, so Awake and OnEnable on its active
            // objects run before InjectGameObject fills their [Inject] members. Zenject instead
            // instantiates the prefab inactive, injects it, and only then activates it, so
            // injected values are already set in Awake.
            var clone = parent != null ? UnityEngine.Object.Instantiate(prefab, parent) : UnityEngine.Object.Instantiate(prefab);
            var gameObject = clone as GameObject ?? ((Component)clone).gameObject;
            InjectGameObject(gameObject);
            return gameObject;
        }

        public object InstantiatePrefabForComponent(Type type, UnityEngine.Object prefab, Transform parent)
        {
            var gameObject = InstantiatePrefab(prefab, parent);
            var component = gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType);
            if (component == null)
                throw new ZenjectException("Prefab '" + prefab.name + "' has no component '" + type.FullName + "'");
            return component;
        }

        internal object InstantiateType(Type type, IEnumerable<object> extraArgs, InjectContext parent)
        {
            var args = extraArgs?.ToList() ?? new List<object>();

            // This stub builds a Component on a new GameObject, and a ScriptableObject through
            // CreateInstance. Zenject's plain Instantiate refuses both kinds of type and points
            // the caller to InstantiateComponent, InstantiatePrefab or
            // InstantiateScriptableObjectResource instead.
            if (typeof(Component).IsAssignableFrom(type))
                return CreateComponentOnNewGameObject(type, type.Name, args);

            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var asset = ScriptableObject.CreateInstance(type);
                InjectMembers(asset, args);
                return asset;
            }

            if (type.IsAbstract || type.IsInterface)
                throw new ZenjectException("Cannot create '" + type.FullName + "': it is abstract or an interface and has no concrete binding" +
                                           (parent?.ObjectType != null ? " (asked by '" + parent.ObjectType.FullName + "')" : "") + BuildChain());

            _building ??= new List<Type>();
            if (_building.Contains(type))
                throw new ZenjectException("Circular dependency on '" + type.FullName + "'" + BuildChain());

            _building.Add(type);
            object instance;
            try
            {
                var constructor = PickConstructor(type);
                if (constructor == null)
                {
                    instance = Activator.CreateInstance(type);
                }
                else
                {
                    var values = constructor.GetParameters()
                        .Select(p => ResolveParameter(p, type, null, args))
                        .ToArray();
                    instance = constructor.Invoke(values);
                }
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw new ZenjectException("Constructor of '" + type.FullName + "' failed: " + e.InnerException.Message, e.InnerException);
            }
            finally
            {
                _building.Remove(type);
            }

            // Any extra arguments that no constructor parameter, field, property or [Inject]
            // method parameter took stay in args and are dropped silently here. Zenject instead
            // throws when extra arguments passed to an instantiate or inject call go unused.
            InjectMembers(instance, args);
            return instance;
        }

        private Component CreateComponentOnNewGameObject(Type type, string name, List<object> args)
        {
            // Created inactive so Awake/OnEnable run after injection, as in Zenject.
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            var component = gameObject.AddComponent(type);
            InjectMembers(component, args ?? new List<object>());
            gameObject.SetActive(true);
            return component;
        }

        private static ConstructorInfo PickConstructor(Type type)
        {
            var all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var marked = all.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false));
            if (marked != null)
                return marked;

            var candidates = all.Where(c => c.IsPublic).ToList();
            if (candidates.Count == 0)
                candidates = all.ToList();
            if (candidates.Count == 0)
                return null;
            if (candidates.Count == 1)
                return candidates[0];
            return candidates.OrderBy(c => c.GetParameters().Length).First();
        }

        private object ResolveParameter(ParameterInfo parameter, Type owner, object instance, List<object> extraArgs)
        {
            var extra = extraArgs.FirstOrDefault(a => a != null && parameter.ParameterType.IsInstanceOfType(a));
            if (extra != null)
            {
                extraArgs.Remove(extra);
                return extra;
            }

            var attribute = parameter.GetCustomAttribute<InjectAttribute>();
            var context = new InjectContext
            {
                Container = this,
                MemberType = parameter.ParameterType,
                MemberName = parameter.Name,
                ObjectType = owner,
                ObjectInstance = instance,
                Identifier = attribute?.Id,
                Optional = (attribute?.Optional ?? false) || parameter.HasDefaultValue
            };

            if (parameter.HasDefaultValue && parameter.ParameterType != typeof(DiContainer) && FindBinding(context) == null)
                return parameter.DefaultValue;
            return Resolve(context);
        }

        // ---------------------------------------------------------------- injecting

        public void Inject(object instance)
        {
            Inject(instance, null);
        }

        public void Inject(object instance, IEnumerable<object> extraArgs)
        {
            if (instance == null || Injected.TryGetValue(instance, out _))
                return;
            InjectMembers(instance, extraArgs?.ToList() ?? new List<object>());
        }

        /// <summary>Injects every MonoBehaviour on the object and its children, active or not.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(behaviour);
        }

        private void InjectMembers(object instance, List<object> extraArgs)
        {
            Injected.AddOrUpdate(instance, null);

            var owner = instance.GetType();
            var chain = new List<Type>();
            for (var type = owner; type != null && type != typeof(object); type = type.BaseType)
            {
                if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal))
                    break;
                chain.Insert(0, type);
            }

            foreach (var type in chain)
            {
                foreach (var field in type.GetFields(InstanceMembers))
                {
                    var attribute = field.GetCustomAttribute<InjectAttribute>();
                    if (attribute == null)
                        continue;
                    field.SetValue(instance, ResolveMember(field.FieldType, field.Name, attribute, owner, instance, extraArgs));
                }

                foreach (var property in type.GetProperties(InstanceMembers))
                {
                    var attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute == null)
                        continue;
                    var value = ResolveMember(property.PropertyType, property.Name, attribute, owner, instance, extraArgs);
                    var setter = property.GetSetMethod(true);
                    if (setter != null)
                        setter.Invoke(instance, new[] { value });
                    else
                        type.GetField("<" + property.Name + ">k__BackingField", InstanceMembers)?.SetValue(instance, value);
                }
            }

            foreach (var type in chain)
            {
                foreach (var method in type.GetMethods(InstanceMembers))
                {
                    if (!method.IsDefined(typeof(InjectAttribute), false))
                        continue;
                    var values = method.GetParameters()
                        .Select(p => ResolveParameter(p, owner, instance, extraArgs))
                        .ToArray();
                    try
                    {
                        method.Invoke(instance, values);
                    }
                    catch (TargetInvocationException e) when (e.InnerException != null)
                    {
                        throw new ZenjectException("[Inject] method " + type.Name + "." + method.Name + " failed: " + e.InnerException.Message, e.InnerException);
                    }
                }
            }
        }

        private object ResolveMember(Type memberType, string name, InjectAttribute attribute, Type owner, object instance, List<object> extraArgs)
        {
            var extra = extraArgs.FirstOrDefault(a => a != null && memberType.IsInstanceOfType(a));
            if (extra != null)
            {
                extraArgs.Remove(extra);
                return extra;
            }

            return Resolve(new InjectContext
            {
                Container = this,
                MemberType = memberType,
                MemberName = name,
                ObjectType = owner,
                ObjectInstance = instance,
                Identifier = attribute.Id,
                Optional = attribute.Optional
            });
        }

        // ---------------------------------------------------------------- scene

        /// <summary>FromComponentInHierarchy: the first component of the type among the scene's objects.</summary>
        internal object FindComponentInScene(Type type)
        {
            foreach (var component in SceneComponents<Component>())
            {
                if (!type.IsInstanceOfType(component))
                    continue;
                Inject(component);
                return component;
            }

            throw new ZenjectException("No component '" + type.FullName + "' in the scene (FromComponentInHierarchy)" + BuildChain());
        }

        /// <summary>Every component of the active scene, active or not (prefabs are not in the scene).</summary>
        internal IEnumerable<T> SceneComponents<T>() where T : Component
        {
            // Only the active scene's root objects are read, not the scene that holds the calling
            // context. Zenject's SceneContext injects the objects of its own scene, so the two
            // differ when several scenes are loaded additively and another one is active.
            foreach (var root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (root == null)
                    continue;
                foreach (var component in root.GetComponentsInChildren<T>(true))
                    yield return component;
            }
        }

        private static string BuildChain()
        {
            if (_building == null || _building.Count == 0)
                return "";
            return " (building: " + string.Join(" -> ", _building.Select(t => t.Name)) + ")";
        }
    }
}
