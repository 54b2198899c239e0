/*
 * Wraps the Java StaticCluster class, a concrete ICluster that is built from one LatLng and grows
 * or shrinks through Add and Remove. Calls run in two directions. Managed members invoke the Java
 * methods by name and signature through the shared _members table. The static n_ callbacks let
 * Java reach managed overrides, and the runtime finds them through the Get…Handler methods named
 * in each Register attribute. DoNotGenerateAcw=true means no Java wrapper class is produced for
 * this type itself. Every path resolves handles through _members and keeps any local JNI reference
 * it creates alive only for the duration of the call.
 */
using Android.Runtime;

namespace Com.Google.Maps.Android.Clustering.Algo {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/StaticCluster", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public class StaticCluster : global::Java.Lang.Object, global::Com.Google.Maps.Android.Clustering.ICluster {

		// Hides the base class_ref so code in this assembly gets the JNI class handle for
		// StaticCluster itself, read from the cached peer type in _members.
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		// Hands the base Java.Lang.Object this class's member table, so inherited helpers look up
		// methods on StaticCluster rather than on java.lang.Object.
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Reports StaticCluster's Java class handle as the threshold class. Together with
		// ThresholdType it marks the level at which this binding sits in the Java hierarchy.
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		// The managed type paired with ThresholdClass. It comes from _members, so it is
		// StaticCluster even when the instance is a subclass.
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Used when an existing Java object is wrapped rather than created. The transfer value
		// decides whether this wrapper takes over the given reference or leaves it with the
		// caller.
		protected StaticCluster (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Static, shared by all instances. It binds the JNI class name to the managed type and
		// caches method lookups keyed by the __id strings used in each member below.
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/maps/android/clustering/algo/StaticCluster", typeof (StaticCluster));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/constructor[@name='StaticCluster' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.LatLng']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/model/LatLng;)V", "")]
		public unsafe StaticCluster (global::Android.Gms.Maps.Model.LatLng? center)
			: base (
				global::System.IntPtr.Zero,
				global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes a zero handle, so a handle is already present only if the Java
			// object was created before this managed constructor ran. In that case no second Java
			// instance must be made.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// The creation runs in three steps. StartCreateInstance allocates the Java object for
			// GetType() with the LatLng constructor signature. SetHandle then takes over the
			// returned local reference. FinishCreateInstance runs the constructor. The handle has
			// to be attached before the constructor runs so that callbacks during construction can
			// find this managed instance.
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null center becomes a zero handle, which reaches Java as null. Otherwise the
				// wrapper's raw handle is borrowed, not copied.
				__args [0] = new global::Java.Interop.JniArgumentValue ((center == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/android/gms/maps/model/LatLng;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/android/gms/maps/model/LatLng;)V", this, __args);
			} finally {
				// The raw handle of center sits in __args with nothing else keeping its wrapper
				// reachable. This keeps the wrapper alive until the Java constructor has returned.
				global::System.GC.KeepAlive (center);
			}
		}

		// Caches the delegate that Java's getItems calls into, so one delegate object is reused
		// and stays reachable for as long as the class is loaded.
		static global::System.Delegate? cb_getItems;
#pragma warning disable 0169
		// Builds the callback delegate on first request and returns the cached one afterwards. The
		// name matches the handler string in the Items Register attribute, which is how the
		// runtime locates it.
		static global::System.Delegate GetGetItemsHandler ()
		{
			if (cb_getItems is null)
				cb_getItems = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetItems);
			return cb_getItems;
		}

		// Entry point when Java calls getItems on an object backed by a managed subclass. It finds
		// the managed instance without taking ownership of native__this, reads Items (possibly
		// overridden), and converts the result into a new local JNI reference for the Java caller.
		static nint n_GetItems (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.StaticCluster> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaCollection.ToLocalJniHandle (__this.Items);
		}
#pragma warning restore 0169

		// Same caching pattern as cb_getItems, for getPosition.
		static global::System.Delegate? cb_getPosition;
#pragma warning disable 0169
		static global::System.Delegate GetGetPositionHandler ()
		{
			if (cb_getPosition is null)
				cb_getPosition = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPosition);
			return cb_getPosition;
		}

		// Resolves the managed instance and returns Position as a fresh local reference. Ownership
		// of that reference passes to the Java caller.
		static nint n_GetPosition (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.StaticCluster> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Position);
		}
#pragma warning restore 0169

		// Same caching pattern, for getSize, using the int-returning delegate shape.
		static global::System.Delegate? cb_getSize;
#pragma warning disable 0169
		static global::System.Delegate GetGetSizeHandler ()
		{
			if (cb_getSize is null)
				cb_getSize = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSize);
			return cb_getSize;
		}

		// An int needs no handle conversion, so Size is returned as is.
		static int n_GetSize (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.StaticCluster> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Size;
		}
#pragma warning restore 0169

		// Cached delegate for the add callback, built from the shape that takes one reference and
		// returns a bool.
		static global::System.Delegate? cb_add_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static global::System.Delegate GetAdd_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_add_Lcom_google_maps_android_clustering_ClusterItem_ is null)
				cb_add_Lcom_google_maps_android_clustering_ClusterItem_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Add_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_add_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		// Java calls this when add is dispatched to a managed override. Both handles are borrowed
		// from the JNI frame, hence DoNotTransfer. The bool from Add goes straight back to Java.
		static bool n_Add_Lcom_google_maps_android_clustering_ClusterItem_ (nint jnienv, nint native__this, nint native_t)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.StaticCluster> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The item arrives as a plain Java.Lang.Object. Its ClusterItem bound lives only in
			// the Java signature.
			var t = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_t, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			var __rm = __this.Add (t);
			return __rm;
		}
#pragma warning restore 0169

		// Cached delegate for the remove callback, built with the same delegate shape as add.
		static global::System.Delegate? cb_remove_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static global::System.Delegate GetRemove_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_remove_Lcom_google_maps_android_clustering_ClusterItem_ is null)
				cb_remove_Lcom_google_maps_android_clustering_ClusterItem_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Remove_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_remove_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		// Mirror of the add callback. It borrows both handles, calls the managed Remove and
		// returns its bool unchanged.
		static bool n_Remove_Lcom_google_maps_android_clustering_ClusterItem_ (nint jnienv, nint native__this, nint native_t)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.StaticCluster> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			var t = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_t, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			var __rm = __this.Remove (t);
			return __rm;
		}
#pragma warning restore 0169

		// Calls Java getItems and wraps the result in a non-generic collection. TransferLocalRef
		// hands the returned local reference to the wrapper, so it is not released here.
		public virtual unsafe global::System.Collections.ICollection Items {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='getItems' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
			get {
				// The key format is the method name, a dot, then its JNI signature. _members uses
				// it to find and cache the Java method ID.
				const string __id = "getItems.()Ljava/util/Collection;";
				return global::Android.Runtime.JavaCollection.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Calls Java getPosition and wraps the returned LatLng. The wrapper takes ownership of the
		// local reference.
		public virtual unsafe global::Android.Gms.Maps.Model.LatLng Position {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='getPosition' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getPosition", "()Lcom/google/android/gms/maps/model/LatLng;", "GetGetPositionHandler")]
			get {
				const string __id = "getPosition.()Lcom/google/android/gms/maps/model/LatLng;";
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLng> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// A primitive return, so there is no handle to wrap or release.
		public virtual unsafe int Size {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='getSize' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSize", "()I", "GetGetSizeHandler")]
			get {
				const string __id = "getSize.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='add' and count(parameter)=1 and parameter[1][@type='T']]"
		[global::Android.Runtime.Register ("add", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAdd_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe bool Add (global::Java.Lang.Object? t)
		{
			// Builds the call from the Java add signature, which takes a ClusterItem and returns a
			// boolean.
			const string __id = "add.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
			// Creates a new local reference for t. It is owned by this method and must be released
			// in the finally block.
			var native_t = global::Android.Runtime.JNIEnv.ToLocalJniHandle (t);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_t);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Runs whether the Java call returns or throws. Without it, every Add would leave
				// a local reference behind in the current JNI frame.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_t);
				// Keeps t's wrapper reachable until after the call, since Java only held its
				// handle.
				global::System.GC.KeepAlive (t);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='remove' and count(parameter)=1 and parameter[1][@type='T']]"
		[global::Android.Runtime.Register ("remove", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemove_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe bool Remove (global::Java.Lang.Object? t)
		{
			// Same flow as Add, but against Java remove. The boolean result is passed through
			// unchanged.
			const string __id = "remove.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
			var native_t = global::Android.Runtime.JNIEnv.ToLocalJniHandle (t);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_t);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Releases the local reference made for t even if remove throws. KeepAlive then
				// holds t's wrapper until this point.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_t);
				global::System.GC.KeepAlive (t);
			}
		}

	}
}
