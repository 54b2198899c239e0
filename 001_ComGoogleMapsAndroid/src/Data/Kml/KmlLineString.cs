/*
 * Wraps the Java KML line string so .NET code can build one from a list of LatLng points,
 * optionally together with a list of altitudes, and read the altitudes back. Each constructor
 * converts its .NET lists into temporary Java ArrayList references, creates and binds the Java
 * object, then deletes those references. Altitudes works the other way, wrapping the Java
 * ArrayList it gets back as an IList. n_GetAltitudes and its cached delegate serve Java calls on
 * managed subclasses that override Altitudes.
 */
using System;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using System.Collections.Generic;

namespace Com.Google.Maps.Android.Data.Kml {
	[global::Android.Runtime.RegisterAttribute("com/google/maps/android/data/kml/KmlLineString", DoNotGenerateAcw=true)]
	public class KmlLineString : LineString {
		#region Generated code
		/// <summary>
		/// Cached delegate for Java calls to getAltitudes; null until first needed.
		/// </summary>
		static Delegate cb_getAltitudes;

		/// <summary>
		/// Lookup table for the KmlLineString Java class, shared by every call below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlLineString", typeof (KmlLineString));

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
		/// Wraps an existing Java object instead of creating a new one.
		/// </summary>
		protected KmlLineString (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLineString']/constructor[@name='KmlLineString' and count(parameter)=1]"
		[Register (".ctor", "(Ljava/util/ArrayList;)V", "")]
		public unsafe KmlLineString (System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> coordinates) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The Java constructor takes java.util.ArrayList, so the coordinates must be converted
			// to that concrete type.
			const string __id = "(Ljava/util/ArrayList;)V";

			// A nonzero handle means a Java peer is already bound, so no new Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// Converts the IList into a Java ArrayList and returns a local reference for this
			// call.
			IntPtr native_coordinates = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (coordinates);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_coordinates);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The local reference is released whether or not creation succeeded.
				JNIEnv.DeleteLocalRef (native_coordinates);
				global::System.GC.KeepAlive (coordinates);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLineString']/constructor[@name='KmlLineString' and count(parameter)=2]"
		[Register (".ctor", "(Ljava/util/ArrayList;Ljava/util/ArrayList;)V", "")]
		public unsafe KmlLineString (System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> coordinates, System.Collections.Generic.IList<Java.Lang.Double> altitudes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Two-list variant: coordinates come first, then altitudes, matching the signature
			// order.
			const string __id = "(Ljava/util/ArrayList;Ljava/util/ArrayList;)V";

			if (Handle != IntPtr.Zero)
				return;

			// Both lists are converted before the try, so the finally releases both references.
			IntPtr native_coordinates = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (coordinates);
			IntPtr native_altitudes = global::Android.Runtime.JavaList<Java.Lang.Double>.ToLocalJniHandle (altitudes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_coordinates);
				__args [1] = new JniArgumentValue (native_altitudes);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_coordinates);
				JNIEnv.DeleteLocalRef (native_altitudes);
				global::System.GC.KeepAlive (coordinates);
				global::System.GC.KeepAlive (altitudes);
			}
		}

		static Delegate GetGetAltitudesHandler ()
		{
			if (cb_getAltitudes == null)
				cb_getAltitudes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAltitudes);
			return cb_getAltitudes;
		}

		/// <summary>
		/// Java-to-managed path: reads the managed override's Altitudes and converts the resulting
		/// IList into a new Java ArrayList local reference for the caller.
		/// </summary>
		static IntPtr n_GetAltitudes (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JavaList<global::Java.Lang.Double>.ToLocalJniHandle( global::Java.Lang.Object.GetObject<KmlLineString> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Altitudes);
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLineString']/method[@name='getAltitudes' and count(parameter)=0]"
		public virtual unsafe System.Collections.Generic.IList<Java.Lang.Double> Altitudes {
			// getAltitudes returns an ArrayList of boxed Double values.
			[global::Android.Runtime.Register ("getAltitudes", "()Ljava/util/ArrayList;", "GetGetAltitudesHandler")]
			get {
				const string __id = "getAltitudes.()Ljava/util/ArrayList;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned Java list as an IList of Java.Lang.Double and
				// takes over the local reference.
				return global::Android.Runtime.JavaList<Java.Lang.Double>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		#endregion
	}
}
