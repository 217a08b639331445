// Stand-in for the Java and JNI parts of Mono.Android: plain .NET objects, no Java VM.
using System.Reflection;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public class Object : IDisposable
    {
        public Object() { }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public IntPtr Handle => IntPtr.Zero;

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, Android.Runtime.JniHandleOwnership transfer) where T : class => null;

        public static T GetObject<T>(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) where T : class => null;

        public void Dispose() { }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message = null, System.Exception inner = null) : base(message, inner) { }

        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);
    }

    public class Exception : Throwable
    {
        public Exception(string message = null) : base(message) { }
    }

    public sealed class Class : Object
    {
        private Class(Type type) => Type = type;

        public Type Type { get; }

        public static Class FromType(Type type) => new(type);

        public override bool Equals(object obj) => obj is Class other && other.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();
    }
}

namespace Java.Lang.Reflect { internal static class NamespaceMarker { } }

namespace Java.Text { internal static class NamespaceMarker { } }

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name = null) { }
    }
}

namespace Java.Util
{
    public sealed class Locale
    {
        private Locale(string language) => Language = language;

        /// <summary>Follows the process culture.</summary>
        public static Locale Default => new(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

        public string Language { get; }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) => AbsolutePath = path;

        public string AbsolutePath { get; }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
        TransferGlobalRef
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) => Name = name;

        public RegisterAttribute(string name, string signature, string connector) => Name = name;

        public string Name { get; }

        /// <summary>Calls the method that [Register] binds to a Java callback, as the Java side would.</summary>
        public static void Invoke(object target, string javaName, params object[] arguments)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>()?.Name == javaName);
                if (method != null)
                {
                    method.Invoke(target, arguments);
                    return;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance) where T : class => (T)(object)instance;
    }
}
