/*
 * Wraps the Java MarkerManager so C# code can create one for a GoogleMap and call, or override,
 * its map callbacks: info-window views, info-window clicks and long clicks, marker clicks, the
 * three drag phases, and marker removal. Calls from C# build a "name.signature" id and go through
 * the shared _members table to the Java method on this object's handle. Calls from Java into a
 * managed subclass arrive at a static n_ method, which the runtime finds through the handler named
 * in each Register attribute. That n_ method looks up the managed wrappers and forwards to the
 * virtual C# method. Every instance call passes this object's Java handle, so the public
 * constructor binds one first.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Collections {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.collections']/class[@name='MarkerManager']"
	[global::Android.Runtime.Register ("com/google/maps/android/collections/MarkerManager", DoNotGenerateAcw=true)]
	public class MarkerManager : global::Java.Lang.Object, global::Android.Gms.Maps.GoogleMap.IInfoWindowAdapter, global::Android.Gms.Maps.GoogleMap.IOnInfoWindowClickListener, global::Android.Gms.Maps.GoogleMap.IOnInfoWindowLongClickListener, global::Android.Gms.Maps.GoogleMap.IOnMarkerClickListener, global::Android.Gms.Maps.GoogleMap.IOnMarkerDragListener {
		/// <summary>
		/// One peer-member table per class, keyed by the Java class name. Every instance call below
		/// looks its method up here by id, and class_ref, JniPeerMembers and ThresholdClass all
		/// read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/collections/MarkerManager", typeof (MarkerManager));

		/// <summary>
		/// Raw JNI handle of the Java class; the table holds this reference, so callers use it
		/// without deleting it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's own table rather than the base one keeps method lookups on the
		/// MarkerManager Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the runtime tell this declared class apart from a
		/// managed subclass when choosing between virtual and non-virtual Java calls.
		/// </summary>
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
		/// Used to wrap a Java object that already exists; transfer says whether this wrapper takes
		/// over the given reference or leaves it with the caller.
		/// </summary>
		protected MarkerManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached delegate for the Java-to-C# path; it stays null until the handler below first
		/// runs.
		/// </summary>
		static Delegate cb_getInfoContents_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// Runs when Java calls getInfoContents on an object whose class is a managed subclass.
		/// DoNotTransfer borrows both references, since Java still owns them. The returned View
		/// becomes a new local handle that Java takes over, and a null View becomes a zero handle,
		/// which Java reads as null.
		/// </summary>
		static IntPtr n_GetInfoContents_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetInfoContents (marker));
		}

		/// <summary>
		/// Named in the Register attribute below; the delegate is built on first request and
		/// reused. CreateDelegate wraps the call so a managed exception is handed back to Java
		/// instead of crossing JNI unhandled.
		/// </summary>
		static Delegate GetGetInfoContents_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_getInfoContents_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_getInfoContents_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetInfoContents_Lcom_google_android_gms_maps_model_Marker_);
			return cb_getInfoContents_Lcom_google_android_gms_maps_model_Marker_;
		}

		/// <summary>
		/// Java method name, JNI signature and handler name; the signature must match the Java
		/// declaration exactly, or lookup fails at run time.
		/// </summary>
		[global::Android.Runtime.Register ("getInfoContents", "(Lcom/google/android/gms/maps/model/Marker;)Landroid/view/View;", "GetGetInfoContents_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe global::Android.Views.View? GetInfoContents (global::Android.Gms.Maps.Model.Marker? marker)
		{
			// Lookup key for _members: the Java name, a dot, then the same JNI signature as in the
			// attribute.
			const string __id = "getInfoContents.(Lcom/google/android/gms/maps/model/Marker;)Landroid/view/View;";
			try {
				// A single argument slot on the stack, so no heap allocation is made per call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null marker is passed as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				// On an exact MarkerManager this is a normal virtual call. On a managed subclass
				// it targets the Java MarkerManager method non-virtually, so a C# override that
				// calls base does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef hands the returned local reference to the wrapper, which
				// releases it; a null Java result gives a null View.
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the marker wrapper reachable until the JNI call returns, so finalization
				// cannot release its handle mid-call.
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_getInfoWindow_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// Same path as getInfoContents but for getInfoWindow; both return a View, and only the
		/// Java method called differs.
		/// </summary>
		static IntPtr n_GetInfoWindow_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetInfoWindow (marker));
		}

		static Delegate GetGetInfoWindow_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_getInfoWindow_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_getInfoWindow_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetInfoWindow_Lcom_google_android_gms_maps_model_Marker_);
			return cb_getInfoWindow_Lcom_google_android_gms_maps_model_Marker_;
		}

		[global::Android.Runtime.Register ("getInfoWindow", "(Lcom/google/android/gms/maps/model/Marker;)Landroid/view/View;", "GetGetInfoWindow_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe global::Android.Views.View? GetInfoWindow (global::Android.Gms.Maps.Model.Marker? marker)
		{
			const string __id = "getInfoWindow.(Lcom/google/android/gms/maps/model/Marker;)Landroid/view/View;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				// Same dispatch rule as GetInfoContents, with the object result again taken over
				// through TransferLocalRef below.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// A void callback returns nothing to Java; the marker wrapper is only borrowed.
		/// </summary>
		static void n_OnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			__this.OnInfoWindowClick (marker);
		}

		static Delegate GetOnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			// Action rather than Func, because the Java method returns void (V in the signature).
			if (cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_);
			return cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_;
		}

		[global::Android.Runtime.Register ("onInfoWindowClick", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetOnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe void OnInfoWindowClick (global::Android.Gms.Maps.Model.Marker? marker)
		{
			const string __id = "onInfoWindowClick.(Lcom/google/android/gms/maps/model/Marker;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				// No result comes back, so unlike the View methods there is no reference left to
				// release.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_onInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// Same shape as the click callback above, forwarded for long clicks.
		/// </summary>
		static void n_OnInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			__this.OnInfoWindowLongClick (marker);
		}

		static Delegate GetOnInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_onInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_onInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_);
			return cb_onInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_;
		}

		[global::Android.Runtime.Register ("onInfoWindowLongClick", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetOnInfoWindowLongClick_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe void OnInfoWindowLongClick (global::Android.Gms.Maps.Model.Marker? marker)
		{
			const string __id = "onInfoWindowLongClick.(Lcom/google/android/gms/maps/model/Marker;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// Passes the C# override's bool straight back to Java as the boolean result of
		/// onMarkerClick.
		/// </summary>
		static bool n_OnMarkerClick_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			return __this.OnMarkerClick (marker);
		}

		static Delegate GetOnMarkerClick_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnMarkerClick_Lcom_google_android_gms_maps_model_Marker_);
			return cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_;
		}

		[global::Android.Runtime.Register ("onMarkerClick", "(Lcom/google/android/gms/maps/model/Marker;)Z", "GetOnMarkerClick_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe bool OnMarkerClick (global::Android.Gms.Maps.Model.Marker? marker)
		{
			const string __id = "onMarkerClick.(Lcom/google/android/gms/maps/model/Marker;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				// A primitive result needs no reference cleanup, unlike the View-returning
				// methods.
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_onMarkerDrag_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// The three drag callbacks share this shape exactly and differ only in the Java method
		/// they serve.
		/// </summary>
		static void n_OnMarkerDrag_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			__this.OnMarkerDrag (marker);
		}

		static Delegate GetOnMarkerDrag_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_onMarkerDrag_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_onMarkerDrag_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnMarkerDrag_Lcom_google_android_gms_maps_model_Marker_);
			return cb_onMarkerDrag_Lcom_google_android_gms_maps_model_Marker_;
		}

		[global::Android.Runtime.Register ("onMarkerDrag", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetOnMarkerDrag_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe void OnMarkerDrag (global::Android.Gms.Maps.Model.Marker? marker)
		{
			const string __id = "onMarkerDrag.(Lcom/google/android/gms/maps/model/Marker;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_onMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// Drag-end counterpart of the drag forwarder above.
		/// </summary>
		static void n_OnMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			__this.OnMarkerDragEnd (marker);
		}

		static Delegate GetOnMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_onMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_onMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_);
			return cb_onMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_;
		}

		[global::Android.Runtime.Register ("onMarkerDragEnd", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetOnMarkerDragEnd_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe void OnMarkerDragEnd (global::Android.Gms.Maps.Model.Marker? marker)
		{
			const string __id = "onMarkerDragEnd.(Lcom/google/android/gms/maps/model/Marker;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_onMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_;
		/// <summary>
		/// Drag-start counterpart of the drag forwarder above.
		/// </summary>
		static void n_OnMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
			__this.OnMarkerDragStart (marker);
		}

		static Delegate GetOnMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_onMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_onMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_);
			return cb_onMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_;
		}

		[global::Android.Runtime.Register ("onMarkerDragStart", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetOnMarkerDragStart_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe void OnMarkerDragStart (global::Android.Gms.Maps.Model.Marker? marker)
		{
			const string __id = "onMarkerDragStart.(Lcom/google/android/gms/maps/model/Marker;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (marker);
			}
		}

		static Delegate cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Marker_;
		static void n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native__object)
		{
			global::Com.Google.Maps.Android.Collections.MarkerManager __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Gms.Maps.Model.Marker? _object = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native__object, JniHandleOwnership.DoNotTransfer);
			__this.RemoveObjectFromMap (_object);
		}

		static Delegate GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_Marker_Handler ()
		{
			if (cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Marker_ == null)
				cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_Marker_);
			return cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Marker_;
		}

		/// <summary>
		/// Protected, so only subclasses call it from C#, while Java can still reach an override
		/// through the handler.
		/// </summary>
		[global::Android.Runtime.Register ("removeObjectFromMap", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_Marker_Handler")]
		protected virtual unsafe void RemoveObjectFromMap (global::Android.Gms.Maps.Model.Marker? @object)
		{
			const string __id = "removeObjectFromMap.(Lcom/google/android/gms/maps/model/Marker;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (@object == null ? IntPtr.Zero : ((global::Java.Lang.Object) @object).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (@object);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.collections']/class[@name='MarkerManager']/constructor[@name='MarkerManager' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.GoogleMap']]"
		[Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;)V", "")]
		public unsafe MarkerManager (global::Android.Gms.Maps.GoogleMap map) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means this object is already bound to a Java instance, and creating
			// another would leave two Java objects behind one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null map is passed to the Java constructor as a null reference.
				__args [0] = new JniArgumentValue (map == null ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				// Uses GetType() rather than the declared class, so a managed subclass gets its
				// own Java counterpart, whose callbacks then reach the C# overrides.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", GetType (), __args);
				// The handle is bound before the Java constructor runs, so callbacks made during
				// that constructor can already find this wrapper.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the allocated object with the same argument slot.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", this, __args);
			} finally {
				// Keeps the map wrapper alive until both creation calls have finished with its
				// handle.
				GC.KeepAlive (map);
			}
		}

	}
}
