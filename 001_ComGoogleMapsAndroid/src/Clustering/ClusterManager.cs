/*
 * Wraps a Java marker-clustering manager so managed code can call it through JNI, and so Java can
 * call back into managed overrides. Each public member puts its arguments into JNI values and
 * looks up the Java method in the shared static _members table by a "name.signature" key. It then
 * invokes that method on this object's handle. Each static n_ method is the entry point Java uses
 * to reach a managed override, through a cached delegate. The nested types wrap each Java callback
 * interface: an Invoker that calls a Java implementation, and an Implementor that raises a managed
 * EventHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Com.Google.Maps.Android.Clustering.Algo;
using Java.Interop;
using Java.IO;

namespace Com.Google.Maps.Android.Clustering
{
    /// <summary>
    /// Binds to the Java class named in Register. The Java class is generic over T, as
    /// JavaTypeParameters records, but here items are typed only as Java.Lang.Object. Because it
    /// implements three GoogleMap listener interfaces, an instance can be handed to a map for
    /// camera-idle, info-window-click and marker-click events. Each of those callbacks is forwarded
    /// to the Java method of the same name.
    /// </summary>
    [Register ("com/google/maps/android/clustering/ClusterManager", DoNotGenerateAcw = true)]
    [JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem" })]
    public class ClusterManager : global::Java.Lang.Object, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnInfoWindowClickListener, GoogleMap.IOnMarkerClickListener
    {
        // Per-class JNI lookup table shared by every instance. The string __id constants used
        // below are its keys, so a method ID is resolved once and reused. It also gives the Java
        // class reference and the managed peer type for the Threshold members.
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager", typeof (ClusterManager));

        // Handle of the Java class object behind _members; it is exposed internally for code that
        // needs the raw jclass.
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        // Returns the shared table, so that base Java.Lang.Object logic resolves members against
        // this Java class instead of a base class.
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        // Together with ThresholdType, this tells the virtual-invoke helpers which Java class to
        // target. When the runtime type of this object is a managed subclass rather than
        // ThresholdType, the call is made non-virtually on this class. An override that calls base
        // then reaches the Java code instead of coming back through its own n_ callback.
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        // The managed type that counts as "not subclassed". Comparing GetType() against it decides
        // between virtual and non-virtual JNI dispatch.
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        // Used by the runtime to wrap a Java instance that already exists. The transfer argument
        // says whether this wrapper takes ownership of the given reference or only borrows it.
        protected ClusterManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Creates a new Java instance from a context and a map. The base call passes IntPtr.Zero
        // so that no Java object exists yet; the body below creates it.
        [Register (".ctor", "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;)V", "")]
        public unsafe ClusterManager (Context context, GoogleMap map) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // JNI constructor signature. It is also the cache key for the constructor's method ID
            // in _members.
            const string __id = "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;)V";

            // If a handle is already set, the Java side constructed this object and is activating
            // its managed peer. Creating a second Java object here would split the pair, so the
            // constructor returns at once.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Two JNI argument slots on the stack. They hold raw handles only, which is why
                // the objects are kept alive in the finally block.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null context becomes a Java null (IntPtr.Zero). The cast to Java.Lang.Object
                // means a context that is not a Java-backed object throws InvalidCastException
                // before any JNI call is made.
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
                // GetType() is passed so that a managed subclass gets an instance of its own Java
                // wrapper class rather than the base Java class. The call allocates the object but
                // does not yet run its constructor.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                // Takes ownership of the local reference returned by the allocation. From here on
                // the wrapper manages the reference's lifetime.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor with the two arguments. It has to come after
                // SetHandle, so that any callback raised during construction finds this managed
                // peer.
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // Keeps context and map reachable until the JNI call has finished. Without this,
                // the collector could finalize them while Java still reads their raw handles from
                // __args.
                GC.KeepAlive (context);
                GC.KeepAlive (map);
            }
        }

        // Same two-phase construction as the previous constructor, with a third argument: a
        // MarkerManager that Java receives as a handle. A null MarkerManager is passed to Java as
        // null.
        [Register (".ctor", "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;Lcom/google/maps/android/collections/MarkerManager;)V", "")]
        public unsafe ClusterManager (Context context, GoogleMap map, global::Com.Google.Maps.Android.Collections.MarkerManager markerManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;Lcom/google/maps/android/collections/MarkerManager;)V";

            if (Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
                // MarkerManager is a concrete Java.Lang.Object subclass, so its Handle is read
                // directly without the interface cast that the other two arguments need.
                __args [2] = new JniArgumentValue ((markerManager == null) ? IntPtr.Zero : markerManager.Handle);
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                GC.KeepAlive (context);
                GC.KeepAlive (map);
                GC.KeepAlive (markerManager);
            }
        }

        // Delegate for Java's getAlgorithm callback, created on first use and kept in a static
        // field. The static field stops the delegate from being collected while native code holds
        // it.
        static Delegate cb_getAlgorithm;
        // Looked up by name from the Register attribute on the Algorithm getter when Java natives
        // are bound for a managed subclass. Two threads can both see null here; each then builds
        // an equivalent delegate, and one of them is kept.
        static Delegate GetGetAlgorithmHandler ()
        {
            if (cb_getAlgorithm == null)
                cb_getAlgorithm = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetAlgorithm));
            return cb_getAlgorithm;
        }

        // Java calls this when a managed subclass overrides Algorithm. It finds the managed peer
        // and reads the property virtually, so the override runs.
        static IntPtr n_GetAlgorithm (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because the this reference belongs to the Java caller's frame.
            // The wrapper must not delete it.
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns a new local reference to the result, which Java then owns; a null result
            // goes back as a Java null.
            return JNIEnv.ToLocalJniHandle (__this.Algorithm);
        }

        static Delegate cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_;
        static Delegate GetSetAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_Handler ()
        {
            if (cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_ == null)
                cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_));
            return cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_;
        }

        // Entry point for Java's setAlgorithm(Algorithm) on a managed subclass. It wraps the
        // incoming handle as IAlgorithm and assigns the virtual property.
        static void n_SetAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_ (IntPtr jnienv, IntPtr native__this, IntPtr native_algorithm)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The algorithm reference is borrowed from the Java call frame, so it is wrapped with
            // DoNotTransfer.
            var algorithm = global::Java.Lang.Object.GetObject<IAlgorithm> (native_algorithm, JniHandleOwnership.DoNotTransfer);
            __this.Algorithm = algorithm;
        }

        // Reads and writes the Java algorithm through getAlgorithm and setAlgorithm(Algorithm).
        // For the ScreenBasedAlgorithm overload of the Java setter, see SetAlgorithm below.
        public virtual unsafe IAlgorithm Algorithm {
            [Register ("getAlgorithm", "()Lcom/google/maps/android/clustering/algo/Algorithm;", "GetGetAlgorithmHandler")]
            get {
                const string __id = "getAlgorithm.()Lcom/google/maps/android/clustering/algo/Algorithm;";
                // There are no arguments, so null is passed. The helper picks virtual or
                // non-virtual dispatch using ThresholdType as described above.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // TransferLocalRef makes the wrapper take over the returned local reference and
                // release it. A null Java result gives a null IAlgorithm.
                return global::Java.Lang.Object.GetObject<IAlgorithm> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            // This setter binds the Algorithm overload of Java's setAlgorithm. Its __id signature
            // keeps it apart from the ScreenBasedAlgorithm overload, which has a separate cached
            // method ID.
            [Register ("setAlgorithm", "(Lcom/google/maps/android/clustering/algo/Algorithm;)V", "GetSetAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_Handler")]
            set {
                const string __id = "setAlgorithm.(Lcom/google/maps/android/clustering/algo/Algorithm;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // The IAlgorithm value has to be a Java.Lang.Object for this cast; any other
                    // implementation throws InvalidCastException. Its handle is borrowed, not
                    // duplicated.
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the value alive until Java has taken its own reference, if it does, to
                    // the borrowed handle.
                    GC.KeepAlive (value);
                }
            }
        }

        // Cached delegate for Java's getMarkerManager callback. There is no setter counterpart,
        // because the property is read-only.
        static Delegate cb_getMarkerManager;
        static Delegate GetGetMarkerManagerHandler ()
        {
            if (cb_getMarkerManager == null)
                cb_getMarkerManager = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetMarkerManager));
            return cb_getMarkerManager;
        }

        // Lets Java read an overridden MarkerManager property from a managed subclass, returning a
        // new local reference.
        static IntPtr n_GetMarkerManager (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.MarkerManager);
        }

        // Read-only access to the MarkerManager the Java object uses. A null Java value gives a
        // null wrapper.
        public virtual unsafe global::Com.Google.Maps.Android.Collections.MarkerManager MarkerManager {
            [Register ("getMarkerManager", "()Lcom/google/maps/android/collections/MarkerManager;", "GetGetMarkerManagerHandler")]
            get {
                const string __id = "getMarkerManager.()Lcom/google/maps/android/collections/MarkerManager;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Collections.MarkerManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Cached delegate for Java's getRenderer callback. Like the other cb_ fields, it is filled
        // lazily by its handler method.
        static Delegate cb_getRenderer;
        static Delegate GetGetRendererHandler ()
        {
            if (cb_getRenderer == null)
                cb_getRenderer = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetRenderer));
            return cb_getRenderer;
        }

        // Java entry point for reading an overridden Renderer; it returns a fresh local reference
        // to whatever the managed getter produces.
        static IntPtr n_GetRenderer (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Renderer);
        }

        static Delegate cb_setRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_;
        static Delegate GetSetRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_Handler ()
        {
            if (cb_setRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_ == null)
                cb_setRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_));
            return cb_setRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_;
        }

        // Java entry point for setRenderer on a managed subclass. The renderer handle is borrowed
        // from the caller and wrapped as the renderer interface.
        static void n_SetRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_renderer)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var renderer = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (native_renderer, JniHandleOwnership.DoNotTransfer);
            __this.Renderer = renderer;
        }

        // Gets and sets the Java renderer through getRenderer and setRenderer. The values are
        // interface wrappers whose Java identity is kept by handle.
        public virtual unsafe global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer Renderer {
            [Register ("getRenderer", "()Lcom/google/maps/android/clustering/view/ClusterRenderer;", "GetGetRendererHandler")]
            get {
                const string __id = "getRenderer.()Lcom/google/maps/android/clustering/view/ClusterRenderer;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setRenderer", "(Lcom/google/maps/android/clustering/view/ClusterRenderer;)V", "GetSetRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_Handler")]
            set {
                const string __id = "setRenderer.(Lcom/google/maps/android/clustering/view/ClusterRenderer;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // A null renderer is sent as a Java null. A non-null one must derive from
                    // Java.Lang.Object, or the cast throws before the call is made.
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    GC.KeepAlive (value);
                }
            }
        }

        // Cached delegate for Java's addItem callback. _JniMarshal_PPL_Z is the delegate shape for
        // (env, this, object) returning a JNI boolean.
        static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
        {
            if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_));
            return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Java entry point for addItem on a managed subclass. The item is wrapped as a plain
        // Java.Lang.Object, because the Java type parameter T is not carried across.
        static bool n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_myItem)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Gets or creates a wrapper for whatever object Java passed. There is no ClusterItem
            // type check on this side.
            var myItem = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_myItem, JniHandleOwnership.DoNotTransfer);
            return __this.AddItem (myItem);
        }

        // Adds one item and returns the boolean that Java's addItem returns. Any Java.Lang.Object
        // is accepted here; the Java signature expects a ClusterItem.
        [Register ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public virtual unsafe bool AddItem (global::Java.Lang.Object myItem)
        {
            const string __id = "addItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
            // Unlike the listener setters, this makes a new local reference for the item instead
            // of borrowing its Handle. It has to be released in the finally block.
            IntPtr native_myItem = JNIEnv.ToLocalJniHandle (myItem);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_myItem);
                // The boolean result comes straight back from Java. An exception thrown on the
                // Java side skips the return but still runs the finally block.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            } finally {
                // Deletes the local reference made above. Without this, calling AddItem many times
                // in one native frame would keep growing the JNI local reference table.
                JNIEnv.DeleteLocalRef (native_myItem);
                GC.KeepAlive (myItem);
            }
        }

        // Cached delegate for Java's addItems(Collection) callback.
        static Delegate cb_addItems_Ljava_util_Collection_;
        static Delegate GetAddItems_Ljava_util_Collection_Handler ()
        {
            if (cb_addItems_Ljava_util_Collection_ == null)
                cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_AddItems_Ljava_util_Collection_));
            return cb_addItems_Ljava_util_Collection_;
        }

        // Java entry point for addItems on a managed subclass. The java.util.Collection handle is
        // presented to managed code as an ICollection.
        static bool n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the borrowed collection handle without taking ownership, because the reference
            // belongs to the Java caller.
            var items = global::Android.Runtime.JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer);
            return __this.AddItems (items);
        }

        // Adds a batch of items through Java's addItems and returns its boolean result. Any
        // ICollection can be passed; how it is turned into a java.util.Collection is left to
        // JavaCollection.
        [Register ("addItems", "(Ljava/util/Collection;)Z", "GetAddItems_Ljava_util_Collection_Handler")]
        public virtual unsafe bool AddItems (System.Collections.ICollection items)
        {
            const string __id = "addItems.(Ljava/util/Collection;)Z";
            // Produces a local reference to a java.util.Collection for the items; a null
            // collection gives IntPtr.Zero. The finally block deletes this reference.
            IntPtr native_items = global::Android.Runtime.JavaCollection.ToLocalJniHandle (items);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_items);
                return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_items);
                GC.KeepAlive (items);
            }
        }

        // Cached delegate for Java's no-argument clearItems callback, of shape (env, this)
        // returning void.
        static Delegate cb_clearItems;
        static Delegate GetClearItemsHandler ()
        {
            if (cb_clearItems == null)
                cb_clearItems = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_V (n_ClearItems));
            return cb_clearItems;
        }

        // Java entry point for clearItems on a managed subclass; it only resolves the peer and
        // makes the virtual call.
        static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ClearItems ();
        }

        // Forwards to Java's clearItems. There are no arguments and no references to manage, so
        // there is no try/finally.
        [Register ("clearItems", "()V", "GetClearItemsHandler")]
        public virtual unsafe void ClearItems ()
        {
            const string __id = "clearItems.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        // Cached delegate for Java's cluster callback.
        static Delegate cb_cluster;
        static Delegate GetClusterHandler ()
        {
            if (cb_cluster == null)
                cb_cluster = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_V (n_Cluster));
            return cb_cluster;
        }

        // Java entry point for cluster on a managed subclass; it calls the managed virtual Cluster
        // so an override runs.
        static void n_Cluster (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Cluster ();
        }

        // Forwards to Java's cluster method. Like ClearItems, it passes no arguments and returns
        // nothing.
        [Register ("cluster", "()V", "GetClusterHandler")]
        public virtual unsafe void Cluster ()
        {
            const string __id = "cluster.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        // Cached delegate for onCameraIdle, the method this class implements from the map's
        // camera-idle listener interface.
        static Delegate cb_onCameraIdle;
        static Delegate GetOnCameraIdleHandler ()
        {
            if (cb_onCameraIdle == null)
                cb_onCameraIdle = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_V (n_OnCameraIdle));
            return cb_onCameraIdle;
        }

        // Java entry point for onCameraIdle when a managed subclass overrides OnCameraIdle.
        // Without an override, the Java implementation handles the event directly.
        static void n_OnCameraIdle (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnCameraIdle ();
        }

        // Implements the GoogleMap camera-idle callback by calling the Java onCameraIdle on this
        // object. Subclasses that override it should call base to keep the Java behaviour.
        [Register ("onCameraIdle", "()V", "GetOnCameraIdleHandler")]
        public virtual unsafe void OnCameraIdle ()
        {
            const string __id = "onCameraIdle.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        // Cached delegate for the info-window-click callback that this class implements for the
        // map.
        static Delegate cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_;
        static Delegate GetOnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_OnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_));
            return cb_onInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Java entry point for onInfoWindowClick. The clicked Marker handle is borrowed and
        // wrapped before the virtual managed method runs.
        static void n_OnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var marker = global::Java.Lang.Object.GetObject<Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            __this.OnInfoWindowClick (marker);
        }

        // Implements the map's info-window-click callback by passing the Marker to Java's
        // onInfoWindowClick. A null marker reaches Java as null.
        [Register ("onInfoWindowClick", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetOnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_Handler")]
        public virtual unsafe void OnInfoWindowClick (Marker marker)
        {
            const string __id = "onInfoWindowClick.(Lcom/google/android/gms/maps/model/Marker;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (marker);
            }
        }

        // Cached delegate for onMarkerClick. It returns a JNI boolean, so it uses the _Z delegate
        // shape.
        static Delegate cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_;
        static Delegate GetOnMarkerClick_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_OnMarkerClick_Lcom_google_android_gms_maps_model_Marker_));
            return cb_onMarkerClick_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Java entry point for onMarkerClick on a managed subclass. The boolean from the managed
        // override is returned to Java unchanged.
        static bool n_OnMarkerClick_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var marker = global::Java.Lang.Object.GetObject<Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            return __this.OnMarkerClick (marker);
        }

        // Implements the map's marker-click callback. The result is whatever Java's onMarkerClick
        // returns, so a caller must not assume either value.
        [Register ("onMarkerClick", "(Lcom/google/android/gms/maps/model/Marker;)Z", "GetOnMarkerClick_Lcom_google_android_gms_maps_model_Marker_Handler")]
        public virtual unsafe bool OnMarkerClick (Marker marker)
        {
            const string __id = "onMarkerClick.(Lcom/google/android/gms/maps/model/Marker;)Z";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                // Returned inside the try block, so the marker stays alive through the JNI call
                // before the finally block runs.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (marker);
            }
        }

        // Cached delegate for Java's removeItem callback.
        static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
        {
            if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_));
            return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Java entry point for removeItem on a managed subclass. As with addItem, the item is
        // wrapped as an untyped Java.Lang.Object.
        static bool n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var item = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
            return __this.RemoveItem (item);
        }

        // Removes one item through Java's removeItem and returns its boolean. It uses the same
        // new-local-reference pattern as AddItem, with the reference deleted in finally.
        [Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public virtual unsafe bool RemoveItem (global::Java.Lang.Object item)
        {
            const string __id = "removeItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
            // A fresh local reference for the item. A null item gives IntPtr.Zero, which reaches
            // Java as null.
            IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_item);
                return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_item);
                GC.KeepAlive (item);
            }
        }

        // Cached delegate for Java's removeItems(Collection) callback.
        static Delegate cb_removeItems_Ljava_util_Collection_;
        static Delegate GetRemoveItems_Ljava_util_Collection_Handler ()
        {
            if (cb_removeItems_Ljava_util_Collection_ == null)
                cb_removeItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_RemoveItems_Ljava_util_Collection_));
            return cb_removeItems_Ljava_util_Collection_;
        }

        // Java entry point for removeItems. The borrowed java.util.Collection is wrapped as an
        // ICollection for the managed override.
        static bool n_RemoveItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var items = global::Android.Runtime.JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer);
            return __this.RemoveItems (items);
        }

        // Batch form of RemoveItem. The collection is handled the same way as in AddItems: a local
        // reference is made first and deleted afterwards.
        [Register ("removeItems", "(Ljava/util/Collection;)Z", "GetRemoveItems_Ljava_util_Collection_Handler")]
        public virtual unsafe bool RemoveItems (System.Collections.ICollection items)
        {
            const string __id = "removeItems.(Ljava/util/Collection;)Z";
            IntPtr native_items = global::Android.Runtime.JavaCollection.ToLocalJniHandle (items);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_items);
                return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_items);
                GC.KeepAlive (items);
            }
        }

        // Cached delegate for the ScreenBasedAlgorithm overload of Java's setAlgorithm. It is
        // separate from the one used by the Algorithm property setter.
        static Delegate cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_;
        static Delegate GetSetAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_Handler ()
        {
            if (cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_ == null)
                cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_));
            return cb_setAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_;
        }

        // Java entry point for setAlgorithm(ScreenBasedAlgorithm). It calls the managed
        // SetAlgorithm method, not the Algorithm property.
        static void n_SetAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_ (IntPtr jnienv, IntPtr native__this, IntPtr native_algorithm)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var algorithm = global::Java.Lang.Object.GetObject<IScreenBasedAlgorithm> (native_algorithm, JniHandleOwnership.DoNotTransfer);
            __this.SetAlgorithm (algorithm);
        }

        // Binds the ScreenBasedAlgorithm overload of Java's setAlgorithm. Which Java overload runs
        // depends on whether code calls this method or assigns the Algorithm property, not on the
        // runtime type of the argument.
        [Register ("setAlgorithm", "(Lcom/google/maps/android/clustering/algo/ScreenBasedAlgorithm;)V", "GetSetAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_Handler")]
        public virtual unsafe void SetAlgorithm (IScreenBasedAlgorithm algorithm)
        {
            // Its signature differs from the property setter's __id. This keeps the two overloads'
            // cached method IDs apart.
            const string __id = "setAlgorithm.(Lcom/google/maps/android/clustering/algo/ScreenBasedAlgorithm;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((algorithm == null) ? IntPtr.Zero : ((global::Java.Lang.Object) algorithm).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (algorithm);
            }
        }

        // Cached delegate for setAnimation. _JniMarshal_PPZ_V takes a JNI boolean argument and
        // returns void.
        static Delegate cb_setAnimation_Z;
        static Delegate GetSetAnimation_ZHandler ()
        {
            if (cb_setAnimation_Z == null)
                cb_setAnimation_Z = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPZ_V (n_SetAnimation_Z));
            return cb_setAnimation_Z;
        }

        // Java entry point for setAnimation. The primitive flag arrives by value, so there is
        // nothing to wrap or keep alive.
        static void n_SetAnimation_Z (IntPtr jnienv, IntPtr native__this, bool animate)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetAnimation (animate);
        }

        // Passes a single boolean flag to Java's setAnimation.
        [Register ("setAnimation", "(Z)V", "GetSetAnimation_ZHandler")]
        public virtual unsafe void SetAnimation (bool animate)
        {
            const string __id = "setAnimation.(Z)V";
            // A primitive needs no reference handling, so unlike the object-taking members there
            // is no try/finally or KeepAlive.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (animate);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        // Cached delegate for setOnClusterClickListener.
        static Delegate cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
        static Delegate GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler ()
        {
            if (cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == null)
                cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_));
            return cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
        }

        // Java entry point for setOnClusterClickListener on a managed subclass. The listener
        // handle is wrapped through the Invoker that its interface names, unless it already has a
        // managed peer.
        static void n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var listener = global::Java.Lang.Object.GetObject<IOnClusterClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterClickListener (listener);
        }

        // Registers the cluster-click listener on the Java object. The listener may be an
        // Implementor that raises a managed event, or an Invoker around a Java object.
        [Register ("setOnClusterClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V", "GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler")]
        public virtual unsafe void SetOnClusterClickListener (IOnClusterClickListener listener)
        {
            const string __id = "setOnClusterClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Passing null sends a Java null. What a null listener means is decided on the
                // Java side.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (listener);
            }
        }

        // Cached delegate for setOnClusterInfoWindowClickListener.
        static Delegate cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
        static Delegate GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler ()
        {
            if (cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == null)
                cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_));
            return cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
        }

        // Java entry point for setOnClusterInfoWindowClickListener; it wraps the borrowed listener
        // handle as the managed interface.
        static void n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var listener = global::Java.Lang.Object.GetObject<IOnClusterInfoWindowClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterInfoWindowClickListener (listener);
        }

        // Registers the cluster info-window-click listener on the Java object, with the same null
        // and cast rules as the cluster-click setter.
        [Register ("setOnClusterInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V", "GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler")]
        public virtual unsafe void SetOnClusterInfoWindowClickListener (IOnClusterInfoWindowClickListener listener)
        {
            const string __id = "setOnClusterInfoWindowClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (listener);
            }
        }

        // Cached delegate for setOnClusterInfoWindowLongClickListener.
        static Delegate cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
        static Delegate GetSetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_Handler ()
        {
            if (cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ == null)
                cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_));
            return cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
        }

        // Java entry point for setOnClusterInfoWindowLongClickListener on a managed subclass.
        static void n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var listener = global::Java.Lang.Object.GetObject<IOnClusterInfoWindowLongClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterInfoWindowLongClickListener (listener);
        }

        // Registers the cluster info-window long-click listener. The listener handle is borrowed
        // for the length of the call and kept alive by the finally block.
        [Register ("setOnClusterInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener;)V", "GetSetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_Handler")]
        public virtual unsafe void SetOnClusterInfoWindowLongClickListener (IOnClusterInfoWindowLongClickListener listener)
        {
            const string __id = "setOnClusterInfoWindowLongClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (listener);
            }
        }

        // Cached delegate for setOnClusterItemClickListener.
        static Delegate cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
        static Delegate GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler ()
        {
            if (cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == null)
                cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_));
            return cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
        }

        // Java entry point for setOnClusterItemClickListener; it resolves both the manager peer
        // and the listener wrapper before calling the virtual setter.
        static void n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var listener = global::Java.Lang.Object.GetObject<IOnClusterItemClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterItemClickListener (listener);
        }

        // Registers the listener for clicks on single items, which is separate from the
        // cluster-click listener.
        [Register ("setOnClusterItemClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V", "GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler")]
        public virtual unsafe void SetOnClusterItemClickListener (IOnClusterItemClickListener listener)
        {
            const string __id = "setOnClusterItemClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (listener);
            }
        }

        // Cached delegate for setOnClusterItemInfoWindowClickListener.
        static Delegate cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
        static Delegate GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler ()
        {
            if (cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == null)
                cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_));
            return cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
        }

        // Java entry point for setOnClusterItemInfoWindowClickListener on a managed subclass.
        static void n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var listener = global::Java.Lang.Object.GetObject<IOnClusterItemInfoWindowClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterItemInfoWindowClickListener (listener);
        }

        // Registers the listener for info-window clicks on single items.
        [Register ("setOnClusterItemInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V", "GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler")]
        public virtual unsafe void SetOnClusterItemInfoWindowClickListener (IOnClusterItemInfoWindowClickListener listener)
        {
            const string __id = "setOnClusterItemInfoWindowClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (listener);
            }
        }

        // Cached delegate for setOnClusterItemInfoWindowLongClickListener.
        static Delegate cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
        static Delegate GetSetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_Handler ()
        {
            if (cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ == null)
                cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_));
            return cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
        }

        // Java entry point for setOnClusterItemInfoWindowLongClickListener on a managed subclass.
        static void n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var listener = global::Java.Lang.Object.GetObject<IOnClusterItemInfoWindowLongClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterItemInfoWindowLongClickListener (listener);
        }

        // Registers the listener for info-window long clicks on single items.
        [Register ("setOnClusterItemInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener;)V", "GetSetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_Handler")]
        public virtual unsafe void SetOnClusterItemInfoWindowLongClickListener (IOnClusterItemInfoWindowLongClickListener listener)
        {
            const string __id = "setOnClusterItemInfoWindowLongClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (listener);
            }
        }

        // Cached delegate for Java's updateItem callback.
        static Delegate cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
        {
            if (cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_));
            return cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Java entry point for updateItem on a managed subclass; the item is wrapped as an untyped
        // Java.Lang.Object.
        static bool n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
        {
            var __this = global::Java.Lang.Object.GetObject<ClusterManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var item = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
            return __this.UpdateItem (item);
        }

        // Passes an item to Java's updateItem and returns its boolean. It uses the same
        // local-reference pattern as AddItem and RemoveItem.
        [Register ("updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public virtual unsafe bool UpdateItem (global::Java.Lang.Object item)
        {
            const string __id = "updateItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
            // Makes a new local reference for the item; the finally block releases it even if the
            // Java call throws.
            IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_item);
                return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_item);
                GC.KeepAlive (item);
            }
        }

        // Managed view of the Java cluster-click callback interface. Register names
        // IOnClusterClickListenerInvoker as the wrapper to use when Java hands over an
        // implementation that has no managed peer.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterClickListener", "", "Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterClickListenerInvoker")]
        [JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem" })]
        public interface IOnClusterClickListener : IJavaObject, IJavaPeerable
        {
            // The connector string tells the runtime which Invoker handler to bind when a managed
            // class implements this method and Java calls it. A true result is passed back to Java
            // as is.
            [Register ("onClusterClick", "(Lcom/google/maps/android/clustering/Cluster;)Z", "GetOnClusterClick_Lcom_google_maps_android_clustering_Cluster_Handler:Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterClickListenerInvoker, GoogleMapsUtility.Droid")]
            bool OnClusterClick (ICluster p0);
        }

        // Wraps a Java object that implements the cluster-click interface, so managed code can
        // call its onClusterClick through JNI.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterClickListener", DoNotGenerateAcw = true)]
        internal class IOnClusterClickListenerInvoker : global::Java.Lang.Object, IOnClusterClickListener
        {
            /// <summary>
            /// Lookup table for the interface class itself. It is used here for the type check and
            /// the peer type, not for calling the method.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager$OnClusterClickListener", typeof (IOnClusterClickListenerInvoker));

            /// <summary>
            /// Handle of the Java interface class. Validate uses it to check that a handle really
            /// implements the interface.
            /// </summary>
            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            /// <summary>
            /// Returns the runtime class of the wrapped object, not the interface class. JNI method
            /// lookups go against the class that actually implements the method.
            /// </summary>
            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global reference to the wrapped object's runtime class. It is created in the
            /// constructor and released in Dispose.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Returns the existing managed peer for a handle, or creates an Invoker. The caller's
            /// transfer flag decides who owns the reference.
            /// </summary>
            public static IOnClusterClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnClusterClickListener> (handle, transfer);
            }

            /// <summary>
            /// Runs before the base constructor stores the handle. A Java object that does not
            /// implement the interface is rejected with InvalidCastException naming its actual
            /// class.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.google.maps.android.clustering.ClusterManager.OnClusterClickListener'.");
                return handle;
            }

            /// <summary>
            /// Deletes the global class reference once, then zeroes the field. A second Dispose
            /// therefore does not delete it twice, and later method-ID lookups see a zero class.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validates the handle in the base-constructor call, then caches the object's class.
            /// </summary>
            public IOnClusterClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                // GetObjectClass returns a local reference. It is made global because the Invoker
                // can outlive the current native frame, and the local is deleted straight away.
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Cached delegate used when a managed class implementing this interface is called from
            /// Java.
            /// </summary>
            static Delegate cb_onClusterClick_Lcom_google_maps_android_clustering_Cluster_;
            static Delegate GetOnClusterClick_Lcom_google_maps_android_clustering_Cluster_Handler ()
            {
                if (cb_onClusterClick_Lcom_google_maps_android_clustering_Cluster_ == null)
                    cb_onClusterClick_Lcom_google_maps_android_clustering_Cluster_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_OnClusterClick_Lcom_google_maps_android_clustering_Cluster_));
                return cb_onClusterClick_Lcom_google_maps_android_clustering_Cluster_;
            }

            /// <summary>
            /// Java entry point for onClusterClick on a managed implementation. It resolves the
            /// implementing peer and the ICluster argument, then returns the managed boolean to
            /// Java.
            /// </summary>
            static bool n_OnClusterClick_Lcom_google_maps_android_clustering_Cluster_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = global::Java.Lang.Object.GetObject<IOnClusterClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var p0 = global::Java.Lang.Object.GetObject<ICluster> (native_p0, JniHandleOwnership.DoNotTransfer);
                return __this.OnClusterClick (p0);
            }

            /// <summary>
            /// Method ID for onClusterClick on this object's class. It is cached per instance
            /// because class_ref can differ between wrapped objects.
            /// </summary>
            IntPtr id_onClusterClick_Lcom_google_maps_android_clustering_Cluster_;
            public unsafe bool OnClusterClick (ICluster p0)
            {
                // The lookup happens on the first call only. Afterwards the cached ID is reused
                // until the Invoker is disposed.
                if (id_onClusterClick_Lcom_google_maps_android_clustering_Cluster_ == IntPtr.Zero)
                    id_onClusterClick_Lcom_google_maps_android_clustering_Cluster_ = JNIEnv.GetMethodID (class_ref, "onClusterClick", "(Lcom/google/maps/android/clustering/Cluster;)Z");
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                // A normal virtual JNI call, so the Java object's own implementation runs. Its
                // boolean is returned directly.
                return JNIEnv.CallBooleanMethod (Handle, id_onClusterClick_Lcom_google_maps_android_clustering_Cluster_, __args);
            }
        }

        // Event data for a cluster click. Handled is writable so that handlers can tell the Java
        // side whether they consumed the click.
        public class ClusterClickEventArgs : EventArgs
        {
            bool handled;
            ICluster p0;

            public bool Handled {
                get { return handled; }
                set { handled = value; }
            }

            public ClusterClickEventArgs (bool handled, ICluster p0)
            {
                this.handled = handled;
                this.p0 = p0;
            }

            public ICluster P0 {
                get { return p0; }
            }
        }

        // A Java object whose onClusterClick raises a managed EventHandler. This lets a plain C#
        // event stand in for the Java listener interface.
        [Register ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterClickListenerImplementor")]
        internal sealed class IOnClusterClickListenerImplementor : global::Java.Lang.Object, IOnClusterClickListener
        {
            object sender;

            /// <summary>
            /// Creates an instance of the Java class named in Register through its no-argument
            /// constructor and takes ownership of the returned local reference. The sender is
            /// stored for the events it will raise.
            /// </summary>
            public IOnClusterClickListenerImplementor (object sender)
                : base (JNIEnv.StartCreateInstance ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterClickListenerImplementor", "()V", Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef)
            {
                JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
                this.sender = sender;
            }

            /// <summary>
            /// Multicast delegate invoked on each click. It is a public field so that handlers can
            /// be added or removed directly.
            /// </summary>
            public EventHandler<ClusterClickEventArgs> Handler;

            /// <summary>
            /// Returns false when no handler is attached. Otherwise Handled starts as true and each
            /// handler may change it. Example: two handlers, where the first sets false and the
            /// second sets nothing, give a result of false.
            /// </summary>
            public bool OnClusterClick (ICluster p0)
            {
                // Copies the field once, so a concurrent removal of the last handler cannot null
                // it between the check and the call.
                var __h = Handler;
                if (__h == null)
                    return false;
                var __e = new ClusterClickEventArgs (true, p0);
                __h (sender, __e);
                return __e.Handled;
            }

            /// <summary>
            /// True when no handler remains on the given implementor, meaning a click would just
            /// return false.
            /// </summary>
            internal static bool __IsEmpty (IOnClusterClickListenerImplementor value)
            {
                return value.Handler == null;
            }
        }

        // Managed view of the Java cluster info-window-click interface. Its callback returns
        // nothing, so its event data has no Handled flag.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener", "", "Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterInfoWindowClickListenerInvoker")]
        [JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem" })]
        public interface IOnClusterInfoWindowClickListener : IJavaObject, IJavaPeerable
        {
            [Register ("onClusterInfoWindowClick", "(Lcom/google/maps/android/clustering/Cluster;)V", "GetOnClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_Handler:Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterInfoWindowClickListenerInvoker, GoogleMapsUtility.Droid")]
            void OnClusterInfoWindowClick (ICluster p0);
        }

        // Wraps a Java implementation of the cluster info-window-click interface. It has the same
        // validation, class caching and disposal rules as the cluster-click Invoker.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener", DoNotGenerateAcw = true)]
        internal class IOnClusterInfoWindowClickListenerInvoker : global::Java.Lang.Object, IOnClusterInfoWindowClickListener
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener", typeof (IOnClusterInfoWindowClickListenerInvoker));

            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global reference to the wrapped object's class. The onClusterInfoWindowClick method
            /// ID is resolved against it.
            /// </summary>
            IntPtr class_ref;

            public static IOnClusterInfoWindowClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnClusterInfoWindowClickListener> (handle, transfer);
            }

            /// <summary>
            /// Rejects handles whose object does not implement the interface, before the base
            /// constructor takes the handle.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.google.maps.android.clustering.ClusterManager.OnClusterInfoWindowClickListener'.");
                return handle;
            }

            protected override void Dispose (bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validates the handle, then turns the object's class reference into a global one and
            /// deletes the local one.
            /// </summary>
            public IOnClusterInfoWindowClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            static Delegate cb_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_;
            static Delegate GetOnClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_Handler ()
            {
                if (cb_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_ == null)
                    cb_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_OnClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_));
                return cb_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_;
            }

            /// <summary>
            /// Java entry point for a managed implementation. It resolves the peer and the ICluster
            /// argument, then calls the void method.
            /// </summary>
            static void n_OnClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = global::Java.Lang.Object.GetObject<IOnClusterInfoWindowClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var p0 = global::Java.Lang.Object.GetObject<ICluster> (native_p0, JniHandleOwnership.DoNotTransfer);
                __this.OnClusterInfoWindowClick (p0);
            }

            IntPtr id_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_;
            /// <summary>
            /// Resolves the method ID on first use, then makes a void JNI call on the wrapped Java
            /// object. A null cluster is sent as Java null.
            /// </summary>
            public unsafe void OnClusterInfoWindowClick (ICluster p0)
            {
                if (id_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_ == IntPtr.Zero)
                    id_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_ = JNIEnv.GetMethodID (class_ref, "onClusterInfoWindowClick", "(Lcom/google/maps/android/clustering/Cluster;)V");
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                JNIEnv.CallVoidMethod (Handle, id_onClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_, __args);
            }
        }

        // Carries the cluster whose info window was clicked. It is read-only because the callback
        // expects no answer.
        public class ClusterInfoWindowClickEventArgs : EventArgs
        {
            ICluster p0;

            public ClusterInfoWindowClickEventArgs (ICluster p0)
            {
                this.p0 = p0;
            }

            public ICluster P0 {
                get { return p0; }
            }
        }

        // A Java object that raises a managed event for each cluster info-window click. Nothing
        // happens when no handler is attached.
        [Register ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterInfoWindowClickListenerImplementor")]
        internal sealed class IOnClusterInfoWindowClickListenerImplementor : global::Java.Lang.Object, IOnClusterInfoWindowClickListener
        {
            object sender;

            public IOnClusterInfoWindowClickListenerImplementor (object sender)
                : base (JNIEnv.StartCreateInstance ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterInfoWindowClickListenerImplementor", "()V", Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef)
            {
                JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
                this.sender = sender;
            }

            public EventHandler<ClusterInfoWindowClickEventArgs> Handler;

            /// <summary>
            /// Reads Handler once and invokes it if it is present, with a new args object for each
            /// call.
            /// </summary>
            public void OnClusterInfoWindowClick (ICluster p0)
            {
                var __h = Handler;
                if (__h != null)
                    __h (sender, new ClusterInfoWindowClickEventArgs (p0));
            }

            /// <summary>
            /// Reports whether the implementor still has any handler.
            /// </summary>
            internal static bool __IsEmpty (IOnClusterInfoWindowClickListenerImplementor value)
            {
                return value.Handler == null;
            }
        }

        // Managed view of the Java cluster info-window long-click interface, wrapped by the
        // Invoker named in Register.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener", "", "Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterInfoWindowLongClickListenerInvoker")]
        [JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem" })]
        public interface IOnClusterInfoWindowLongClickListener : IJavaObject, IJavaPeerable
        {
            [Register ("onClusterInfoWindowLongClick", "(Lcom/google/maps/android/clustering/Cluster;)V", "GetOnClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_Handler:Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterInfoWindowLongClickListenerInvoker, GoogleMapsUtility.Droid")]
            void OnClusterInfoWindowLongClick (ICluster p0);
        }

        // Wraps a Java implementation of the long-click interface. It caches a global class
        // reference and a per-instance method ID.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener", DoNotGenerateAcw = true)]
        internal class IOnClusterInfoWindowLongClickListenerInvoker : global::Java.Lang.Object, IOnClusterInfoWindowLongClickListener
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener", typeof (IOnClusterInfoWindowLongClickListenerInvoker));

            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global class reference for the wrapped object. It is created in the constructor and
            /// zeroed in Dispose.
            /// </summary>
            IntPtr class_ref;

            public static IOnClusterInfoWindowLongClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnClusterInfoWindowLongClickListener> (handle, transfer);
            }

            /// <summary>
            /// Type check against the interface class. A mismatch throws InvalidCastException with
            /// the actual Java class name.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.google.maps.android.clustering.ClusterManager.OnClusterInfoWindowLongClickListener'.");
                return handle;
            }

            protected override void Dispose (bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validates the handle before storing it, then caches the object's class as a global
            /// reference.
            /// </summary>
            public IOnClusterInfoWindowLongClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            static Delegate cb_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_;
            static Delegate GetOnClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_Handler ()
            {
                if (cb_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_ == null)
                    cb_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_OnClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_));
                return cb_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_;
            }

            /// <summary>
            /// Java entry point for onClusterInfoWindowLongClick on a managed implementation.
            /// </summary>
            static void n_OnClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = global::Java.Lang.Object.GetObject<IOnClusterInfoWindowLongClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var p0 = global::Java.Lang.Object.GetObject<ICluster> (native_p0, JniHandleOwnership.DoNotTransfer);
                __this.OnClusterInfoWindowLongClick (p0);
            }

            IntPtr id_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_;
            /// <summary>
            /// The method ID is looked up lazily against class_ref, then a void JNI call is made
            /// with the borrowed cluster handle.
            /// </summary>
            public unsafe void OnClusterInfoWindowLongClick (ICluster p0)
            {
                if (id_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_ == IntPtr.Zero)
                    id_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_ = JNIEnv.GetMethodID (class_ref, "onClusterInfoWindowLongClick", "(Lcom/google/maps/android/clustering/Cluster;)V");
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                JNIEnv.CallVoidMethod (Handle, id_onClusterInfoWindowLongClick_Lcom_google_maps_android_clustering_Cluster_, __args);
            }
        }

        // Carries the cluster whose info window received a long click.
        public class ClusterInfoWindowLongClickEventArgs : EventArgs
        {
            ICluster p0;

            public ClusterInfoWindowLongClickEventArgs (ICluster p0)
            {
                this.p0 = p0;
            }

            public ICluster P0 {
                get { return p0; }
            }
        }

        // A Java object that raises a managed event for each cluster info-window long click.
        [Register ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterInfoWindowLongClickListenerImplementor")]
        internal sealed class IOnClusterInfoWindowLongClickListenerImplementor : global::Java.Lang.Object, IOnClusterInfoWindowLongClickListener
        {
            object sender;

            public IOnClusterInfoWindowLongClickListenerImplementor (object sender)
                : base (JNIEnv.StartCreateInstance ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterInfoWindowLongClickListenerImplementor", "()V", Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef)
            {
                JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
                this.sender = sender;
            }

            public EventHandler<ClusterInfoWindowLongClickEventArgs> Handler;

            /// <summary>
            /// Invokes a snapshot of Handler, so removing a handler at the same moment cannot cause
            /// a null call.
            /// </summary>
            public void OnClusterInfoWindowLongClick (ICluster p0)
            {
                var __h = Handler;
                if (__h != null)
                    __h (sender, new ClusterInfoWindowLongClickEventArgs (p0));
            }

            /// <summary>
            /// True when no handler is attached to the given implementor.
            /// </summary>
            internal static bool __IsEmpty (IOnClusterInfoWindowLongClickListenerImplementor value)
            {
                return value.Handler == null;
            }
        }

        // Managed view of the Java single-item click interface. Items arrive as untyped
        // Java.Lang.Object values, because Java's T is not carried over.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener", "", "Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterItemClickListenerInvoker")]
        [JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem" })]
        public interface IOnClusterItemClickListener : IJavaObject, IJavaPeerable
        {
            // Returns a boolean to Java, which is the implementation's answer for the item click.
            [Register ("onClusterItemClick", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetOnClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterItemClickListenerInvoker, GoogleMapsUtility.Droid")]
            bool OnClusterItemClick (global::Java.Lang.Object p0);
        }

        // Wraps a Java implementation of the item-click interface so managed code can call it.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener", DoNotGenerateAcw = true)]
        internal class IOnClusterItemClickListenerInvoker : global::Java.Lang.Object, IOnClusterItemClickListener
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener", typeof (IOnClusterItemClickListenerInvoker));

            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global reference to the wrapped object's class, used to resolve onClusterItemClick.
            /// </summary>
            IntPtr class_ref;

            public static IOnClusterItemClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnClusterItemClickListener> (handle, transfer);
            }

            /// <summary>
            /// Checks that the handle implements the item-click interface before the base
            /// constructor stores it.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.google.maps.android.clustering.ClusterManager.OnClusterItemClickListener'.");
                return handle;
            }

            protected override void Dispose (bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validates the handle, then replaces the local class reference with a global one.
            /// </summary>
            public IOnClusterItemClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            static Delegate cb_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_;
            static Delegate GetOnClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
            {
                if (cb_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                    cb_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_Z (n_OnClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_));
                return cb_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_;
            }

            /// <summary>
            /// Java entry point for a managed item-click implementation. The item handle is
            /// borrowed and wrapped without a type check.
            /// </summary>
            static bool n_OnClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = global::Java.Lang.Object.GetObject<IOnClusterItemClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
                return __this.OnClusterItemClick (p0);
            }

            IntPtr id_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_;
            /// <summary>
            /// Unlike the cluster Invokers, this passes the item through a new local reference and
            /// deletes it after the call.
            /// </summary>
            public unsafe bool OnClusterItemClick (global::Java.Lang.Object p0)
            {
                if (id_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
                    id_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "onClusterItemClick", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
                // A new local reference, because the item is a general Java.Lang.Object. It is
                // released after CallBooleanMethod returns.
                IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                // The result is stored before the reference is deleted, so it can be returned
                // afterwards.
                var __ret = JNIEnv.CallBooleanMethod (Handle, id_onClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_, __args);
                JNIEnv.DeleteLocalRef (native_p0);
                return __ret;
            }
        }

        // Event data for a single-item click. Handled is what goes back to Java.
        public class ClusterItemClickEventArgs : EventArgs
        {
            bool handled;
            global::Java.Lang.Object p0;

            public bool Handled {
                get { return handled; }
                set { handled = value; }
            }

            public ClusterItemClickEventArgs (bool handled, global::Java.Lang.Object p0)
            {
                this.handled = handled;
                this.p0 = p0;
            }

            public global::Java.Lang.Object P0 {
                get { return p0; }
            }
        }

        // A Java object whose onClusterItemClick raises a managed event and returns the Handled
        // flag.
        [Register ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterItemClickListenerImplementor")]
        internal sealed class IOnClusterItemClickListenerImplementor : global::Java.Lang.Object, IOnClusterItemClickListener
        {
            object sender;

            public IOnClusterItemClickListenerImplementor (object sender)
                : base (JNIEnv.StartCreateInstance ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterItemClickListenerImplementor", "()V", Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef)
            {
                JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
                this.sender = sender;
            }

            public EventHandler<ClusterItemClickEventArgs> Handler;

            /// <summary>
            /// Returns false with no handlers. Otherwise it returns Handled, which starts as true,
            /// so a handler that ignores the flag leaves the click reported as handled.
            /// </summary>
            public bool OnClusterItemClick (global::Java.Lang.Object p0)
            {
                var __h = Handler;
                if (__h == null)
                    return false;
                var __e = new ClusterItemClickEventArgs (true, p0);
                __h (sender, __e);
                return __e.Handled;
            }

            internal static bool __IsEmpty (IOnClusterItemClickListenerImplementor value)
            {
                return value.Handler == null;
            }
        }

        // Managed view of the Java item info-window-click interface. Its callback is void.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener", "", "Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterItemInfoWindowClickListenerInvoker")]
        [JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem" })]
        public interface IOnClusterItemInfoWindowClickListener : IJavaObject, IJavaPeerable
        {
            [Register ("onClusterItemInfoWindowClick", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetOnClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterItemInfoWindowClickListenerInvoker, GoogleMapsUtility.Droid")]
            void OnClusterItemInfoWindowClick (global::Java.Lang.Object p0);
        }

        // Wraps a Java implementation of the item info-window-click interface.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener", DoNotGenerateAcw = true)]
        internal class IOnClusterItemInfoWindowClickListenerInvoker : global::Java.Lang.Object, IOnClusterItemInfoWindowClickListener
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener", typeof (IOnClusterItemInfoWindowClickListenerInvoker));

            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global reference to the wrapped object's class, released in Dispose.
            /// </summary>
            IntPtr class_ref;

            public static IOnClusterItemInfoWindowClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnClusterItemInfoWindowClickListener> (handle, transfer);
            }

            /// <summary>
            /// Rejects handles that do not implement the interface, naming their actual Java class.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.google.maps.android.clustering.ClusterManager.OnClusterItemInfoWindowClickListener'.");
                return handle;
            }

            protected override void Dispose (bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validates the handle, then caches its class globally and deletes the local
            /// reference.
            /// </summary>
            public IOnClusterItemInfoWindowClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            static Delegate cb_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_;
            static Delegate GetOnClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
            {
                if (cb_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                    cb_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_OnClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_));
                return cb_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_;
            }

            /// <summary>
            /// Java entry point for a managed item info-window-click implementation.
            /// </summary>
            static void n_OnClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = global::Java.Lang.Object.GetObject<IOnClusterItemInfoWindowClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
                __this.OnClusterItemInfoWindowClick (p0);
            }

            IntPtr id_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_;
            /// <summary>
            /// Resolves the method ID lazily, then calls the Java method with a temporary local
            /// reference to the item.
            /// </summary>
            public unsafe void OnClusterItemInfoWindowClick (global::Java.Lang.Object p0)
            {
                if (id_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
                    id_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "onClusterItemInfoWindowClick", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
                IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                JNIEnv.CallVoidMethod (Handle, id_onClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_, __args);
                // Deletes the temporary item reference once the void call returns.
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        // Carries the item whose info window was clicked.
        public class ClusterItemInfoWindowClickEventArgs : EventArgs
        {
            global::Java.Lang.Object p0;

            public ClusterItemInfoWindowClickEventArgs (global::Java.Lang.Object p0)
            {
                this.p0 = p0;
            }

            public global::Java.Lang.Object P0 {
                get { return p0; }
            }
        }

        // A Java object that raises a managed event for each item info-window click.
        [Register ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterItemInfoWindowClickListenerImplementor")]
        internal sealed class IOnClusterItemInfoWindowClickListenerImplementor : global::Java.Lang.Object, IOnClusterItemInfoWindowClickListener
        {
            object sender;

            public IOnClusterItemInfoWindowClickListenerImplementor (object sender)
                : base (JNIEnv.StartCreateInstance ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterItemInfoWindowClickListenerImplementor", "()V", Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef)
            {
                JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
                this.sender = sender;
            }

            public EventHandler<ClusterItemInfoWindowClickEventArgs> Handler;

            /// <summary>
            /// Invokes the handler snapshot if one is present; there is no return value to collect.
            /// </summary>
            public void OnClusterItemInfoWindowClick (global::Java.Lang.Object p0)
            {
                var __h = Handler;
                if (__h != null)
                    __h (sender, new ClusterItemInfoWindowClickEventArgs (p0));
            }

            /// <summary>
            /// Reports whether any handler is attached.
            /// </summary>
            internal static bool __IsEmpty (IOnClusterItemInfoWindowClickListenerImplementor value)
            {
                return value.Handler == null;
            }
        }

        // Managed view of the Java item info-window long-click interface.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener", "", "Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterItemInfoWindowLongClickListenerInvoker")]
        [JavaTypeParameters (new string [] { "T extends com.google.maps.android.clustering.ClusterItem" })]
        public interface IOnClusterItemInfoWindowLongClickListener : IJavaObject, IJavaPeerable
        {
            [Register ("onClusterItemInfoWindowLongClick", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetOnClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.ClusterManager/IOnClusterItemInfoWindowLongClickListenerInvoker, GoogleMapsUtility.Droid")]
            void OnClusterItemInfoWindowLongClick (global::Java.Lang.Object p0);
        }

        // Wraps a Java implementation of the item info-window long-click interface.
        [Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener", DoNotGenerateAcw = true)]
        internal class IOnClusterItemInfoWindowLongClickListenerInvoker : global::Java.Lang.Object, IOnClusterItemInfoWindowLongClickListener
        {
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener", typeof (IOnClusterItemInfoWindowLongClickListenerInvoker));

            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global class reference used for the onClusterItemInfoWindowLongClick method lookup.
            /// </summary>
            IntPtr class_ref;

            public static IOnClusterItemInfoWindowLongClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnClusterItemInfoWindowLongClickListener> (handle, transfer);
            }

            /// <summary>
            /// Type check made before the base constructor accepts the handle.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.google.maps.android.clustering.ClusterManager.OnClusterItemInfoWindowLongClickListener'.");
                return handle;
            }

            protected override void Dispose (bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validates the handle, then keeps a global reference to its class.
            /// </summary>
            public IOnClusterItemInfoWindowLongClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            static Delegate cb_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_;
            static Delegate GetOnClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
            {
                if (cb_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                    cb_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_OnClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_));
                return cb_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_;
            }

            /// <summary>
            /// Java entry point for a managed item info-window long-click implementation.
            /// </summary>
            static void n_OnClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = global::Java.Lang.Object.GetObject<IOnClusterItemInfoWindowLongClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
                __this.OnClusterItemInfoWindowLongClick (p0);
            }

            IntPtr id_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_;
            /// <summary>
            /// Calls the Java method by its cached ID, passing a temporary local reference to the
            /// item.
            /// </summary>
            public unsafe void OnClusterItemInfoWindowLongClick (global::Java.Lang.Object p0)
            {
                if (id_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
                    id_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "onClusterItemInfoWindowLongClick", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
                IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                JNIEnv.CallVoidMethod (Handle, id_onClusterItemInfoWindowLongClick_Lcom_google_maps_android_clustering_ClusterItem_, __args);
                // Releases the temporary reference after the call.
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        // Carries the item whose info window received a long click.
        public class ClusterItemInfoWindowLongClickEventArgs : EventArgs
        {
            global::Java.Lang.Object p0;

            public ClusterItemInfoWindowLongClickEventArgs (global::Java.Lang.Object p0)
            {
                this.p0 = p0;
            }

            public global::Java.Lang.Object P0 {
                get { return p0; }
            }
        }

        // A Java object that raises a managed event for each item info-window long click.
        [Register ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterItemInfoWindowLongClickListenerImplementor")]
        internal sealed class IOnClusterItemInfoWindowLongClickListenerImplementor : global::Java.Lang.Object, IOnClusterItemInfoWindowLongClickListener
        {
            object sender;

            public IOnClusterItemInfoWindowLongClickListenerImplementor (object sender)
                : base (JNIEnv.StartCreateInstance ("mono/com/google/maps/android/clustering/ClusterManager_OnClusterItemInfoWindowLongClickListenerImplementor", "()V", Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef)
            {
                JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
                this.sender = sender;
            }

            public EventHandler<ClusterItemInfoWindowLongClickEventArgs> Handler;

            /// <summary>
            /// Invokes the handler snapshot with new event data; nothing happens when no handler is
            /// attached.
            /// </summary>
            public void OnClusterItemInfoWindowLongClick (global::Java.Lang.Object p0)
            {
                var __h = Handler;
                if (__h != null)
                    __h (sender, new ClusterItemInfoWindowLongClickEventArgs (p0));
            }

            /// <summary>
            /// True when the implementor has no handler left.
            /// </summary>
            internal static bool __IsEmpty (IOnClusterItemInfoWindowLongClickListenerImplementor value)
            {
                return value.Handler == null;
            }
        }
    }
}
