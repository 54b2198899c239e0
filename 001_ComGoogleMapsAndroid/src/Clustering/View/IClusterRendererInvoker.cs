/*
 * Wraps a Java object that implements the ClusterRenderer interface so managed code can call it
 * through JNI, and supplies the native-to-managed entry points for the other direction. Going out,
 * each public method looks up a Java method ID on the object's runtime class and caches it per
 * instance, packs its arguments into JValues, and calls CallVoidMethod. Coming in, each static
 * Get…Handler builds and caches a delegate to an n_ method, which the interface's Register
 * attributes name. That n_ method resolves the Java receiver and argument to managed objects and
 * forwards the call to the managed implementation. The constructor must succeed before any call,
 * because every outgoing method relies on class_ref.
 */
using Android.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Java.Interop;
using Java.Lang;
using Com.Google.Maps.Android.Clustering;
using Com.Google.Maps.Android.Clustering.View;

namespace Com.Google.Maps.Android.Clustering.View {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']"
	[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/view/ClusterRenderer", DoNotGenerateAcw=true)]
	internal class IClusterRendererInvoker : global::Java.Lang.Object, global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer {
		/// <summary>
		/// Shared by all instances; it binds this type to the Java interface name, and
		/// java_class_ref reads the interface's class handle from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/ClusterRenderer", typeof (IClusterRendererInvoker));

		/// <summary>
		/// This is the interface class, not the object's concrete class, and it is used only by
		/// Validate for the instance-of check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the shared member table to the Java.Lang.Object base, so the base resolves peer
		/// members against ClusterRenderer.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete runtime class captured in the constructor, not the interface class
		/// in java_class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		/// <summary>
		/// Reports the managed peer type recorded in the shared member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, created in the constructor and
		/// released in Dispose; all method ID lookups below use it. It is zero after disposal.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so callers get an IClusterRenderer directly; transfer tells the
		/// runtime whether it takes ownership of the handle.
		/// </summary>
		public static new global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base-constructor argument, so a handle that is not a ClusterRenderer is
		/// rejected before any wrapper state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// The exception message carries the Java class name of the rejected instance next to
			// the expected interface name.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.clustering.view.ClusterRenderer"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference before the base disposes the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check keeps a second Dispose from deleting the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing also means any later lookup through class_ref gets a null class instead of a
			// freed reference.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The handle is validated first and then handed to the base with the caller's ownership
		/// mode; only then is the runtime class read from it.
		/// </summary>
		public IClusterRendererInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a JNI local reference, which stays valid only within the
			// current native frame, so it cannot be stored as is.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoting it to a global reference lets class_ref outlive this constructor and be
			// reused by every later GetMethodID call.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global one exists, so it is freed
			// right away rather than left to pile up in the frame.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed onAdd calls; holding it in a static field keeps it
		/// reachable while native code may still call it.
		/// </summary>
		static Delegate cb_onAdd;
#pragma warning disable 0169
		/// <summary>
		/// Named in the interface's Register attribute for onAdd; it creates the delegate on first
		/// request and returns the same instance after that.
		/// </summary>
		static Delegate GetOnAddHandler ()
		{
			if (cb_onAdd == null)
				cb_onAdd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdd);
			return cb_onAdd;
		}

		/// <summary>
		/// Entry point for Java calling onAdd on a managed implementation; it takes the JNI
		/// environment and the Java receiver.
		/// </summary>
		static void n_OnAdd (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves ownership of the incoming reference with the JNI caller, so
			// this call does not free it; the call is then forwarded to the managed
			// implementation.
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAdd ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for each instance; zero means not yet looked up.
		/// </summary>
		IntPtr id_onAdd;
		/// <summary>
		/// Calls Java onAdd on the wrapped object; the first call resolves the method ID on the
		/// runtime class, and later calls reuse it.
		/// </summary>
		public unsafe void OnAdd ()
		{
			// The name and the "()V" signature must match the Java method exactly, or the lookup
			// fails and no call is made.
			if (id_onAdd == IntPtr.Zero)
				id_onAdd = JNIEnv.GetMethodID (class_ref, "onAdd", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAdd);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed onClustersChanged calls, built lazily like the
		/// others.
		/// </summary>
		static Delegate cb_onClustersChanged_Ljava_util_Set_;
#pragma warning disable 0169
		static Delegate GetOnClustersChanged_Ljava_util_Set_Handler ()
		{
			if (cb_onClustersChanged_Ljava_util_Set_ == null)
				cb_onClustersChanged_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnClustersChanged_Ljava_util_Set_);
			return cb_onClustersChanged_Ljava_util_Set_;
		}

		/// <summary>
		/// Receives the Java Set as a raw handle next to the receiver.
		/// </summary>
		static void n_OnClustersChanged_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java Set as a managed ICollection without taking ownership, so the JNI
			// caller still owns the incoming reference.
			global::System.Collections.ICollection p0 = global::Android.Runtime.JavaSet.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnClustersChanged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for onClustersChanged(Set).
		/// </summary>
		IntPtr id_onClustersChanged_Ljava_util_Set_;
		/// <summary>
		/// Converts the managed collection into a Java Set, calls onClustersChanged on the wrapped
		/// object, and then frees the temporary Set reference.
		/// </summary>
		public unsafe void OnClustersChanged (global::System.Collections.ICollection p0)
		{
			if (id_onClustersChanged_Ljava_util_Set_ == IntPtr.Zero)
				id_onClustersChanged_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "onClustersChanged", "(Ljava/util/Set;)V");
			// ToLocalJniHandle yields a local reference that this method owns, which is why it is
			// deleted at the end.
			IntPtr native_p0 = global::Android.Runtime.JavaSet.ToLocalJniHandle (p0);
			// One JValue slot for the single argument; it lives on the stack and is valid only for
			// the duration of this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onClustersChanged_Ljava_util_Set_, __args);
			// Deleted only after CallVoidMethod returns, because the Java side reads the Set
			// during the call; deleting it earlier would hand Java a dead reference.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed onRemove calls.
		/// </summary>
		static Delegate cb_onRemove;
#pragma warning disable 0169
		static Delegate GetOnRemoveHandler ()
		{
			if (cb_onRemove == null)
				cb_onRemove = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRemove);
			return cb_onRemove;
		}

		/// <summary>
		/// Mirrors n_OnAdd: it resolves the receiver without taking ownership and forwards
		/// onRemove.
		/// </summary>
		static void n_OnRemove (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnRemove ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for onRemove, resolved on first use like id_onAdd.
		/// </summary>
		IntPtr id_onRemove;
		public unsafe void OnRemove ()
		{
			if (id_onRemove == IntPtr.Zero)
				id_onRemove = JNIEnv.GetMethodID (class_ref, "onRemove", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onRemove);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed setAnimation calls; its marshal type takes a bool
		/// after the two pointers.
		/// </summary>
		static Delegate cb_setAnimation_Z;
#pragma warning disable 0169
		static Delegate GetSetAnimation_ZHandler ()
		{
			if (cb_setAnimation_Z == null)
				cb_setAnimation_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetAnimation_Z);
			return cb_setAnimation_Z;
		}

		/// <summary>
		/// The Java boolean arrives already as a managed bool, so only the receiver needs
		/// resolving.
		/// </summary>
		static void n_SetAnimation_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAnimation (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setAnimation, whose "(Z)V" signature means one boolean argument and no
		/// result.
		/// </summary>
		IntPtr id_setAnimation_Z;
		public unsafe void SetAnimation (bool p0)
		{
			if (id_setAnimation_Z == IntPtr.Zero)
				id_setAnimation_Z = JNIEnv.GetMethodID (class_ref, "setAnimation", "(Z)V");
			// A bool needs no reference management, so nothing is freed after this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setAnimation_Z, __args);
		}

		/// <summary>
		/// The five listener setters below share one shape: a cached delegate, an n_ entry that
		/// wraps the incoming listener, and an outgoing call that passes the listener's handle.
		/// </summary>
		static Delegate cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler ()
		{
			if (cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == null)
				cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_);
			return cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
		}

		/// <summary>
		/// Entry for Java calling setOnClusterClickListener on a managed implementation.
		/// </summary>
		static void n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener handle is wrapped without taking ownership; how a null handle comes out
			// is up to GetObject.
			global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterClickListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnClusterClickListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setOnClusterClickListener, looked up by its full Java signature, which
		/// includes the nested listener type.
		/// </summary>
		IntPtr id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
		public unsafe void SetOnClusterClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterClickListener p0)
		{
			if (id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == IntPtr.Zero)
				id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V");
			JValue* __args = stackalloc JValue [1];
			// A null listener is sent as a zero handle, which Java sees as null; any other
			// listener must be a Java.Lang.Object, or the cast throws InvalidCastException before
			// the call.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the info-window click listener setter, built like the cluster click
		/// one.
		/// </summary>
		static Delegate cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler ()
		{
			if (cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == null)
				cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_);
			return cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
		}

		static void n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowClickListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Forwards the wrapped listener, or whatever GetObject gave for a null handle, to the
			// managed setter.
			__this.SetOnClusterInfoWindowClickListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setOnClusterInfoWindowClickListener on the runtime class.
		/// </summary>
		IntPtr id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
		public unsafe void SetOnClusterInfoWindowClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowClickListener p0)
		{
			if (id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == IntPtr.Zero)
				id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V");
			JValue* __args = stackalloc JValue [1];
			// Same null mapping as the other setters: null becomes a zero handle, and otherwise
			// the listener's own Java handle is passed without creating a new reference.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the long-click variant of the cluster info-window listener setter.
		/// </summary>
		static Delegate cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_Handler ()
		{
			if (cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ == null)
				cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_);
			return cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
		}

		static void n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnClusterInfoWindowLongClickListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setOnClusterInfoWindowLongClickListener; its signature names the
		/// long-click listener type, so it is a separate lookup from the click variant.
		/// </summary>
		IntPtr id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
		public unsafe void SetOnClusterInfoWindowLongClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener p0)
		{
			if (id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ == IntPtr.Zero)
				id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the setter of the listener for single-item clicks, as opposed to
		/// whole-cluster clicks.
		/// </summary>
		static Delegate cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler ()
		{
			if (cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == null)
				cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_);
			return cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
		}

		static void n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemClickListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnClusterItemClickListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setOnClusterItemClickListener.
		/// </summary>
		IntPtr id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
		public unsafe void SetOnClusterItemClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemClickListener p0)
		{
			if (id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == IntPtr.Zero)
				id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the item info-window click listener setter.
		/// </summary>
		static Delegate cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler ()
		{
			if (cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == null)
				cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_);
			return cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
		}

		static void n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnClusterItemInfoWindowClickListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setOnClusterItemInfoWindowClickListener.
		/// </summary>
		IntPtr id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
		public unsafe void SetOnClusterItemInfoWindowClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener p0)
		{
			if (id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == IntPtr.Zero)
				id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the item info-window long-click listener setter, the last of the
		/// five listener bridges.
		/// </summary>
		static Delegate cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_Handler ()
		{
			if (cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ == null)
				cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_);
			return cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
		}

		static void n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnClusterItemInfoWindowLongClickListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setOnClusterItemInfoWindowLongClickListener, looked up once for each
		/// wrapper instance.
		/// </summary>
		IntPtr id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
		public unsafe void SetOnClusterItemInfoWindowLongClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener p0)
		{
			if (id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ == IntPtr.Zero)
				id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// No reference is freed after this call, because the listener handle passed belongs to
			// the managed listener object and not to this method.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_, __args);
		}
	}
}
