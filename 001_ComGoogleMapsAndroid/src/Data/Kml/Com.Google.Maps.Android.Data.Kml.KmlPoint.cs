/*
 * Wraps a Java KML point, a subtype of the shared Point type, and adds an optional altitude. Two
 * constructors create the Java object from a LatLng, either alone or with a boxed Java Double
 * altitude, and the Altitude getter reads the altitude back through the _members table. A static
 * n_GetAltitude callback, reached through a lazily cached handler, lets calls that start in Java
 * read the managed Altitude property.
 */
using System;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data.Kml {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPoint']"
	[global::Android.Runtime.Register ("com/google/maps/android/data/kml/KmlPoint", DoNotGenerateAcw=true)]
	public partial class KmlPoint : global::Com.Google.Maps.Android.Data.Point {

		/// <summary>
		/// Callback for getAltitude. It is built on the first request and reused after that.
		/// </summary>
		static Delegate cb_getAltitude;
		#pragma warning disable 0169
		static Delegate GetGetAltitudeHandler ()
		{
			if (cb_getAltitude == null)
				cb_getAltitude = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAltitude);
			return cb_getAltitude;
		}

		/// <summary>
		/// Java entry point for getAltitude. Altitude is a Java Double object, not a primitive, so
		/// a reference is returned rather than a raw double.
		/// </summary>
		static IntPtr n_GetAltitude (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPoint __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Altitude);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Peer table for the point's Java class; both constructors and the Altitude getter go
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlPoint", typeof (KmlPoint));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Creates a Java point from coordinates only, using the one-argument Java constructor.
		/// </summary>
		[Register (".ctor", "(Lcom/google/android/gms/maps/model/LatLng;)V", "")]
		public unsafe KmlPoint (global::Android.Gms.Maps.Model.LatLng coordinates) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java instance is already bound to this wrapper, no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null coordinates value is passed as a Java null reference. The one-slot
				// argument array lives on the stack only for this call.
				__args [0] = new JniArgumentValue ((coordinates == null) ? IntPtr.Zero : ((global::Java.Lang.Object) coordinates).Handle);
				// Creates the Java instance for this wrapper's runtime type. SetHandle stores the
				// reference before FinishCreateInstance completes construction with the same
				// arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/maps/model/LatLng;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/maps/model/LatLng;)V", this, __args);
			} finally {
				// Keeps coordinates reachable until the Java calls return, because only its raw
				// handle was copied into __args.
				GC.KeepAlive (coordinates);
			}
		}

		/// <summary>
		/// Creates a Java point with an altitude. Because the altitude is a boxed Java Double,
		/// passing null sends a Java null, which is different from passing a Double holding zero.
		/// </summary>
		[Register (".ctor", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/lang/Double;)V", "")]
		public unsafe KmlPoint (global::Android.Gms.Maps.Model.LatLng coordinates, global::Java.Lang.Double altitude) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((coordinates == null) ? IntPtr.Zero : ((global::Java.Lang.Object) coordinates).Handle);
				__args [1] = new JniArgumentValue ((altitude == null) ? IntPtr.Zero : ((global::Java.Lang.Object) altitude).Handle);
				// The signature string must match both the Register attribute and the Java
				// constructor, which takes a LatLng and a Double.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/maps/model/LatLng;Ljava/lang/Double;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/maps/model/LatLng;Ljava/lang/Double;)V", this, __args);
			} finally {
				GC.KeepAlive (coordinates);
				// Both arguments are kept alive because __args holds only their handles.
				GC.KeepAlive (altitude);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Java.Lang.Double>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPoint>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::Java.Lang.Double Altitude {
			[Register ("getAltitude", "()Ljava/lang/Double;", "GetGetAltitudeHandler")]
			get {
				const string __id = "getAltitude.()Ljava/lang/Double;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Wraps an existing Java point reference, taking ownership of it or not as transfer says.
		/// </summary>
		protected KmlPoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override unsafe Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// JNI class handle of the point's Java class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Managed type recorded in _members, which is KmlPoint.
			get { return _members.ManagedPeerType; }
		}

	}
}
