// Stand-in for MvvmCross (not served here): the IoC container, written from the callers in Core and Services.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; }
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        bool TryResolve(Type type, out object resolved);
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
        void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class;
        void RegisterType(Type interfaceType, Type implementationType);
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class;
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
    }

    /// <summary>
    /// Each binding maps a type to a factory; registering a type again replaces its binding.
    /// </summary>
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _bindings = new Dictionary<Type, Func<object>>();
        private readonly object _lock = new object();

        public static IMvxIoCProvider Initialize()
        {
            return Mvx.IoCProvider = new MvxIoCContainer();
        }

        private void Bind(Type type, Func<object> factory)
        {
            lock (_lock)
            {
                _bindings[type] = factory;
            }
        }

        private Func<object> Lazy(Func<object> constructor)
        {
            var created = new Lazy<object>(constructor);
            return () => created.Value;
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock)
            {
                return _bindings.ContainsKey(type);
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryResolve(type, out var resolved))
                throw new MvxIoCResolveException($"Failed to resolve type {type.FullName}");
            return resolved;
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var ok = TryResolve(typeof(T), out var value);
            resolved = value as T;
            return ok;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Func<object> factory;
            lock (_lock)
            {
                _bindings.TryGetValue(type, out factory);
            }

            resolved = factory?.Invoke();
            return factory != null;
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved (or have
        /// defaults), resolving each from the container.
        /// </summary>
        public object IoCConstruct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (!parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                    continue;
                var arguments = parameters.Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }

            var missing = type.GetConstructors().SelectMany(c => c.GetParameters())
                .Where(p => !CanResolve(p.ParameterType)).Select(p => p.ParameterType.Name).Distinct();
            throw new MvxIoCResolveException($"Failed to construct {type.FullName}; unresolved: {string.Join(", ", missing)}");
        }

        public void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterType(typeof(TInterface), typeof(TType));

        public void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Bind(typeof(TInterface), constructor);

        public void RegisterType(Type interfaceType, Type implementationType)
            => Bind(interfaceType, () => IoCConstruct(implementationType));

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Bind(typeof(TInterface), () => instance);

        public void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Bind(typeof(TInterface), Lazy(constructor));

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Bind(typeof(TInterface), Lazy(() => IoCConstruct(typeof(TType))));

        public void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton<TInterface>(IoCConstruct<TType>());
    }

    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message) : base(message)
        {
        }
    }

    public static class MvxIoCExtensions
    {
        /// <summary>
        /// The factory form: a new instance on each resolve, built from the resolved dependency.
        /// </summary>
        public static void RegisterType<TInterface, TDependency>(this IMvxIoCProvider provider, Func<TDependency, TInterface> constructor)
            where TInterface : class where TDependency : class
            => provider.RegisterType<TInterface>(() => constructor(provider.Resolve<TDependency>()));

        /// <summary>
        /// The concrete, non-abstract types with a public constructor in an assembly.
        /// </summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
            => assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructors().Any());
    }
}

namespace MvvmCross
{
    /// <summary>
    /// Marks what the linker must keep; nothing is linked away here.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
