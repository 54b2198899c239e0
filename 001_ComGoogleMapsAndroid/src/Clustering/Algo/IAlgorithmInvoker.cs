/*
 * Wraps a Java object that implements the clustering Algorithm interface so managed code can call
 * it through JNI, and supplies static callbacks that let Java call a managed implementation of the
 * same interface. The constructor checks that the handle is an instance of the interface, then
 * keeps a global reference to the object's own runtime class. Each outgoing member looks up its
 * JNI method ID against that class on first use, caches it in an instance field and invokes it on
 * Handle. Object and collection arguments become local references that are deleted after the call,
 * while returned references are handed to their wrappers with TransferLocalRef. Each n_ callback
 * resolves the Java receiver to its managed IAlgorithm peer without taking ownership and forwards
 * to the matching member.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;


namespace Com.Google.Maps.Android.Clustering.Algo
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']"
	[Register ("com/google/maps/android/clustering/algo/Algorithm", DoNotGenerateAcw=true)]
	internal class IAlgorithmInvoker : Java.Lang.Object, IAlgorithm {
		/// <summary>
		/// Peer-member table keyed by the Java interface name; java_class_ref, ThresholdType and
		/// JniPeerMembers all read from this one shared static instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/Algorithm", typeof (IAlgorithmInvoker));

		/// <summary>
		/// Global reference to the wrapped object's concrete runtime class, not the interface, so
		/// every GetMethodID below resolves against the actual class; it is zero once Dispose has
		/// run.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer for handle; transfer says whether the caller's JNI reference is
		/// handed over to the peer or left with the caller.
		/// </summary>
		public static IAlgorithm GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IAlgorithm> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the constructor initializer, before the base constructor takes the handle,
		/// so an object that is not an Algorithm is rejected with an InvalidCastException naming
		/// its real Java class and no wrapper is built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.google.maps.android.clustering.algo.Algorithm'.");
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and zeroes the field, so a second Dispose skips the
		/// delete instead of releasing the same reference twice; base disposal runs last.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass yields a local reference valid only in the current JNI frame, so it is
		/// promoted to a global reference that outlives the constructor, and the local one is freed
		/// at once.
		/// </summary>
		public IAlgorithmInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached callback delegate for getItems; the handler method below creates it on the first
		/// request and then returns the same instance.
		/// </summary>
		static Delegate cb_getItems;
#pragma warning disable 0169
		static Delegate GetGetItemsHandler ()
		{
			if (cb_getItems == null)
				cb_getItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetItems);
			return cb_getItems;
		}

		/// <summary>
		/// The receiver is looked up with DoNotTransfer because Java still owns that reference; the
		/// managed Items collection is converted to a fresh local reference that is returned to
		/// Java.
		/// </summary>
		static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaCollection.ToLocalJniHandle (__this.Items);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero means getItems has not been looked up yet; these ID fields are per instance, so
		/// each invoker resolves its own method IDs once.
		/// </summary>
		IntPtr id_getItems;
		public unsafe global::System.Collections.ICollection Items {
			get {
				if (id_getItems == IntPtr.Zero)
					id_getItems = JNIEnv.GetMethodID (class_ref, "getItems", "()Ljava/util/Collection;");
				// CallObjectMethod returns a local reference, and TransferLocalRef gives it to the
				// collection wrapper, which is why this getter has no DeleteLocalRef.
				return JavaCollection.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMaxDistanceBetweenClusteredItems;
#pragma warning disable 0169
		static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
		{
			if (cb_getMaxDistanceBetweenClusteredItems == null)
				cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMaxDistanceBetweenClusteredItems);
			return cb_getMaxDistanceBetweenClusteredItems;
		}

		/// <summary>
		/// Forwards Java's getter call to the managed peer and returns its int unchanged.
		/// </summary>
		static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxDistanceBetweenClusteredItems;
		}
#pragma warning restore 0169

		static Delegate cb_setMaxDistanceBetweenClusteredItems_I;
#pragma warning disable 0169
		static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
		{
			if (cb_setMaxDistanceBetweenClusteredItems_I == null)
				cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMaxDistanceBetweenClusteredItems_I);
			return cb_setMaxDistanceBetweenClusteredItems_I;
		}

		/// <summary>
		/// Passes the int from Java straight to the managed setter, with no range check in this
		/// wrapper.
		/// </summary>
		static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MaxDistanceBetweenClusteredItems = p0;
		}
#pragma warning restore 0169

		IntPtr id_getMaxDistanceBetweenClusteredItems;
		IntPtr id_setMaxDistanceBetweenClusteredItems_I;
		/// <summary>
		/// The getter uses signature "()I" and the setter "(I)V"; each caches its own method ID
		/// separately, so using only one of them never looks up the other.
		/// </summary>
		public unsafe int MaxDistanceBetweenClusteredItems {
			get {
				if (id_getMaxDistanceBetweenClusteredItems == IntPtr.Zero)
					id_getMaxDistanceBetweenClusteredItems = JNIEnv.GetMethodID (class_ref, "getMaxDistanceBetweenClusteredItems", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getMaxDistanceBetweenClusteredItems);
			}
			set {
				if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
					id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID (class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
				// A one-slot stack array matches the single int parameter of "(I)V" and lives only
				// for this call, so nothing is allocated on the heap.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod  (Handle, id_setMaxDistanceBetweenClusteredItems_I, __args);
			}
		}

		static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		static bool n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The item arrives as a plain Java.Lang.Object wrapper, matching the managed AddItem
			// parameter type, and the Java caller keeps ownership of its reference.
			var p0 = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.AddItem (p0);
		}
#pragma warning restore 0169

		IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// Sends p0 to Java's addItem and returns the boolean that Java reports.
		/// </summary>
		public unsafe bool AddItem (Java.Lang.Object p0)
		{
			if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
			// Makes a local JNI reference for p0 that this method owns and must free after the
			// call.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			var __rm = JNIEnv.CallBooleanMethod  (Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			// Freed only after CallBooleanMethod has returned, so Java sees a live reference
			// throughout the call, and repeated calls do not pile up entries in the local
			// reference table.
			JNIEnv.DeleteLocalRef (native_p0);
			return __rm;
		}

		static Delegate cb_addItems_Ljava_util_Collection_;
#pragma warning disable 0169
		static Delegate GetAddItems_Ljava_util_Collection_Handler ()
		{
			if (cb_addItems_Ljava_util_Collection_ == null)
				cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AddItems_Ljava_util_Collection_);
			return cb_addItems_Ljava_util_Collection_;
		}

		static bool n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java collection is viewed through a JavaCollection wrapper without taking
			// ownership of the reference passed in.
			var p0 = JavaCollection.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.AddItems (p0);
		}
#pragma warning restore 0169

		IntPtr id_addItems_Ljava_util_Collection_;
		/// <summary>
		/// Same pattern as AddItem, but p0 is first turned into a local reference to a Java
		/// collection so it matches the "(Ljava/util/Collection;)Z" signature.
		/// </summary>
		public unsafe bool AddItems (global::System.Collections.ICollection p0)
		{
			if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
				id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "addItems", "(Ljava/util/Collection;)Z");
			IntPtr native_p0 = JavaCollection.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			var __rm = JNIEnv.CallBooleanMethod  (Handle, id_addItems_Ljava_util_Collection_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			return __rm;
		}

		static Delegate cb_clearItems;
#pragma warning disable 0169
		static Delegate GetClearItemsHandler ()
		{
			if (cb_clearItems == null)
				cb_clearItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearItems);
			return cb_clearItems;
		}

		static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClearItems ();
		}
#pragma warning restore 0169

		IntPtr id_clearItems;
		/// <summary>
		/// Takes no arguments, so the call passes no JValue array.
		/// </summary>
		public unsafe void ClearItems ()
		{
			if (id_clearItems == IntPtr.Zero)
				id_clearItems = JNIEnv.GetMethodID (class_ref, "clearItems", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_clearItems);
		}

		static Delegate cb_getClusters_F;
#pragma warning disable 0169
		static Delegate GetGetClusters_FHandler ()
		{
			if (cb_getClusters_F == null)
				cb_getClusters_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_GetClusters_F);
			return cb_getClusters_F;
		}

		/// <summary>
		/// The float zoom-style argument is passed to the managed GetClusters unchanged, and the
		/// returned collection is converted through JavaSet so Java receives a Set.
		/// </summary>
		static IntPtr n_GetClusters_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaSet.ToLocalJniHandle (__this.GetClusters (p0));
		}
#pragma warning restore 0169

		IntPtr id_getClusters_F;
		/// <summary>
		/// Java declares a Set return in "(F)Ljava/util/Set;", and the result is wrapped with
		/// JavaSet but exposed here only as an ICollection.
		/// </summary>
		public unsafe global::System.Collections.ICollection GetClusters (float p0)
		{
			if (id_getClusters_F == IntPtr.Zero)
				id_getClusters_F = JNIEnv.GetMethodID (class_ref, "getClusters", "(F)Ljava/util/Set;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// TransferLocalRef gives the returned local reference to the JavaSet wrapper, so it is
			// not deleted here.
			return JavaSet.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getClusters_F, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_lock;
#pragma warning disable 0169
		static Delegate GetLockHandler ()
		{
			if (cb_lock == null)
				cb_lock = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Lock);
			return cb_lock;
		}

		static void n_Lock (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Lock ();
		}
#pragma warning restore 0169

		IntPtr id_lock;
		/// <summary>
		/// Forwards straight to Java's lock(); this wrapper does not pair Lock with Unlock, so any
		/// pairing is up to the caller and the Java object.
		/// </summary>
		public unsafe void Lock ()
		{
			if (id_lock == IntPtr.Zero)
				id_lock = JNIEnv.GetMethodID (class_ref, "lock", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_lock);
		}

		static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		/// <summary>
		/// Forwards removeItem from Java to the managed peer, wrapping the item without taking
		/// ownership.
		/// </summary>
		static bool n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.RemoveItem (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// Same argument handling as AddItem: a local reference is made for p0, passed in a
		/// one-slot array, and deleted after Java's boolean result is read.
		/// </summary>
		public unsafe bool RemoveItem (Java.Lang.Object p0)
		{
			if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			var __rm = JNIEnv.CallBooleanMethod  (Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			return __rm;
		}

		static Delegate cb_removeItems_Ljava_util_Collection_;
#pragma warning disable 0169
		static Delegate GetRemoveItems_Ljava_util_Collection_Handler ()
		{
			if (cb_removeItems_Ljava_util_Collection_ == null)
				cb_removeItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RemoveItems_Ljava_util_Collection_);
			return cb_removeItems_Ljava_util_Collection_;
		}

		static bool n_RemoveItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = JavaCollection.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.RemoveItems (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeItems_Ljava_util_Collection_;
		/// <summary>
		/// Converts p0 to a local reference to a Java collection, calls removeItems, then frees
		/// that reference before returning Java's boolean.
		/// </summary>
		public unsafe bool RemoveItems (global::System.Collections.ICollection p0)
		{
			if (id_removeItems_Ljava_util_Collection_ == IntPtr.Zero)
				id_removeItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "removeItems", "(Ljava/util/Collection;)Z");
			IntPtr native_p0 = JavaCollection.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			var __rm = JNIEnv.CallBooleanMethod  (Handle, id_removeItems_Ljava_util_Collection_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			return __rm;
		}

		static Delegate cb_unlock;
#pragma warning disable 0169
		static Delegate GetUnlockHandler ()
		{
			if (cb_unlock == null)
				cb_unlock = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Unlock);
			return cb_unlock;
		}

		static void n_Unlock (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Unlock ();
		}
#pragma warning restore 0169

		IntPtr id_unlock;
		/// <summary>
		/// Forwards to Java's unlock() with no arguments and no check that Lock was called first.
		/// </summary>
		public unsafe void Unlock ()
		{
			if (id_unlock == IntPtr.Zero)
				id_unlock = JNIEnv.GetMethodID (class_ref, "unlock", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_unlock);
		}

		static Delegate cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static Delegate GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		/// <summary>
		/// Forwards updateItem from Java to the managed peer and returns its boolean unchanged.
		/// </summary>
		static bool n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.UpdateItem (p0);
		}
#pragma warning restore 0169

		IntPtr id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// Follows the AddItem pattern against the "updateItem" method ID, which is cached in its
		/// own field.
		/// </summary>
		public unsafe bool UpdateItem (Java.Lang.Object p0)
		{
			if (id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			var __rm = JNIEnv.CallBooleanMethod  (Handle, id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			return __rm;
		}

		/// <summary>
		/// Handle of the Algorithm interface class taken from _members; in this class only Validate
		/// reads it, for the IsInstanceOf check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
	}
}
