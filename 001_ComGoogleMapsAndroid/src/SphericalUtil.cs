/*
 * Exposes the static methods of a Java class to C# by passing arguments through JNI and calling
 * each method by its name and signature string. Each wrapper fills a stack-allocated argument
 * array in the order the signature lists them, then calls through the shared _members table. It
 * converts the result and, in a finally block, keeps the managed arguments reachable until the
 * call has returned. List arguments first become a local JNI reference, which is deleted
 * afterwards. Object results are wrapped, and the wrapper takes over the returned reference. The
 * class holds no instance state; _members is its only shared state.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android {
	[global::Android.Runtime.Register ("com/google/maps/android/SphericalUtil", DoNotGenerateAcw=true)]
	public class SphericalUtil : Java.Lang.Object {
		/// <summary>
		/// Reads the JNI class handle from the same _members table that every static call below
		/// goes through.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object handle; transfer states whether this wrapper takes
		/// ownership of that handle.
		/// </summary>
		protected SphericalUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("computeArea", "(Ljava/util/List;)D", "")]
		public unsafe static double ComputeArea (global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> path)
		{
			// The conversion happens before the try, so the finally block only deletes a reference
			// that was actually created.
			IntPtr native_path = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (path);
			try {
				// One slot, matching the single List parameter in the signature
				// "(Ljava/util/List;)D".
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_path);
				// The lookup key is the Java method name, a dot, then its JNI signature; both
				// parts must match the Java method exactly.
				var __rm = _members.StaticMethods.InvokeDoubleMethod ("computeArea.(Ljava/util/List;)D", __args);
				return __rm;
			} finally {
				// Releases the local reference created above, so repeated calls do not fill the
				// thread's limited JNI local reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
				// Keeps the managed list reachable until the native call has finished with its
				// converted form.
				global::System.GC.KeepAlive (path);
			}
		}

		[global::Android.Runtime.Register ("computeDistanceBetween", "(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D", "")]
		public unsafe static double ComputeDistanceBetween (global::Android.Gms.Maps.Model.LatLng from, global::Android.Gms.Maps.Model.LatLng to)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument is passed as IntPtr.Zero, which Java receives as null; no check
				// happens on the C# side.
				__args [0] = new JniArgumentValue (from == null ? IntPtr.Zero : ((global::Java.Lang.Object) from).Handle);
				__args [1] = new JniArgumentValue (to == null ? IntPtr.Zero : ((global::Java.Lang.Object) to).Handle);
				var __rm = _members.StaticMethods.InvokeDoubleMethod ("computeDistanceBetween.(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D", __args);
				return __rm;
			} finally {
				// Keeps both LatLng wrappers, and so their Java handles, alive until the call
				// returns.
				global::System.GC.KeepAlive (from);
				global::System.GC.KeepAlive (to);
			}
		}

		[global::Android.Runtime.Register ("computeHeading", "(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D", "")]
		public unsafe static double ComputeHeading (global::Android.Gms.Maps.Model.LatLng from, global::Android.Gms.Maps.Model.LatLng to)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (from == null ? IntPtr.Zero : ((global::Java.Lang.Object) from).Handle);
				__args [1] = new JniArgumentValue (to == null ? IntPtr.Zero : ((global::Java.Lang.Object) to).Handle);
				var __rm = _members.StaticMethods.InvokeDoubleMethod ("computeHeading.(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D", __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (from);
				global::System.GC.KeepAlive (to);
			}
		}

		[global::Android.Runtime.Register ("computeLength", "(Ljava/util/List;)D", "")]
		public unsafe static double ComputeLength (global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> path)
		{
			// Uses the same pattern as ComputeArea: convert the list, call a double-returning
			// static method, then delete the local reference.
			IntPtr native_path = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (path);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_path);
				var __rm = _members.StaticMethods.InvokeDoubleMethod ("computeLength.(Ljava/util/List;)D", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
				global::System.GC.KeepAlive (path);
			}
		}

		[global::Android.Runtime.Register ("computeOffset", "(Lcom/google/android/gms/maps/model/LatLng;DD)Lcom/google/android/gms/maps/model/LatLng;", "")]
		public unsafe static global::Android.Gms.Maps.Model.LatLng ComputeOffset (global::Android.Gms.Maps.Model.LatLng from, double distance, double heading)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (from == null ? IntPtr.Zero : ((global::Java.Lang.Object) from).Handle);
				// The two doubles follow the signature order "DD": distance first, then heading;
				// swapping them would swap their meaning on the Java side.
				__args [1] = new JniArgumentValue (distance);
				__args [2] = new JniArgumentValue (heading);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("computeOffset.(Lcom/google/android/gms/maps/model/LatLng;DD)Lcom/google/android/gms/maps/model/LatLng;", __args);
				// TransferLocalRef hands the returned local reference to the new wrapper, so this
				// method does not delete it itself.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLng> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (from);
			}
		}

		[global::Android.Runtime.Register ("computeOffsetOrigin", "(Lcom/google/android/gms/maps/model/LatLng;DD)Lcom/google/android/gms/maps/model/LatLng;", "")]
		public unsafe static global::Android.Gms.Maps.Model.LatLng ComputeOffsetOrigin (global::Android.Gms.Maps.Model.LatLng to, double distance, double heading)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// Mirrors ComputeOffset with the same argument order, except that the LatLng
				// passed is named to.
				__args [0] = new JniArgumentValue (to == null ? IntPtr.Zero : ((global::Java.Lang.Object) to).Handle);
				__args [1] = new JniArgumentValue (distance);
				__args [2] = new JniArgumentValue (heading);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("computeOffsetOrigin.(Lcom/google/android/gms/maps/model/LatLng;DD)Lcom/google/android/gms/maps/model/LatLng;", __args);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLng> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (to);
			}
		}

		[global::Android.Runtime.Register ("computeSignedArea", "(Ljava/util/List;)D", "")]
		public unsafe static double ComputeSignedArea (global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> path)
		{
			// Same list marshalling as ComputeArea and ComputeLength; only the Java method name in
			// the key differs.
			IntPtr native_path = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (path);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_path);
				var __rm = _members.StaticMethods.InvokeDoubleMethod ("computeSignedArea.(Ljava/util/List;)D", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
				global::System.GC.KeepAlive (path);
			}
		}

		[global::Android.Runtime.Register ("interpolate", "(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;D)Lcom/google/android/gms/maps/model/LatLng;", "")]
		public unsafe static global::Android.Gms.Maps.Model.LatLng Interpolate (global::Android.Gms.Maps.Model.LatLng from, global::Android.Gms.Maps.Model.LatLng to, double fraction)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (from == null ? IntPtr.Zero : ((global::Java.Lang.Object) from).Handle);
				__args [1] = new JniArgumentValue (to == null ? IntPtr.Zero : ((global::Java.Lang.Object) to).Handle);
				// The fraction is passed unchanged as the third argument, after the two LatLng
				// handles, as "D" in the signature.
				__args [2] = new JniArgumentValue (fraction);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("interpolate.(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;D)Lcom/google/android/gms/maps/model/LatLng;", __args);
				// The result is wrapped with TransferLocalRef, as in ComputeOffset.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLng> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (from);
				global::System.GC.KeepAlive (to);
			}
		}

		/// <summary>
		/// Created once for the type; it resolves the Java class
		/// "com/google/maps/android/SphericalUtil" and caches the method IDs that each Invoke call
		/// looks up by key.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/SphericalUtil", typeof (SphericalUtil));

	}
}
