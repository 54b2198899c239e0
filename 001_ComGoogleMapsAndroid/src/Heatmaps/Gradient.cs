/*
 * Exposes a Java heatmap gradient object to managed code through JNI. Each property reads or
 * writes a field of the underlying Java object by its field name and JNI type signature. Each
 * public constructor marshals managed arrays into new Java arrays, creates the Java instance, then
 * copies the arrays back and frees their local references. All field and constructor access goes
 * through the shared static _members table bound to the Java class.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using Com.Google.Maps.Android.Heatmaps;

namespace Com.Google.Maps.Android.Heatmaps
{
    [global::Android.Runtime.Register("com/google/maps/android/heatmaps/Gradient", DoNotGenerateAcw = true)]
    public class Gradient : global::Java.Lang.Object
    {
        [Register ("mColorMapSize")]
        public int MColorMapSize {
            get {
                // The ".I" suffix marks a Java int field; every get or set is a live JNI call on
                // the Java object, with no managed-side caching.
                const string __id = "mColorMapSize.I";
                return _members.InstanceFields.GetInt32Value (__id, this);
            }
            set {
                const string __id = "mColorMapSize.I";
                _members.InstanceFields.SetValue (__id, this, value);
            }
        }

        [Register ("mColors")]
        public global::System.Collections.Generic.IList<int> MColors {
            get {
                const string __id = "mColors.[I";
                var __v = _members.InstanceFields.GetObjectValue (__id, this);
                // TransferLocalRef hands the local reference returned by the field read to the new
                // wrapper, so each get yields a fresh wrapper over the Java array currently stored
                // in the field.
                return JavaArray<int>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                const string __id = "mColors.[I";
                // The managed list is copied into a new Java float or int array; the finally block
                // deletes this local reference even if SetValue throws, since the field keeps its
                // own reference to the array.
                IntPtr native_val = JavaArray<int>.ToLocalJniHandle (value);
                try {
                    _members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_val));
                } finally {
                    JNIEnv.DeleteLocalRef (native_val);
                }
            }
        }

        [Register ("mStartPoints")]
        public global::System.Collections.Generic.IList<float> MStartPoints {
            get {
                const string __id = "mStartPoints.[F";
                var __v = _members.InstanceFields.GetObjectValue (__id, this);
                return JavaArray<float>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                const string __id = "mStartPoints.[F";
                IntPtr native_val = JavaArray<float>.ToLocalJniHandle (value);
                try {
                    _members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_val));
                } finally {
                    JNIEnv.DeleteLocalRef (native_val);
                }
            }
        }

        /// <summary>
        /// Every field id string and constructor signature in this class is resolved against this
        /// Java class name, so they must match the Java declarations exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/heatmaps/Gradient", typeof (Gradient));

        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when wrapping an existing Java object; transfer states whether this wrapper takes
        /// ownership of the given reference.
        /// </summary>
        protected Gradient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        [Register (".ctor", "([I[F)V", "")]
        public unsafe Gradient (int[] colors, float[] startPoints)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle already present means the Java peer exists, so creating a second Java
            // instance is skipped.
            if (Handle != IntPtr.Zero)
                return;

            const string __id = "([I[F)V";
            // "([I[F)V" is a constructor taking an int array and a float array; both managed
            // arrays are copied into new Java arrays before the call.
            IntPtr native_colors = JNIEnv.NewArray (colors);
            IntPtr native_startPoints = JNIEnv.NewArray (startPoints);
            try {
            	JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            	__args [0] = new JniArgumentValue (native_colors);
            	__args [1] = new JniArgumentValue (native_startPoints);
                // Creation is split in two: StartCreateInstance allocates using the runtime type
                // so subclasses map correctly, SetHandle binds this wrapper, and only then does
                // FinishCreateInstance run the Java constructor on the bound object.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
    	        SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // Java array contents are copied back into the caller's array, so changes made by
                // the Java constructor become visible; arrays passed as null skip both copy-back
                // and deletion.
                if (colors != null) {
                    JNIEnv.CopyArray (native_colors, colors);
                    JNIEnv.DeleteLocalRef (native_colors);
                }

                if (startPoints != null) {
                    JNIEnv.CopyArray (native_startPoints, startPoints);
                    JNIEnv.DeleteLocalRef (native_startPoints);
                }
                // KeepAlive holds the managed arrays reachable until the copy-back above has
                // finished.
                global::System.GC.KeepAlive (colors);
                global::System.GC.KeepAlive (startPoints);
            }
        }

        [Register (".ctor", "([I[FI)V", "")]
        public unsafe Gradient (int[] colors, float[] startPoints, int colorMapSize)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // "([I[FI)V" adds a trailing int parameter to the two-array signature.
            const string __id = "([I[FI)V";
            IntPtr native_colors = JNIEnv.NewArray (colors);
            IntPtr native_startPoints = JNIEnv.NewArray (startPoints);
            try {
            	JniArgumentValue* __args = stackalloc JniArgumentValue [3];
            	__args [0] = new JniArgumentValue (native_colors);
            	__args [1] = new JniArgumentValue (native_startPoints);
            	// colorMapSize is passed by value, so unlike the arrays it needs no copy-back or
            	// reference cleanup in the finally block.
            	__args [2] = new JniArgumentValue (colorMapSize);
                var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
    	        SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                if (colors != null) {
                    JNIEnv.CopyArray (native_colors, colors);
                    JNIEnv.DeleteLocalRef (native_colors);
                }

                if (startPoints != null) {
                    JNIEnv.CopyArray (native_startPoints, startPoints);
                    JNIEnv.DeleteLocalRef (native_startPoints);
                }
                global::System.GC.KeepAlive (colors);
                global::System.GC.KeepAlive (startPoints);
            }
        }
    }
}
