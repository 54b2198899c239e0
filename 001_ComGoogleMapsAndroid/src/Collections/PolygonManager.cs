/*
 * Wraps the Java PolygonManager so C# code can create one for a GoogleMap, forward polygon clicks
 * and remove polygons, with C# overrides reachable from Java. It follows the same two paths as
 * MarkerManager. Calls from C# look up the Java method in _members by a name-plus-signature id and
 * invoke it on this object's handle. Calls from Java into a managed subclass land in a static n_
 * method that finds the wrappers and forwards to the virtual C# method. Unlike MarkerManager, it
 * carries a single listener callback, onPolygonClick.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Collections {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.collections']/class[@name='PolygonManager']"
	[global::Android.Runtime.Register ("com/google/maps/android/collections/PolygonManager", DoNotGenerateAcw=true)]
	public class PolygonManager : global::Java.Lang.Object, global::Android.Gms.Maps.GoogleMap.IOnPolygonClickListener {
		/// <summary>
		/// A separate table keyed by the PolygonManager Java class, so lookups here never resolve
		/// to MarkerManager's methods of the same name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/collections/PolygonManager", typeof (PolygonManager));

		/// <summary>
		/// Raw JNI class handle owned by the table; callers use it without deleting it.
		/// </summary>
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

		/// <summary>
		/// Lets the runtime choose a non-virtual Java call when this is a managed subclass rather
		/// than PolygonManager itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says who owns the given reference afterwards.
		/// </summary>
		protected PolygonManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_onPolygonClick_Lcom_google_android_gms_maps_model_Polygon_;
		/// <summary>
		/// Borrows both references and forwards; a zero polygon handle from Java arrives as a null
		/// Polygon.
		/// </summary>
		static void n_OnPolygonClick_Lcom_google_android_gms_maps_model_Polygon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_polygon)
		{
			global::Com.Google.Maps.Android.Collections.PolygonManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.PolygonManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Polygon? polygon = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Polygon> (native_polygon, JniHandleOwnership.DoNotTransfer);
			__this.OnPolygonClick (polygon);
		}

		static Delegate GetOnPolygonClick_Lcom_google_android_gms_maps_model_Polygon_Handler ()
		{
			// The delegate is created once, on first request, and reused for later bindings.
			if (cb_onPolygonClick_Lcom_google_android_gms_maps_model_Polygon_ == null)
				cb_onPolygonClick_Lcom_google_android_gms_maps_model_Polygon_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnPolygonClick_Lcom_google_android_gms_maps_model_Polygon_);
			return cb_onPolygonClick_Lcom_google_android_gms_maps_model_Polygon_;
		}

		[global::Android.Runtime.Register ("onPolygonClick", "(Lcom/google/android/gms/maps/model/Polygon;)V", "GetOnPolygonClick_Lcom_google_android_gms_maps_model_Polygon_Handler")]
		public virtual unsafe void OnPolygonClick (global::Android.Gms.Maps.Model.Polygon? polygon)
		{
			const string __id = "onPolygonClick.(Lcom/google/android/gms/maps/model/Polygon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null polygon is passed as a zero handle, which Java reads as null.
				__args [0] = new JniArgumentValue (polygon == null ? IntPtr.Zero : ((global::Java.Lang.Object) polygon).Handle);
				// Non-virtual on a managed subclass, so a C# override calling base reaches the
				// Java method instead of recursing.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the polygon wrapper reachable until the JNI call has returned.
				GC.KeepAlive (polygon);
			}
		}

		static Delegate cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_;
		/// <summary>
		/// Kept separate from MarkerManager's callback of the same Java name because this JNI
		/// signature names Polygon, not Marker.
		/// </summary>
		static void n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_ (IntPtr jnienv, IntPtr native__this, IntPtr native__object)
		{
			global::Com.Google.Maps.Android.Collections.PolygonManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.PolygonManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Polygon? _object = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Polygon> (native__object, JniHandleOwnership.DoNotTransfer);
			__this.RemoveObjectFromMap (_object);
		}

		static Delegate GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_Handler ()
		{
			if (cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_ == null)
				cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_);
			return cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_;
		}

		[global::Android.Runtime.Register ("removeObjectFromMap", "(Lcom/google/android/gms/maps/model/Polygon;)V", "GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_Polygon_Handler")]
		protected virtual unsafe void RemoveObjectFromMap (global::Android.Gms.Maps.Model.Polygon? @object)
		{
			// The id includes the Polygon signature, so only this overload of removeObjectFromMap
			// is found.
			const string __id = "removeObjectFromMap.(Lcom/google/android/gms/maps/model/Polygon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (@object == null ? IntPtr.Zero : ((global::Java.Lang.Object) @object).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (@object);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.collections']/class[@name='PolygonManager']/constructor[@name='PolygonManager' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.GoogleMap']]"
		[Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;)V", "")]
		public unsafe PolygonManager (global::Android.Gms.Maps.GoogleMap map) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An object already bound to a Java instance is not given a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (map == null ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				// GetType() makes a managed subclass allocate its own Java counterpart, so its
				// overrides receive Java callbacks.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", GetType (), __args);
				// Binds the handle before the Java constructor runs, so callbacks made during
				// construction find this wrapper.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", this, __args);
			} finally {
				// Holds the map wrapper alive until both creation calls are done with its handle.
				GC.KeepAlive (map);
			}
		}

	}
}
