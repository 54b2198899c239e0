// Stand-in for Java.Lang (Mono.Android's Java base types): plain .NET objects, no JNI.
using System;
using System.Linq;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        /// <summary>
        /// The handle and ownership are ignored; no Java peer is created or bound.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        /// <summary>
        /// Always zero here, whereas Mono.Android's object holds a JNI reference to its Java peer.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public Class Class => Class.FromType(GetType());

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty here, whereas Mono.Android's version releases the JNI reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        /// <summary>A Java array holding the items (as Java.Lang.Object.FromArray makes).</summary>
        public static Object FromArray<T>(T[] value) => value == null ? null : new JavaArray(value);

        public T[] ToArray<T>() => this is JavaArray a ? a.Items.Cast<T>().ToArray() : throw new InvalidCastException("not an array");

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(float value) => new Float(value);

        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => Convert.ToInt32(((IValue)value).Value);
        public static explicit operator long(Object value) => Convert.ToInt64(((IValue)value).Value);
        public static explicit operator bool(Object value) => Convert.ToBoolean(((IValue)value).Value);
        public static explicit operator double(Object value) => Convert.ToDouble(((IValue)value).Value);
        public static explicit operator float(Object value) => Convert.ToSingle(((IValue)value).Value);
    }

    internal sealed class JavaArray : Object
    {
        public JavaArray(System.Array items) { Items = items.Cast<object>().ToArray(); }
        public object[] Items { get; }
    }

    internal interface IValue { object Value { get; } }

    /// <summary>A boxed .NET value as Java sees it.</summary>
    public class ValueObject<T> : Object, IValue
    {
        public ValueObject(T value) { Value = value; }
        public T Value { get; }
        object IValue.Value => Value;
        public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is ValueObject<T> o && Equals(o.Value, Value);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    }

    public sealed class Integer : ValueObject<int> { public Integer(int value) : base(value) { } public int IntValue() => Value; }
    public sealed class Long : ValueObject<long> { public Long(long value) : base(value) { } public long LongValue() => Value; }
    public sealed class Boolean : ValueObject<bool> { public Boolean(bool value) : base(value) { } public bool BooleanValue() => Value; }
    public sealed class Double : ValueObject<double> { public Double(double value) : base(value) { } public double DoubleValue() => Value; }
    public sealed class Float : ValueObject<float> { public Float(float value) : base(value) { } public float FloatValue() => Value; }

    public interface ICharSequence : IJavaObject, IDisposable
    {
        int Length();
        char CharAt(int index);
        string ToString();
    }

    public sealed class String : ValueObject<string>, ICharSequence
    {
        public String(string value) : base(value ?? string.Empty) { }
        public int Length() => Value.Length;
        public char CharAt(int index) => Value[index];
        public override string ToString() => Value;
    }

    public sealed class Class : Object
    {
        private Class(Type type) { Type = type; }
        public Type Type { get; }
        /// <summary>The Java name that [Register] gives the type, else its .NET full name.</summary>
        public string Name
        {
            get
            {
                var register = (RegisterAttribute)Attribute.GetCustomAttribute(Type, typeof(RegisterAttribute), false);
                return register?.Name ?? Type.FullName;
            }
        }
        public static Class FromType(Type type) => new Class(type);
        public override string ToString() => "class " + Name;
        public override bool Equals(object obj) => obj is Class c && c.Type == Type;
        public override int GetHashCode() => Type.GetHashCode();
    }

    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public IntPtr Handle => IntPtr.Zero;
        /// <summary>
        /// Does nothing, and Handle is zero; Mono.Android's Throwable wraps a Java peer that it
        /// releases on dispose.
        /// </summary>
        public void Dispose() { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public interface IRunnable : IJavaObject, IDisposable
    {
        void Run();
    }
}
