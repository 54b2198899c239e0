/*
 * Makes a Java ground overlay manager available to .NET. It is constructed from a map, and it
 * handles overlay clicks and overlay removal. A call from C# is marshalled through JNI to the
 * matching Java method. A call from Java arrives at a static n_ callback, which looks up the
 * managed wrapper and invokes its virtual method, so a C# override takes part. Each callback
 * delegate is created lazily and kept in a static field. The _members table supplies every JNI
 * lookup.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Collections {
	[global::Android.Runtime.Register ("com/google/maps/android/collections/GroundOverlayManager", DoNotGenerateAcw=true)]
	public class GroundOverlayManager : global::Java.Lang.Object, global::Android.Gms.Maps.GoogleMap.IOnGroundOverlayClickListener {
		/// <summary>
		/// These two fields start as null. Each is filled by its Get...Handler method on first use
		/// and returned unchanged on later calls.
		/// </summary>
		static Delegate cb_onGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_;
		static Delegate cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_;
		/// <summary>
		/// The JNI class handle for the Java type, taken from _members. The 'new' keyword hides the
		/// inherited class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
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
			// This property and ThresholdType both derive from _members, so they always describe
			// the same Java class as JniPeerMembers.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java object already exists. The transfer argument decides whether the JNI
		/// reference passes to this wrapper.
		/// </summary>
		protected GroundOverlayManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;)V", "")]
		public unsafe GroundOverlayManager (global::Android.Gms.Maps.GoogleMap map)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java peer is already bound, Handle is nonzero and no new Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// There is one argument slot. The map's handle goes there, or zero for null, which
				// Java treats as null.
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				// The order matters here. Start creates the Java object for the runtime type,
				// SetHandle takes over its local reference, and only then does
				// FinishCreateInstance complete construction.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", this, __args);
			} finally {
				// Keeps map alive until the JNI calls have returned, so its handle is not released
				// while Java still uses it.
				global::System.GC.KeepAlive (map);
			}
		}

		/// <summary>
		/// The Register attribute on OnGroundOverlayClick names this method. It creates the
		/// delegate once and caches it.
		/// </summary>
		static Delegate GetOnGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_Handler ()
		{
			if (cb_onGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_ == null)
				cb_onGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_);
			return cb_onGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_;
		}

		/// <summary>
		/// Called from Java with raw handles. The wrapper and the overlay are looked up without
		/// taking ownership, then the virtual OnGroundOverlayClick runs, so a subclass override
		/// takes effect.
		/// </summary>
		static void n_OnGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groundOverlay)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.GroundOverlayManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var groundOverlay = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.GroundOverlay> (native_groundOverlay, JniHandleOwnership.DoNotTransfer);
			__this.OnGroundOverlayClick (groundOverlay);
		}

		[global::Android.Runtime.Register ("onGroundOverlayClick", "(Lcom/google/android/gms/maps/model/GroundOverlay;)V", "GetOnGroundOverlayClick_Lcom_google_android_gms_maps_model_GroundOverlay_Handler")]
		public virtual unsafe void OnGroundOverlayClick (global::Android.Gms.Maps.Model.GroundOverlay groundOverlay)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null overlay travels as a zero handle. The key string pairs the Java method
				// name with its JNI signature, which takes a GroundOverlay and returns void.
				__args [0] = new JniArgumentValue ((groundOverlay == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groundOverlay).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onGroundOverlayClick.(Lcom/google/android/gms/maps/model/GroundOverlay;)V", this, __args);
			} finally {
				// Holds groundOverlay reachable until the Java method returns.
				global::System.GC.KeepAlive (groundOverlay);
			}
		}

		static Delegate GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_Handler ()
		{
			if (cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_ == null)
				cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_);
			return cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_;
		}

		/// <summary>
		/// Same route as the click callback, but it ends in RemoveObjectFromMap. The @ prefix lets
		/// the C# keyword object serve as a parameter name.
		/// </summary>
		static void n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_ (IntPtr jnienv, IntPtr native__this, IntPtr native__object)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.GroundOverlayManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var @object = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.GroundOverlay> (native__object, JniHandleOwnership.DoNotTransfer);
			__this.RemoveObjectFromMap (@object);
		}

		/// <summary>
		/// Protected, so from C# it can be reached only by subclasses. It passes the overlay's
		/// handle, or zero for null, to the Java removeObjectFromMap.
		/// </summary>
		[global::Android.Runtime.Register ("removeObjectFromMap", "(Lcom/google/android/gms/maps/model/GroundOverlay;)V", "GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_GroundOverlay_Handler")]
		protected virtual unsafe void RemoveObjectFromMap (global::Android.Gms.Maps.Model.GroundOverlay @object)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((@object == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @object).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeObjectFromMap.(Lcom/google/android/gms/maps/model/GroundOverlay;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (@object);
			}
		}

		/// <summary>
		/// The JNI member table for this Java class. It is built once per type and used by every
		/// call and property above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/collections/GroundOverlayManager", typeof (GroundOverlayManager));
	}
}
