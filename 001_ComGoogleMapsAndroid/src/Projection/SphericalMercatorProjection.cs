/*
 * Wraps a Java SphericalMercatorProjection object so managed code can convert between LatLng
 * values and projected points, and so Java can call back into managed overrides. The constructor
 * creates the Java peer through JNI and keeps its handle. ToLatLng and ToPoint each put one
 * argument into a stack-allocated JNI argument array, invoke the Java virtual method by its
 * signature string, and wrap the returned reference. For each method, a handler named in its
 * Register attribute routes Java-side calls to a static n_ method, which resolves the managed
 * instance and argument and calls the managed virtual method. All of these go through the one
 * static _members table bound to the Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Projection
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.projection']/class[@name='SphericalMercatorProjection']"
	[global::Android.Runtime.Register ("com/google/maps/android/projection/SphericalMercatorProjection", DoNotGenerateAcw=true)]
	public class SphericalMercatorProjection : global::Java.Lang.Object {
		/// <summary>
		/// The class name string must match the Register attribute above, since every handle,
		/// constructor and method lookup in this class is resolved through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/projection/SphericalMercatorProjection", typeof (SphericalMercatorProjection));

		/// <summary>
		/// The new modifier hides the base class_ref, so code in this type gets this class's JNI
		/// handle instead of the base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning the shared table lets the base Java.Lang.Object logic look up members of
			// this class rather than its own.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// The handle comes from the same table as class_ref, so both name the same Java class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type given when the table was built, here
			// typeof(SphericalMercatorProjection).
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes ownership
		/// of that reference or only borrows it.
		/// </summary>
		protected SphericalMercatorProjection (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.projection']/class[@name='SphericalMercatorProjection']/constructor[@name='SphericalMercatorProjection' and count(parameter)=1 and parameter[1][@type='double']]"
		[global::Android.Runtime.Register (".ctor", "(D)V", "")]
		public unsafe SphericalMercatorProjection (double worldWidth)
			: base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound, so creating a second one is
			// skipped.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// The JNI signature picks the Java constructor that takes one double and returns void.
			const string __id = "(D)V";
			JniArgumentValue* __jniArgs = stackalloc JniArgumentValue [1];
			__jniArgs [0] = new JniArgumentValue (worldWidth);
			// SetHandle takes ownership of the new local reference before FinishCreateInstance is
			// given this, so the wrapper is already bound when construction completes.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __jniArgs);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __jniArgs);
		}

		/// <summary>
		/// Filled on the first request for the handler and then reused for every later request.
		/// </summary>
		static Delegate cb_toLatLng_Lcom_google_maps_android_geometry_Point_;
#pragma warning disable 0169
		/// <summary>
		/// Nothing in C# calls this directly; it is found through the name in ToLatLng's Register
		/// attribute, which is why warning 0169 is suppressed here.
		/// </summary>
		static Delegate GetToLatLng_Lcom_google_maps_android_geometry_Point_Handler ()
		{
			if (cb_toLatLng_Lcom_google_maps_android_geometry_Point_ is null)
				cb_toLatLng_Lcom_google_maps_android_geometry_Point_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ToLatLng_Lcom_google_maps_android_geometry_Point_);
			return cb_toLatLng_Lcom_google_maps_android_geometry_Point_;
		}

		/// <summary>
		/// Wraps the Java receiver and argument without taking ownership, runs the possibly
		/// overridden ToLatLng, and returns a new local reference for Java to use.
		/// </summary>
		static IntPtr n_ToLatLng_Lcom_google_maps_android_geometry_Point_ (IntPtr jnienv, IntPtr native__this, IntPtr native_point)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Projection.SphericalMercatorProjection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var point = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Geometry.Point> (native_point, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.LatLng __ret = __this.ToLatLng (point);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.projection']/class[@name='SphericalMercatorProjection']/method[@name='toLatLng' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.geometry.Point']]"
		[global::Android.Runtime.Register ("toLatLng", "(Lcom/google/maps/android/geometry/Point;)Lcom/google/android/gms/maps/model/LatLng;", "GetToLatLng_Lcom_google_maps_android_geometry_Point_Handler")]
		public virtual unsafe global::Android.Gms.Maps.Model.LatLng ToLatLng (global::Com.Google.Maps.Android.Geometry.Point point)
		{
			const string __id = "toLatLng.(Lcom/google/maps/android/geometry/Point;)Lcom/google/android/gms/maps/model/LatLng;";
			try {
				JniArgumentValue* __jniArgs = stackalloc JniArgumentValue [1];
				// A null point is passed as a zero handle, which Java receives as null.
				__jniArgs [0] = new JniArgumentValue ((point is null) ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __jniArgs);
				// TransferLocalRef makes the wrapper own the returned local reference so it is
				// released with that wrapper.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLng> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Only point's raw handle went to JNI, so KeepAlive stops point from being
				// collected before the call returns.
				global::System.GC.KeepAlive (point);
			}
		}

		/// <summary>
		/// Cached the same way as the ToLatLng handler delegate.
		/// </summary>
		static Delegate cb_toPoint_Lcom_google_android_gms_maps_model_LatLng_;
#pragma warning disable 0169
		static Delegate GetToPoint_Lcom_google_android_gms_maps_model_LatLng_Handler ()
		{
			if (cb_toPoint_Lcom_google_android_gms_maps_model_LatLng_ is null)
				cb_toPoint_Lcom_google_android_gms_maps_model_LatLng_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ToPoint_Lcom_google_android_gms_maps_model_LatLng_);
			return cb_toPoint_Lcom_google_android_gms_maps_model_LatLng_;
		}

		/// <summary>
		/// Same path as the ToLatLng callback, but the result is a projection-package Point.
		/// </summary>
		static IntPtr n_ToPoint_Lcom_google_android_gms_maps_model_LatLng_ (IntPtr jnienv, IntPtr native__this, IntPtr native_latLng)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Projection.SphericalMercatorProjection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var latLng = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLng> (native_latLng, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Google.Maps.Android.Projection.Point __ret = __this.ToPoint (latLng);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.projection']/class[@name='SphericalMercatorProjection']/method[@name='toPoint' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.LatLng']]"
		[global::Android.Runtime.Register ("toPoint", "(Lcom/google/android/gms/maps/model/LatLng;)Lcom/google/maps/android/projection/Point;", "GetToPoint_Lcom_google_android_gms_maps_model_LatLng_Handler")]
		public virtual unsafe global::Com.Google.Maps.Android.Projection.Point ToPoint (global::Android.Gms.Maps.Model.LatLng latLng)
		{
			// The id joins the Java method name with its JNI signature; it must match the Register
			// attribute for the lookup to succeed.
			const string __id = "toPoint.(Lcom/google/android/gms/maps/model/LatLng;)Lcom/google/maps/android/projection/Point;";
			try {
				JniArgumentValue* __jniArgs = stackalloc JniArgumentValue [1];
				// A null latLng becomes a zero handle, which Java receives as null.
				__jniArgs [0] = new JniArgumentValue ((latLng is null) ? IntPtr.Zero : ((global::Java.Lang.Object) latLng).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __jniArgs);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Projection.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps latLng alive until the Java call has finished using its handle.
				global::System.GC.KeepAlive (latLng);
			}
		}
	}
}
