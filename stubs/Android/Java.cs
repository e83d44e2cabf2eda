// Stand-in for the Java bridge of .NET for Android (Java.Lang, Java.Util, Java.Interop, Android.Runtime).
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        /// <summary>
        /// Both overloads give null for any handle, while the .NET for Android bridge returns the
        /// managed object for that Java handle.
        /// </summary>
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => null;
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => null;
    }

    public class Throwable(string message, System.Exception inner = null) : System.Exception(message, inner), IJavaObject
    {
        public static Throwable FromException(System.Exception exception) => exception as Throwable ?? new Throwable(exception.Message, exception);
    }

    public class Exception(string message) : Throwable(message);

    public class Class : Object
    {
        public static Class FromType(Type type) => new();
    }
}

namespace Java.Util
{
    public class Locale(string language)
    {
        public static Locale Default => new(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
        public string Language { get; } = language;
    }
}

namespace Java.Interop
{
    public sealed class ExportAttribute : Attribute;
}

namespace Android.Runtime
{
    public interface IJavaObject;

    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute(string name, string signature = null, string connector = null) : Attribute;

    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    public sealed class GeneratedEnumAttribute : Attribute;

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate handler) => handler;
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => (T)instance;
    }
}
