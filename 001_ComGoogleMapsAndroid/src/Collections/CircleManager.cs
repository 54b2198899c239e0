#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Collections {
	[global::Android.Runtime.Register ("com/google/maps/android/collections/CircleManager", DoNotGenerateAcw=true)]
	public class CircleManager : global::Java.Lang.Object, global::Android.Gms.Maps.GoogleMap.IOnCircleClickListener {
		/// <summary>
		/// Each of these two fields holds a callback delegate. It is created on the first call to
		/// its Get...Handler method and reused afterwards, so CreateDelegate runs once per
		/// callback.
		/// </summary>
		static Delegate cb_onCircleClick_Lcom_google_android_gms_maps_model_Circle_;
		static Delegate cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Circle_;
		/// <summary>
		/// Returns the JNI class handle from _members. The 'new' keyword hides the base class
		/// member of the same name.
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer argument says whether this wrapper
		/// takes over the JNI reference it is given.
		/// </summary>
		protected CircleManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;)V", "")]
		public unsafe CircleManager (global::Android.Gms.Maps.GoogleMap map)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java peer is already attached to this wrapper. Returning
			// here avoids creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// This stack slot holds the single JNI argument. A null map becomes a zero handle,
				// which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				// The Java object is created for the runtime type from GetType(). SetHandle must
				// take over the returned local reference before FinishCreateInstance completes
				// construction with the same arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/maps/GoogleMap;)V", this, __args);
			} finally {
				// Keeps map reachable until the JNI calls return, so its handle stays valid while
				// Java is using it.
				global::System.GC.KeepAlive (map);
			}
		}

		/// <summary>
		/// The runtime finds this method through the third argument of OnCircleClick's Register
		/// attribute.
		/// </summary>
		static Delegate GetOnCircleClick_Lcom_google_android_gms_maps_model_Circle_Handler ()
		{
			if (cb_onCircleClick_Lcom_google_android_gms_maps_model_Circle_ == null)
				cb_onCircleClick_Lcom_google_android_gms_maps_model_Circle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCircleClick_Lcom_google_android_gms_maps_model_Circle_);
			return cb_onCircleClick_Lcom_google_android_gms_maps_model_Circle_;
		}

		/// <summary>
		/// Entry point from Java. Both handles are turned into managed wrappers without taking
		/// ownership of the references, and the call then goes to the virtual OnCircleClick.
		/// </summary>
		static void n_OnCircleClick_Lcom_google_android_gms_maps_model_Circle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_circle)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.CircleManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var circle = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Circle> (native_circle, JniHandleOwnership.DoNotTransfer);
			__this.OnCircleClick (circle);
		}

		[global::Android.Runtime.Register ("onCircleClick", "(Lcom/google/android/gms/maps/model/Circle;)V", "GetOnCircleClick_Lcom_google_android_gms_maps_model_Circle_Handler")]
		public virtual unsafe void OnCircleClick (global::Android.Gms.Maps.Model.Circle circle)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null circle is passed as a zero handle. The key string that follows is the
				// Java method name plus its JNI signature.
				__args [0] = new JniArgumentValue ((circle == null) ? IntPtr.Zero : ((global::Java.Lang.Object) circle).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onCircleClick.(Lcom/google/android/gms/maps/model/Circle;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (circle);
			}
		}

		static Delegate GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_Circle_Handler ()
		{
			if (cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Circle_ == null)
				cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Circle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_Circle_);
			return cb_removeObjectFromMap_Lcom_google_android_gms_maps_model_Circle_;
		}

		static void n_RemoveObjectFromMap_Lcom_google_android_gms_maps_model_Circle_ (IntPtr jnienv, IntPtr native__this, IntPtr native__object)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.CircleManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var @object = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Circle> (native__object, JniHandleOwnership.DoNotTransfer);
			// The parameter is named @object because object is a C# keyword.
			__this.RemoveObjectFromMap (@object);
		}

		/// <summary>
		/// This method is protected, so from C# only subclasses can call it. It forwards the
		/// circle's handle, or zero for null, to the Java removeObjectFromMap.
		/// </summary>
		[global::Android.Runtime.Register ("removeObjectFromMap", "(Lcom/google/android/gms/maps/model/Circle;)V", "GetRemoveObjectFromMap_Lcom_google_android_gms_maps_model_Circle_Handler")]
		protected virtual unsafe void RemoveObjectFromMap (global::Android.Gms.Maps.Model.Circle @object)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((@object == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @object).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeObjectFromMap.(Lcom/google/android/gms/maps/model/Circle;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (@object);
			}
		}

		/// <summary>
		/// The table of Java members for this class, built once per type. All constructor and
		/// method calls above use it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/collections/CircleManager", typeof (CircleManager));
	}
}
