// Stand-in for MvvmCross's IoC: singletons, lazy types and constructor injection.
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool CanResolve(Type type);
        void RegisterSingleton<T>(T instance) where T : class;
        void RegisterType(Type from, Type to);
        object IoCConstruct(Type type);
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _factories = new();

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_factories)
                if (!_factories.TryGetValue(type, out factory))
                    throw new InvalidOperationException($"Nothing is registered for {type.FullName}");
            return factory();
        }

        public bool CanResolve(Type type)
        {
            lock (_factories) return _factories.ContainsKey(type);
        }

        public void RegisterSingleton<T>(T instance) where T : class
        {
            lock (_factories) _factories[typeof(T)] = () => instance;
        }

        public void RegisterType(Type from, Type to)
        {
            lock (_factories) _factories[from] = () => IoCConstruct(to);
        }

        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length)
                .First(c => c.GetParameters().All(p => CanResolve(p.ParameterType) || p.HasDefaultValue));
            var arguments = constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
            return constructor.Invoke(arguments);
        }
    }

    public class MvxPropertyInjector
    {
    }
}
