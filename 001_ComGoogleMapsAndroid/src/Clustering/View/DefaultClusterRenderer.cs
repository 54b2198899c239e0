/*
 * Exposes a Java map-clustering renderer to C# by forwarding each property and method across JNI
 * to a Java peer object, and by routing Java's calls to overridable methods back into C#
 * overrides. Outbound, a member packs its arguments into a stack-allocated JniArgumentValue array
 * of raw Java handles or primitives, invokes the Java method through the shared _members table
 * using a "name.signature" key, and wraps any returned reference as a managed object. Inbound,
 * each virtual member has a static n_ method plus a lazily cached delegate, which the runtime
 * reaches through the handler name in that member's Register attribute; the n_ method finds the
 * managed instance from the Java this pointer, converts the arguments and calls the C# virtual
 * member. A Java object must be bound before any member runs: the public constructor creates one,
 * and the protected constructor adopts an existing one.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Java.Interop;
using Com.Google.Maps.Android.Clustering.View;
using System;
using System.Collections;
using Com.Google.Maps.Android.Clustering;
using Context = Android.Content.Context;

namespace Com.Google.Maps.Android.Clustering.View {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']"

    [Register ("com/google/maps/android/clustering/view/DefaultClusterRenderer", DoNotGenerateAcw=true)]
    [global::Java.Interop.JavaTypeParameters (new string[] {"T extends com.google.maps.android.clustering.ClusterItem"})]
    public class DefaultClusterRenderer : global::Java.Lang.Object, global::Com.Google.Maps.Android.Clustering.View.IClusterRenderer {
        // One table shared by every instance. It ties the JNI class name to this managed type and
        // holds the JNI class and method IDs that each call below looks up by its "name.signature"
        // string, so lookups are kept per type rather than per object.
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer", typeof (DefaultClusterRenderer));

        // Raw JNI class handle of the bound Java class, for other code in this assembly. The new
        // modifier hides the inherited member of the same name, so code reading it through this
        // type gets this class rather than the base class.
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        // Gives the base Java.Lang.Object this class's member table, so base-class operations
        // resolve against the renderer's Java class rather than java.lang.Object. The two
        // attributes keep it out of debugger views and editor completion.
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        // Together with ThresholdType, reports the Java class and the managed type this wrapper
        // binds. The runtime compares these with an instance's actual type to tell a plain wrapper
        // apart from a managed subclass.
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

        // Used by the runtime to wrap a Java object that already exists, for example when a
        // callback below calls GetObject on a Java this pointer. The transfer value says whether
        // the wrapper takes over the passed reference or leaves it with the caller.
        protected DefaultClusterRenderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // The JNI signature takes a Context, a GoogleMap and a ClusterManager and ends in V
        // (void), the form every Java constructor has; the empty third argument means no handler
        // is bound for it.
        [Register (".ctor", "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;Lcom/google/maps/android/clustering/ClusterManager;)V", "")]
        public unsafe DefaultClusterRenderer (global::Android.Content.Context context, global::Android.Gms.Maps.GoogleMap map, global::Com.Google.Maps.Android.Clustering.ClusterManager clusterManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The base call passes IntPtr.Zero, so Handle is non-zero here only when the runtime
            // has already attached a Java object, as when Java itself constructs a managed
            // subclass. Returning early keeps this wrapper bound to that object instead of
            // creating a second one.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Three slots, one per Java constructor parameter in signature order. Stack memory
                // is released when the constructor returns, so the array never outlives the call.
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                // A null argument is sent as IntPtr.Zero, which Java receives as null; otherwise
                // the wrapper's existing handle is passed directly, without creating a new JNI
                // reference. Every object parameter below follows this rule.
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
                __args [2] = new JniArgumentValue ((clusterManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clusterManager).Handle);
                // StartCreateInstance allocates the Java object for GetType(), so a managed
                // subclass gets its own Java counterpart class rather than this base class. It
                // returns a local reference.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;Lcom/google/maps/android/clustering/ClusterManager;)V", GetType (), __args);
                // The handle is bound before FinishCreateInstance runs, so a Java callback fired
                // from inside the Java constructor already finds this managed instance.
                // TransferLocalRef lets the wrapper take over the local reference and manage its
                // release.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Runs the matching Java constructor on the object just allocated, reusing the
                // same argument array.
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;Lcom/google/maps/android/clustering/ClusterManager;)V", this, __args);
            } finally {
                // Only raw handles went into __args, so nothing else keeps the three wrappers
                // reachable. These calls hold them until the Java constructor has returned;
                // without them a wrapper could be collected and release its Java reference in the
                // middle of the call.
                global::System.GC.KeepAlive (context);
                global::System.GC.KeepAlive (map);
                global::System.GC.KeepAlive (clusterManager);
            }
        }

        // Cached delegate for the Java getter callback; stays null until the runtime first asks
        // for it.
        static Delegate cb_getMinClusterSize;
#pragma warning disable 0169
        // Named by the getter's Register attribute. The runtime calls it when it registers native
        // methods for a Java subclass that overrides getMinClusterSize; the null check builds the
        // delegate once and reuses it afterwards. CreateDelegate wraps n_GetMinClusterSize so that
        // a managed exception is handed back across JNI instead of passing into native code.
        static Delegate GetGetMinClusterSizeHandler ()
        {
            if (cb_getMinClusterSize == null)
                cb_getMinClusterSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMinClusterSize);
            return cb_getMinClusterSize;
        }

        // Entry point Java calls for the getter. Both pointers belong to the calling JNI frame, so
        // DoNotTransfer keeps the wrapper from releasing the this reference. Reading the virtual
        // property lets a C# override supply the value.
        static int n_GetMinClusterSize (IntPtr jnienv, IntPtr native__this)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.MinClusterSize;
        }
#pragma warning restore 0169

        // Cached delegate for the Java setter callback, built on first request.
        static Delegate cb_setMinClusterSize_I;
#pragma warning disable 0169
        // Named by the setter's Register attribute; builds the delegate once, exactly like the
        // getter's handler.
        static Delegate GetSetMinClusterSize_IHandler ()
        {
            if (cb_setMinClusterSize_I == null)
                cb_setMinClusterSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMinClusterSize_I);
            return cb_setMinClusterSize_I;
        }

        // Java-side setter entry point. The int arrives by value, so only the this pointer needs
        // converting before the virtual setter runs.
        static void n_SetMinClusterSize_I (IntPtr jnienv, IntPtr native__this, int minClusterSize)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.MinClusterSize = minClusterSize;
        }
#pragma warning restore 0169

        // Each accessor carries its own Register attribute, so Java's getter and setter are bound
        // and overridden separately. No value is stored on the managed side: every read and write
        // goes to the Java object.
        public virtual unsafe int MinClusterSize {
            // The third Register argument names the static handler above. The runtime finds the
            // handler by that string, which is why the handlers exist even though no C# code in
            // this class calls them.
            [Register ("getMinClusterSize", "()I", "GetGetMinClusterSizeHandler")]
            get {
                // Key format is the Java method name, a dot, then the JNI signature; "()I" means
                // no parameters and an int result.
                const string __id = "getMinClusterSize.()I";
                try {
                    // For a plain wrapper the Java call dispatches virtually; for an instance of a
                    // managed subclass it calls this class's Java implementation non-virtually, so
                    // an override that calls base reaches Java instead of looping back into
                    // itself. The null argument pointer matches the empty parameter list.
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [Register ("setMinClusterSize", "(I)V", "GetSetMinClusterSize_IHandler")]
            set {
                // "(I)V" takes one int and returns nothing.
                const string __id = "setMinClusterSize.(I)V";
                try {
                    // One slot holding value directly; a primitive needs no handle, no reference
                    // cleanup and no KeepAlive.
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        // Cached delegate for the getBucket callback, built on first request.
        static Delegate cb_getBucket_Lcom_google_maps_android_clustering_Cluster_;
#pragma warning disable 0169
        // Handler named in GetBucket's Register attribute; creates the wrapped delegate once.
        static Delegate GetGetBucket_Lcom_google_maps_android_clustering_Cluster_Handler ()
        {
            if (cb_getBucket_Lcom_google_maps_android_clustering_Cluster_ == null)
                cb_getBucket_Lcom_google_maps_android_clustering_Cluster_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_GetBucket_Lcom_google_maps_android_clustering_Cluster_);
            return cb_getBucket_Lcom_google_maps_android_clustering_Cluster_;
        }

        // Both the this pointer and native_cluster are references borrowed from the JNI frame,
        // hence DoNotTransfer for each. The result goes back to Java unchanged as an int.
        static int n_GetBucket_Lcom_google_maps_android_clustering_Cluster_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cluster)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The cluster is wrapped through the ICluster interface; a Java null arrives as
            // IntPtr.Zero and becomes a null wrapper.
            global::Com.Google.Maps.Android.Clustering.ICluster cluster = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.ICluster> (native_cluster, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.GetBucket (cluster);
            return __ret;
        }
#pragma warning restore 0169

        // Protected, so only subclasses call or override it. The Java signature takes a Cluster
        // and returns an int, passed back with no conversion.
        [Register ("getBucket", "(Lcom/google/maps/android/clustering/Cluster;)I", "GetGetBucket_Lcom_google_maps_android_clustering_Cluster_Handler")]
        protected virtual unsafe int GetBucket (global::Com.Google.Maps.Android.Clustering.ICluster cluster)
        {
            const string __id = "getBucket.(Lcom/google/maps/android/clustering/Cluster;)I";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((cluster == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cluster).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Keeps the cluster wrapper reachable until the Java call has finished, because
                // only its raw handle was placed in the argument array.
                global::System.GC.KeepAlive (cluster);
            }
        }

        // Cached delegate for the getCluster callback, built on first request.
        static Delegate cb_getCluster_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
        // Handler named in GetCluster's Register attribute; creates the wrapped delegate once.
        static Delegate GetGetCluster_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_getCluster_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_getCluster_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetCluster_Lcom_google_android_gms_maps_model_Marker_);
            return cb_getCluster_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Returns a fresh local reference from ToLocalJniHandle, which the JVM takes over when the
        // native method returns; a null result becomes IntPtr.Zero, which Java reads as null.
        static IntPtr n_GetCluster_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ICluster __ret = __this.GetCluster (marker);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        // Public and virtual: the marker-to-cluster mapping is done entirely by the Java renderer,
        // and this class keeps no managed lookup table of its own.
        [Register ("getCluster", "(Lcom/google/android/gms/maps/model/Marker;)Lcom/google/maps/android/clustering/Cluster;", "GetGetCluster_Lcom_google_android_gms_maps_model_Marker_Handler")]
        public virtual unsafe global::Com.Google.Maps.Android.Clustering.ICluster GetCluster (global::Android.Gms.Maps.Model.Marker marker)
        {
            const string __id = "getCluster.(Lcom/google/android/gms/maps/model/Marker;)Lcom/google/maps/android/clustering/Cluster;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                // InvokeVirtualObjectMethod returns a JNI local reference to the Java result,
                // which may be null.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // TransferLocalRef makes the new wrapper take over the returned local reference; a
                // null Java result gives a null ICluster.
                return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ICluster> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (marker);
            }
        }

        // Cached delegate for the getClusterItem callback, built on first request.
        static Delegate cb_getClusterItem_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
        // Handler named in GetClusterItem's Register attribute; creates the wrapped delegate once.
        static Delegate GetGetClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_getClusterItem_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_getClusterItem_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetClusterItem_Lcom_google_android_gms_maps_model_Marker_);
            return cb_getClusterItem_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Same conversion as the getCluster callback, except the result is a plain
        // Java.Lang.Object, turned into a new local reference for Java.
        static IntPtr n_GetClusterItem_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_marker)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object __ret = __this.GetClusterItem (marker);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        // The result type is Java.Lang.Object rather than an item interface because the Java type
        // parameter T, recorded in the JavaTypeParameters attribute, has no C# counterpart in this
        // non-generic class. Callers must convert it to their own item type themselves, for
        // example with JavaCast.
        [Register ("getClusterItem", "(Lcom/google/android/gms/maps/model/Marker;)Lcom/google/maps/android/clustering/ClusterItem;", "GetGetClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler")]
        public virtual unsafe global::Java.Lang.Object GetClusterItem (global::Android.Gms.Maps.Model.Marker marker)
        {
            const string __id = "getClusterItem.(Lcom/google/android/gms/maps/model/Marker;)Lcom/google/maps/android/clustering/ClusterItem;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // The wrapper takes over the returned local reference; no item for the marker
                // comes back as null.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (marker);
            }
        }

        // Cached delegate for the getClusterText callback, built on first request.
        static Delegate cb_getClusterText_I;
#pragma warning disable 0169
        // Handler named in GetClusterText's Register attribute; creates the wrapped delegate once.
        static Delegate GetGetClusterText_IHandler ()
        {
            if (cb_getClusterText_I == null)
                cb_getClusterText_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetClusterText_I);
            return cb_getClusterText_I;
        }

        // JNIEnv.NewString copies the managed result into a new Java string and returns its local
        // reference; a null string from an override goes back to Java as null.
        static IntPtr n_GetClusterText_I (IntPtr jnienv, IntPtr native__this, int bucket)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string __ret = __this.GetClusterText (bucket);
            return JNIEnv.NewString (__ret);
        }
#pragma warning restore 0169

        // "(I)Ljava/lang/String;" takes an int bucket and returns a Java string.
        [Register ("getClusterText", "(I)Ljava/lang/String;", "GetGetClusterText_IHandler")]
        protected virtual unsafe string GetClusterText (int bucket)
        {
            const string __id = "getClusterText.(I)Ljava/lang/String;";
            // No try/finally here: the only argument is an int, so there is no wrapper to keep
            // alive and no reference to release.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (bucket);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            // GetString with TransferLocalRef copies the Java string into a .NET string and
            // releases the local reference; a null Java string gives null.
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Cached delegate for the getColor callback, built on first request.
        static Delegate cb_getColor_I;
#pragma warning disable 0169
        // Handler named in GetColor's Register attribute; creates the wrapped delegate once.
        static Delegate GetGetColor_IHandler ()
        {
            if (cb_getColor_I == null)
                cb_getColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_GetColor_I);
            return cb_getColor_I;
        }

        // Only the this pointer needs converting; clusterSize and the int result pass by value.
        static int n_GetColor_I (IntPtr jnienv, IntPtr native__this, int clusterSize)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.GetColor (clusterSize);
            return __ret;
        }
#pragma warning restore 0169

        // Protected hook that takes a cluster size and returns an int; the value is computed by
        // the Java implementation unless a subclass overrides it.
        [Register ("getColor", "(I)I", "GetGetColor_IHandler")]
        protected virtual unsafe int GetColor (int clusterSize)
        {
            const string __id = "getColor.(I)I";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (clusterSize);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }

        // Cached delegate for the getDescriptorForCluster callback, built on first request.
        static Delegate cb_getDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_;
#pragma warning disable 0169
        // Handler named in GetDescriptorForCluster's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetGetDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_Handler ()
        {
            if (cb_getDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_ == null)
                cb_getDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_);
            return cb_getDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_;
        }

        // Wraps the borrowed cluster reference, calls the override, and hands Java a new local
        // reference to the returned BitmapDescriptor, or null.
        static IntPtr n_GetDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cluster)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ICluster cluster = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.ICluster> (native_cluster, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.BitmapDescriptor __ret = __this.GetDescriptorForCluster (cluster);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        // Protected hook mapping a cluster to a BitmapDescriptor; the base version asks the Java
        // renderer.
        [Register ("getDescriptorForCluster", "(Lcom/google/maps/android/clustering/Cluster;)Lcom/google/android/gms/maps/model/BitmapDescriptor;", "GetGetDescriptorForCluster_Lcom_google_maps_android_clustering_Cluster_Handler")]
        protected virtual unsafe global::Android.Gms.Maps.Model.BitmapDescriptor GetDescriptorForCluster (global::Com.Google.Maps.Android.Clustering.ICluster cluster)
        {
            const string __id = "getDescriptorForCluster.(Lcom/google/maps/android/clustering/Cluster;)Lcom/google/android/gms/maps/model/BitmapDescriptor;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((cluster == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cluster).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // The BitmapDescriptor wrapper takes over the returned local reference; a null
                // Java result yields null.
                return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.BitmapDescriptor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (cluster);
            }
        }

        // Cached delegate for the getMarker(Cluster) callback, built on first request.
        static Delegate cb_getMarker_Lcom_google_maps_android_clustering_Cluster_;
#pragma warning disable 0169
        // Handler named in the ICluster overload's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetGetMarker_Lcom_google_maps_android_clustering_Cluster_Handler ()
        {
            if (cb_getMarker_Lcom_google_maps_android_clustering_Cluster_ == null)
                cb_getMarker_Lcom_google_maps_android_clustering_Cluster_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetMarker_Lcom_google_maps_android_clustering_Cluster_);
            return cb_getMarker_Lcom_google_maps_android_clustering_Cluster_;
        }

        // Calls the ICluster overload of GetMarker, selected by the static type of the cluster
        // variable, and returns a new local reference to the marker.
        static IntPtr n_GetMarker_Lcom_google_maps_android_clustering_Cluster_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cluster)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ICluster cluster = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.ICluster> (native_cluster, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker __ret = __this.GetMarker (cluster);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        // Public lookup from a cluster to its Marker, answered by the Java renderer; no match
        // gives null.
        [Register ("getMarker", "(Lcom/google/maps/android/clustering/Cluster;)Lcom/google/android/gms/maps/model/Marker;", "GetGetMarker_Lcom_google_maps_android_clustering_Cluster_Handler")]
        public virtual unsafe global::Android.Gms.Maps.Model.Marker GetMarker (global::Com.Google.Maps.Android.Clustering.ICluster cluster)
        {
            const string __id = "getMarker.(Lcom/google/maps/android/clustering/Cluster;)Lcom/google/android/gms/maps/model/Marker;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((cluster == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cluster).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (cluster);
            }
        }

        // Cached delegate for the getMarker(ClusterItem) callback, kept apart from the Cluster
        // version because the two Java overloads have different signatures.
        static Delegate cb_getMarker_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
        // Handler named in the item overload's Register attribute; creates the wrapped delegate
        // once.
        static Delegate GetGetMarker_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
        {
            if (cb_getMarker_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_getMarker_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetMarker_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_getMarker_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // The item arrives as a plain Java.Lang.Object wrapper because T has no managed
        // counterpart here; that static type makes the call below bind to the item overload rather
        // than the ICluster one.
        static IntPtr n_GetMarker_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clusterItem)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object clusterItem = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_clusterItem, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker __ret = __this.GetMarker (clusterItem);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        // C# overload resolution picks this version for an argument whose static type is
        // Java.Lang.Object and the ICluster version for an ICluster, so which Java method runs
        // depends on how the caller's variable is typed, not on the object itself.
        [Register ("getMarker", "(Lcom/google/maps/android/clustering/ClusterItem;)Lcom/google/android/gms/maps/model/Marker;", "GetGetMarker_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public virtual unsafe global::Android.Gms.Maps.Model.Marker GetMarker (global::Java.Lang.Object clusterItem)
        {
            const string __id = "getMarker.(Lcom/google/maps/android/clustering/ClusterItem;)Lcom/google/android/gms/maps/model/Marker;";
            // Unlike the ICluster parameters, the item is turned into a new local reference here,
            // which the finally block must delete; otherwise each call would leave a reference in
            // the current JNI frame, whose local reference capacity is limited.
            IntPtr native_clusterItem = JNIEnv.ToLocalJniHandle (clusterItem);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_clusterItem);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Releases the local reference made above once Java has returned; the wrapper
                // itself is then held until the end of the call.
                JNIEnv.DeleteLocalRef (native_clusterItem);
                global::System.GC.KeepAlive (clusterItem);
            }
        }

        // Cached delegate for the onAdd callback, built on first request.
        static Delegate cb_onAdd;
#pragma warning disable 0169
        // Handler named in OnAdd's Register attribute; creates the wrapped delegate once.
        static Delegate GetOnAddHandler ()
        {
            if (cb_onAdd == null)
                cb_onAdd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdd);
            return cb_onAdd;
        }

        // Only the this pointer needs converting, since onAdd takes no arguments.
        static void n_OnAdd (IntPtr jnienv, IntPtr native__this)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnAdd ();
        }
#pragma warning restore 0169

        // "()V": no parameters and no result, so the Java call gets a null argument pointer.
        [Register ("onAdd", "()V", "GetOnAddHandler")]
        public virtual unsafe void OnAdd ()
        {
            const string __id = "onAdd.()V";
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

        // Cached delegate for the onBeforeClusterItemRendered callback, built on first request.
        static Delegate cb_onBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_;
#pragma warning disable 0169
        // Handler named in OnBeforeClusterItemRendered's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetOnBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_Handler ()
        {
            if (cb_onBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_ == null)
                cb_onBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_);
            return cb_onBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_;
        }

        // Three borrowed references are converted: this, the item as a plain Java.Lang.Object, and
        // the MarkerOptions. The MarkerOptions wrapper refers to the same Java object the caller
        // holds, so changes an override makes to it are seen by Java after the call returns.
        static void n_OnBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item, IntPtr native_markerOptions)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object item = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.MarkerOptions markerOptions = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.MarkerOptions> (native_markerOptions, JniHandleOwnership.DoNotTransfer);
            __this.OnBeforeClusterItemRendered (item, markerOptions);
        }
#pragma warning restore 0169

        // Protected hook receiving an item and a MarkerOptions; the base version forwards both to
        // the Java implementation.
        [Register ("onBeforeClusterItemRendered", "(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/MarkerOptions;)V", "GetOnBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_Handler")]
        protected virtual unsafe void OnBeforeClusterItemRendered (global::Java.Lang.Object item, global::Android.Gms.Maps.Model.MarkerOptions markerOptions)
        {
            const string __id = "onBeforeClusterItemRendered.(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/MarkerOptions;)V";
            // The item gets a new local reference, released in finally, while markerOptions reuses
            // its wrapper's handle; the two parameter kinds follow different cleanup rules.
            IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_item);
                __args [1] = new JniArgumentValue ((markerOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) markerOptions).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Deletes the item's local reference; markerOptions needs no deletion because its
                // handle belongs to its wrapper.
                JNIEnv.DeleteLocalRef (native_item);
                global::System.GC.KeepAlive (item);
                global::System.GC.KeepAlive (markerOptions);
            }
        }

        // Cached delegate for the onBeforeClusterRendered callback, built on first request.
        static Delegate cb_onBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_;
#pragma warning disable 0169
        // Handler named in OnBeforeClusterRendered's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetOnBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_Handler ()
        {
            if (cb_onBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_ == null)
                cb_onBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_);
            return cb_onBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_;
        }

        // Same conversion as the item version, but the cluster is wrapped through ICluster;
        // changes to the MarkerOptions wrapper reach the Java object the caller holds.
        static void n_OnBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cluster, IntPtr native_markerOptions)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ICluster cluster = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.ICluster> (native_cluster, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.MarkerOptions markerOptions = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.MarkerOptions> (native_markerOptions, JniHandleOwnership.DoNotTransfer);
            __this.OnBeforeClusterRendered (cluster, markerOptions);
        }
#pragma warning restore 0169

        // Protected hook receiving a cluster and a MarkerOptions; both are passed as existing
        // handles, so no local reference has to be deleted afterwards.
        [Register ("onBeforeClusterRendered", "(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/MarkerOptions;)V", "GetOnBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_Handler")]
        protected virtual unsafe void OnBeforeClusterRendered (global::Com.Google.Maps.Android.Clustering.ICluster cluster, global::Android.Gms.Maps.Model.MarkerOptions markerOptions)
        {
            const string __id = "onBeforeClusterRendered.(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/MarkerOptions;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((cluster == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cluster).Handle);
                __args [1] = new JniArgumentValue ((markerOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) markerOptions).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps both wrappers reachable until Java returns.
                global::System.GC.KeepAlive (cluster);
                global::System.GC.KeepAlive (markerOptions);
            }
        }

        // Cached delegate for the onClusterItemRendered callback, built on first request.
        static Delegate cb_onClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
        // Handler named in OnClusterItemRendered's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetOnClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_onClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_onClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_);
            return cb_onClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Converts this, the item as Java.Lang.Object, and the Marker from borrowed references
        // before calling the override.
        static void n_OnClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clusterItem, IntPtr native_marker)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object clusterItem = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_clusterItem, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            __this.OnClusterItemRendered (clusterItem, marker);
        }
#pragma warning restore 0169

        // Protected hook receiving an item and the Marker already on the map; the base version
        // forwards both to Java.
        [Register ("onClusterItemRendered", "(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler")]
        protected virtual unsafe void OnClusterItemRendered (global::Java.Lang.Object clusterItem, global::Android.Gms.Maps.Model.Marker marker)
        {
            const string __id = "onClusterItemRendered.(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/Marker;)V";
            // New local reference for the item; deleted in finally, as in the other item
            // overloads.
            IntPtr native_clusterItem = JNIEnv.ToLocalJniHandle (clusterItem);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_clusterItem);
                __args [1] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Releases the item's reference; the marker's handle stays owned by its wrapper.
                JNIEnv.DeleteLocalRef (native_clusterItem);
                global::System.GC.KeepAlive (clusterItem);
                global::System.GC.KeepAlive (marker);
            }
        }

        // Cached delegate for the onClusterItemUpdated callback, built on first request.
        static Delegate cb_onClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
        // Handler named in OnClusterItemUpdated's Register attribute; creates the wrapped delegate
        // once.
        static Delegate GetOnClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_onClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_onClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_);
            return cb_onClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Same argument conversion as the onClusterItemRendered callback, calling
        // OnClusterItemUpdated instead.
        static void n_OnClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item, IntPtr native_marker)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object item = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            __this.OnClusterItemUpdated (item, marker);
        }
#pragma warning restore 0169

        // Protected hook with the same parameters and reference handling as OnClusterItemRendered,
        // bound to the Java method onClusterItemUpdated.
        [Register ("onClusterItemUpdated", "(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler")]
        protected virtual unsafe void OnClusterItemUpdated (global::Java.Lang.Object item, global::Android.Gms.Maps.Model.Marker marker)
        {
            const string __id = "onClusterItemUpdated.(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/Marker;)V";
            // The item's local reference is created before the try block, so the finally block
            // always has a value to delete.
            IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_item);
                __args [1] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_item);
                global::System.GC.KeepAlive (item);
                global::System.GC.KeepAlive (marker);
            }
        }

        // Cached delegate for the onClusterRendered callback, built on first request.
        static Delegate cb_onClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
        // Handler named in OnClusterRendered's Register attribute; creates the wrapped delegate
        // once.
        static Delegate GetOnClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_onClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_onClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_);
            return cb_onClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Wraps the cluster through ICluster and the marker as Marker, both borrowed, then calls
        // the override.
        static void n_OnClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cluster, IntPtr native_marker)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ICluster cluster = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.ICluster> (native_cluster, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            __this.OnClusterRendered (cluster, marker);
        }
#pragma warning restore 0169

        // Protected hook receiving a cluster and its Marker; both arguments reuse existing wrapper
        // handles.
        [Register ("onClusterRendered", "(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_Handler")]
        protected virtual unsafe void OnClusterRendered (global::Com.Google.Maps.Android.Clustering.ICluster cluster, global::Android.Gms.Maps.Model.Marker marker)
        {
            const string __id = "onClusterRendered.(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/Marker;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((cluster == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cluster).Handle);
                __args [1] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps both wrappers reachable for the duration of the Java call.
                global::System.GC.KeepAlive (cluster);
                global::System.GC.KeepAlive (marker);
            }
        }

        // Cached delegate for the onClusterUpdated callback, built on first request.
        static Delegate cb_onClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
        // Handler named in OnClusterUpdated's Register attribute; creates the wrapped delegate
        // once.
        static Delegate GetOnClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_Handler ()
        {
            if (cb_onClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_ == null)
                cb_onClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_);
            return cb_onClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_;
        }

        // Same conversion as the onClusterRendered callback, calling OnClusterUpdated instead.
        static void n_OnClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cluster, IntPtr native_marker)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ICluster cluster = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.ICluster> (native_cluster, JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Model.Marker marker = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_marker, JniHandleOwnership.DoNotTransfer);
            __this.OnClusterUpdated (cluster, marker);
        }
#pragma warning restore 0169

        // Protected hook with the same parameters and reference handling as OnClusterRendered,
        // bound to the Java method onClusterUpdated.
        [Register ("onClusterUpdated", "(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_Handler")]
        protected virtual unsafe void OnClusterUpdated (global::Com.Google.Maps.Android.Clustering.ICluster cluster, global::Android.Gms.Maps.Model.Marker marker)
        {
            const string __id = "onClusterUpdated.(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/Marker;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((cluster == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cluster).Handle);
                __args [1] = new JniArgumentValue ((marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) marker).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                global::System.GC.KeepAlive (cluster);
                global::System.GC.KeepAlive (marker);
            }
        }

        // Cached delegate for the onClustersChanged callback, built on first request.
        static Delegate cb_onClustersChanged_Ljava_util_Set_;
#pragma warning disable 0169
        // Handler named in OnClustersChanged's Register attribute; creates the wrapped delegate
        // once.
        static Delegate GetOnClustersChanged_Ljava_util_Set_Handler ()
        {
            if (cb_onClustersChanged_Ljava_util_Set_ == null)
                cb_onClustersChanged_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnClustersChanged_Ljava_util_Set_);
            return cb_onClustersChanged_Ljava_util_Set_;
        }

        // The Java signature uses a raw java.util.Set, so the managed side receives only a
        // non-generic ICollection.
        static void n_OnClustersChanged_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clusters)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // JavaSet.FromJniHandle wraps the borrowed Set reference as an ICollection;
            // DoNotTransfer leaves the reference owned by the JNI frame.
            global::System.Collections.ICollection clusters = global::Android.Runtime.JavaSet.FromJniHandle (native_clusters, JniHandleOwnership.DoNotTransfer);
            __this.OnClustersChanged (clusters);
        }
#pragma warning restore 0169

        // Public, and takes any ICollection rather than a typed set, matching the raw Set in the
        // Java signature.
        [Register ("onClustersChanged", "(Ljava/util/Set;)V", "GetOnClustersChanged_Ljava_util_Set_Handler")]
        public virtual unsafe void OnClustersChanged (global::System.Collections.ICollection clusters)
        {
            const string __id = "onClustersChanged.(Ljava/util/Set;)V";
            // Produces a local reference to a java.util.Set for the collection, or IntPtr.Zero for
            // null; like the item references it must be deleted once Java returns.
            IntPtr native_clusters = global::Android.Runtime.JavaSet.ToLocalJniHandle (clusters);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_clusters);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Releases the set reference made above before the collection's wrapper is
                // released.
                JNIEnv.DeleteLocalRef (native_clusters);
                global::System.GC.KeepAlive (clusters);
            }
        }

        // Cached delegate for the onRemove callback, built on first request.
        static Delegate cb_onRemove;
#pragma warning disable 0169
        // Handler named in OnRemove's Register attribute; creates the wrapped delegate once.
        static Delegate GetOnRemoveHandler ()
        {
            if (cb_onRemove == null)
                cb_onRemove = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRemove);
            return cb_onRemove;
        }

        // Only the this pointer needs converting, since onRemove takes no arguments.
        static void n_OnRemove (IntPtr jnienv, IntPtr native__this)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnRemove ();
        }
#pragma warning restore 0169

        // "()V" like OnAdd: no arguments, so the Java call gets a null argument pointer.
        [Register ("onRemove", "()V", "GetOnRemoveHandler")]
        public virtual unsafe void OnRemove ()
        {
            const string __id = "onRemove.()V";
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

        // Cached delegate for the setAnimation callback, built on first request.
        static Delegate cb_setAnimation_Z;
#pragma warning disable 0169
        // Handler named in SetAnimation's Register attribute; creates the wrapped delegate once.
        static Delegate GetSetAnimation_ZHandler ()
        {
            if (cb_setAnimation_Z == null)
                cb_setAnimation_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetAnimation_Z);
            return cb_setAnimation_Z;
        }

        // The flag arrives as a bool by value; only the this pointer needs converting.
        static void n_SetAnimation_Z (IntPtr jnienv, IntPtr native__this, bool animate)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetAnimation (animate);
        }
#pragma warning restore 0169

        // No getter is bound in this class, so the managed side cannot read the current setting
        // back.
        [Register ("setAnimation", "(Z)V", "GetSetAnimation_ZHandler")]
        public virtual unsafe void SetAnimation (bool animate)
        {
            const string __id = "setAnimation.(Z)V";
            // No try/finally: a single bool carries no reference to release or wrapper to keep
            // alive.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (animate);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        // Cached delegate for the setOnClusterClickListener callback, built on first request.
        static Delegate cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
#pragma warning disable 0169
        // Handler named in SetOnClusterClickListener's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler ()
        {
            if (cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == null)
                cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_);
            return cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
        }

        // The listener is wrapped through its nested ClusterManager interface; if it was
        // implemented in C#, GetObject returns that existing managed instance rather than a new
        // wrapper.
        static void n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterClickListener listener = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterClickListener (listener);
        }
#pragma warning restore 0169

        // Hands the listener's Java handle to the Java renderer, which keeps the listener; passing
        // null sends Java null.
        [Register ("setOnClusterClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V", "GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler")]
        public virtual unsafe void SetOnClusterClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterClickListener listener)
        {
            const string __id = "setOnClusterClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The cast requires the listener to derive from Java.Lang.Object, since Handle is
                // read through that type; an implementation that does not derive from it throws
                // InvalidCastException here.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                global::System.GC.KeepAlive (listener);
            }
        }

        // Cached delegate for the setOnClusterInfoWindowClickListener callback, built on first
        // request.
        static Delegate cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
#pragma warning disable 0169
        // Handler named in SetOnClusterInfoWindowClickListener's Register attribute; creates the
        // wrapped delegate once.
        static Delegate GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler ()
        {
            if (cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == null)
                cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_);
            return cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
        }

        // Wraps the borrowed listener reference through its ClusterManager interface, then calls
        // the virtual setter.
        static void n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowClickListener listener = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterInfoWindowClickListener (listener);
        }
#pragma warning restore 0169

        // Same shape as SetOnClusterClickListener, bound to the info-window click listener type.
        [Register ("setOnClusterInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V", "GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler")]
        public virtual unsafe void SetOnClusterInfoWindowClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowClickListener listener)
        {
            const string __id = "setOnClusterInfoWindowClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Needs a Java.Lang.Object-derived listener for the cast, or null.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                global::System.GC.KeepAlive (listener);
            }
        }

        // Cached delegate for the setOnClusterInfoWindowLongClickListener callback, built on first
        // request.
        static Delegate cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
#pragma warning disable 0169
        // Handler named in SetOnClusterInfoWindowLongClickListener's Register attribute; creates
        // the wrapped delegate once.
        static Delegate GetSetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_Handler ()
        {
            if (cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ == null)
                cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_);
            return cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
        }

        // Wraps the borrowed listener reference and calls the virtual setter.
        static void n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener listener = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterInfoWindowLongClickListener (listener);
        }
#pragma warning restore 0169

        // Same shape as the other listener setters, for the long-click info-window listener type.
        [Register ("setOnClusterInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener;)V", "GetSetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_Handler")]
        public virtual unsafe void SetOnClusterInfoWindowLongClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener listener)
        {
            const string __id = "setOnClusterInfoWindowLongClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // As in the other setters, a non-null listener must derive from Java.Lang.Object
                // for this cast.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                global::System.GC.KeepAlive (listener);
            }
        }

        // Cached delegate for the setOnClusterItemClickListener callback, built on first request.
        static Delegate cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
#pragma warning disable 0169
        // Handler named in SetOnClusterItemClickListener's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler ()
        {
            if (cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == null)
                cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_);
            return cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
        }

        // Wraps the borrowed listener reference and calls the virtual setter.
        static void n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemClickListener listener = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterItemClickListener (listener);
        }
#pragma warning restore 0169

        // Item-level counterpart of SetOnClusterClickListener; the Java renderer keeps the
        // listener passed here.
        [Register ("setOnClusterItemClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V", "GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler")]
        public virtual unsafe void SetOnClusterItemClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemClickListener listener)
        {
            const string __id = "setOnClusterItemClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Null sends Java null; any other listener must derive from Java.Lang.Object for
                // this cast.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                global::System.GC.KeepAlive (listener);
            }
        }


        // Cached delegate for the setOnClusterItemInfoWindowClickListener callback, built on first
        // request.
        static Delegate cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
#pragma warning disable 0169
        // Handler named in SetOnClusterItemInfoWindowClickListener's Register attribute; creates
        // the wrapped delegate once.
        static Delegate GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler ()
        {
            if (cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == null)
                cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_);
            return cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
        }

        // Wraps the borrowed listener reference and calls the virtual setter.
        static void n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener listener = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterItemInfoWindowClickListener (listener);
        }
#pragma warning restore 0169

        // Same shape as the other listener setters, for the item info-window click listener type.
        [Register ("setOnClusterItemInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V", "GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler")]
        public virtual unsafe void SetOnClusterItemInfoWindowClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener listener)
        {
            const string __id = "setOnClusterItemInfoWindowClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the listener wrapper reachable until Java has taken its own reference
                // during the call.
                global::System.GC.KeepAlive (listener);
            }
        }

        // Cached delegate for the setOnClusterItemInfoWindowLongClickListener callback, built on
        // first request.
        static Delegate cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
#pragma warning disable 0169
        // Handler named in SetOnClusterItemInfoWindowLongClickListener's Register attribute;
        // creates the wrapped delegate once.
        static Delegate GetSetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_Handler ()
        {
            if (cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ == null)
                cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_);
            return cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
        }

        // Wraps the borrowed listener reference and calls the virtual setter.
        static void n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener listener = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            __this.SetOnClusterItemInfoWindowLongClickListener (listener);
        }
#pragma warning restore 0169

        // Same shape as the other listener setters, for the item info-window long-click listener
        // type.
        [Register ("setOnClusterItemInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener;)V", "GetSetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_Handler")]
        public virtual unsafe void SetOnClusterItemInfoWindowLongClickListener (global::Com.Google.Maps.Android.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener listener)
        {
            const string __id = "setOnClusterItemInfoWindowLongClickListener.(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the listener wrapper reachable while Java runs the setter.
                global::System.GC.KeepAlive (listener);
            }
        }

        // Cached delegate for the shouldRenderAsCluster callback, built on first request.
        static Delegate cb_shouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_;
#pragma warning disable 0169
        // Handler named in ShouldRenderAsCluster's Register attribute; creates the wrapped
        // delegate once.
        static Delegate GetShouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_Handler ()
        {
            if (cb_shouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_ == null)
                cb_shouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_ShouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_);
            return cb_shouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_;
        }

        // Wraps the borrowed cluster reference, asks the override, and returns its bool straight
        // to Java.
        static bool n_ShouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cluster)
        {
            Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Google.Maps.Android.Clustering.ICluster cluster = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.ICluster> (native_cluster, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.ShouldRenderAsCluster (cluster);
            return __ret;
        }
#pragma warning restore 0169

        // Protected hook deciding per cluster with a bool result; a C# override is reached from
        // Java through the callback above, while the base version defers to the Java
        // implementation.
        [Register ("shouldRenderAsCluster", "(Lcom/google/maps/android/clustering/Cluster;)Z", "GetShouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_Handler")]
        protected virtual unsafe bool ShouldRenderAsCluster (global::Com.Google.Maps.Android.Clustering.ICluster cluster)
        {
            const string __id = "shouldRenderAsCluster.(Lcom/google/maps/android/clustering/Cluster;)Z";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((cluster == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cluster).Handle);
                // InvokeVirtualBooleanMethod returns the JNI boolean result as a C# bool, with the
                // same virtual or non-virtual dispatch choice as the other calls.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
                return __rm;
            } finally {
                global::System.GC.KeepAlive (cluster);
            }
        }

    }
}
