// Stand-in for MvvmCross's IoC: singletons and constructor injection.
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
        object IoCConstruct(Type type);
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly Dictionary<Type, object> _singletons = new();

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            lock (_singletons)
                return _singletons.TryGetValue(type, out var instance)
                    ? instance
                    : throw new InvalidOperationException($"Nothing is registered for {type.FullName}");
        }

        public bool CanResolve(Type type)
        {
            lock (_singletons) return _singletons.ContainsKey(type);
        }

        public void RegisterSingleton<T>(T instance) where T : class
        {
            lock (_singletons) _singletons[typeof(T)] = instance;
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
