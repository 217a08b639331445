// Stand-in for MvvmCross's binding registries, target bindings and value converters. The
// registries keep what Setup fills in; layouts' MvxBind is not processed.
using System.Globalization;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public class MvxTaskBasedBindingContext : IDisposable
    {
        public void Dispose() { }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding
    {
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
    }

    public abstract class MvxTargetBinding<TTarget, TValue> : IMvxTargetBinding where TTarget : class
    {
        protected MvxTargetBinding(TTarget target) => Target = target;

        protected TTarget Target { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.Default;

        void IMvxTargetBinding.SetValue(object value) => SetValue((TValue)value);

        protected abstract void SetValue(TValue value);
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void AddOrOverwrite(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory);
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly List<(Type Type, string Name, Func<object, IMvxTargetBinding> Factory)> _factories = new();

        public void AddOrOverwrite(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory)
        {
            _factories.RemoveAll(f => f.Type == targetType && f.Name == targetName);
            _factories.Add((targetType, targetName, factory));
        }

        public IMvxTargetBinding CreateBinding(object target, string targetName)
            => _factories.FirstOrDefault(f => f.Name == targetName && f.Type.IsInstanceOfType(target)).Factory?.Invoke(target);
    }

    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        public static void RegisterCustomBindingFactory<TView>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TView, IMvxTargetBinding> creator)
            where TView : class
            => registry.AddOrOverwrite(typeof(TView), customName, view => creator((TView)view));
    }
}

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        object IMvxValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert((TFrom)value, targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) => default;
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public interface IMvxValueConverterLookup
    {
        IMvxValueConverter Find(string name);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry, IMvxValueConverterLookup
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new();

        public void AddOrOverwrite(string name, IMvxValueConverter converter) => _converters[name] = converter;

        public IMvxValueConverter Find(string name) => _converters.GetValueOrDefault(name);
    }
}

namespace MvvmCross.Localization
{
    public class MvxLanguageConverter : MvxValueConverter<object, string>
    {
        protected override string Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();
    }
}

namespace MvvmCross.UI
{
    public enum MvxVisibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}

namespace MvvmCross.Plugin.Visibility
{
    using MvvmCross.UI;

    public abstract class MvxBaseVisibilityValueConverter<T> : MvxValueConverter<T, MvxVisibility>
    {
        protected override MvxVisibility Convert(T value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value, parameter, culture);

        protected abstract MvxVisibility Convert(T value, object parameter, CultureInfo culture);
    }
}
