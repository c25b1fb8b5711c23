// Stand-in for Unity's bridge to Java (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable): a
// Java class is the stand-in class whose full C# name is the Java name ('$' for a nested class), and
// its members are invoked by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly object instance;
        readonly Type type;

        internal AndroidJavaObject(object instance, Type type)
        {
            this.instance = instance;
            this.type = type;
        }

        public void Call(string methodName, params object[] args) { Invoke(instance, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(instance, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(null, methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            return Result<T>(field.GetValue(null));
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it releases the reference to the
        /// Java object.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Bridge objects passed as arguments are unwrapped; the method is the one of that name and arity.
        /// </summary>
        object Invoke(object target, string methodName, object[] args)
        {
            args = args.Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray();
            // The method is chosen by name and argument count only, unlike Unity, which matches a
            // signature built from the argument types.
            MethodInfo method = type.GetMethods(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static T Result<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)(value == null ? null : new AndroidJavaObject(value, value.GetType()));
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Find(className)) { }

        static Type Find(string className)
        {
            Type type = typeof(AndroidJavaClass).Assembly.GetType(className.Replace('$', '+'));
            if (type == null)
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return type;
        }
    }
}
