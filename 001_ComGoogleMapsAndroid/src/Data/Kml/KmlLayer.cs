/*
 * Wraps a Java KML layer object so .NET code can build it from a raw resource id or a Stream, then
 * read back its placemarks, containers and ground overlays and put it on the map. Each constructor
 * packs its arguments into a JNI argument block, creates the Java object, binds the new handle to
 * this instance and then releases its temporary references. Properties and AddLayerToMap call into
 * Java through the shared _members table. The static n_ methods and their cached delegates carry
 * calls the other way, when Java invokes one of these methods on an object whose managed type
 * overrides it.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;
using Com.Google.Maps.Android.Collections;
using System.IO;

namespace Com.Google.Maps.Android.Data.Kml {
	/// <summary>
	/// The Register attribute ties this managed type to the named Java class; DoNotGenerateAcw
	/// means no Java wrapper class is emitted for this type itself.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("com/google/maps/android/data/kml/KmlLayer", DoNotGenerateAcw=true)]
	public class KmlLayer : Layer {
		#region Generated code
		/// <summary>
		/// Cached marshaling delegates, one per Java method a managed subclass may override; each
		/// stays null until its Get…Handler first runs and is reused afterwards.
		/// </summary>
		static Delegate cb_getContainers;
		static Delegate cb_getGroundOverlays;
		static Delegate cb_hasContainers;
		static Delegate cb_hasPlacemarks;
		static Delegate cb_getPlacemarks;
		static Delegate cb_addLayerToMap;

		/// <summary>
		/// Per-class JNI lookup table: it resolves the KmlLayer Java class and caches the method
		/// and constructor IDs found by the name-and-signature strings below, so every call site in
		/// this type shares it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlLayer", typeof (KmlLayer));

		/// <summary>
		/// Raw JNI handle of the Java class, for code in this assembly that needs the class
		/// reference directly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime this class's table rather than the base type's, so members called
		/// through this type resolve against the KmlLayer Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark this binding's level in the type hierarchy; the
		/// runtime compares an instance's actual type with them to decide whether a call may
		/// dispatch virtually or must target this class's Java implementation, so a managed
		/// override that calls base does not loop back into itself.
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
		/// Used when Java hands back an existing object: wraps the given reference instead of
		/// creating a new Java instance, and transfer says whether this wrapper takes over that
		/// reference.
		/// </summary>
		protected KmlLayer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLayer']/constructor[@name='KmlLayer' and count(parameter)=3]"
		[Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;ILandroid/content/Context;)V", "")]
		public unsafe KmlLayer (global::Android.Gms.Maps.GoogleMap map, int resourceId, global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI constructor signature (GoogleMap, int, Context, returning void); it must match
			// the Java constructor exactly or the constructor lookup fails at run time.
			const string __id = "(Lcom/google/android/gms/maps/GoogleMap;ILandroid/content/Context;)V";

			// The base call passes a zero handle, so a nonzero Handle here means a Java peer is
			// already bound to this object, and creating a second Java instance is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Arguments live on the stack only for the duration of the JNI call, one slot per
				// Java parameter in signature order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null map or context reaches Java as a null reference rather than failing here.
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				__args [1] = new JniArgumentValue (resourceId);
				__args [2] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Creation runs in three steps. StartCreateInstance makes or allocates the Java
				// object, using GetType() so that a managed subclass gets its own Java class.
				// SetHandle binds that object to this wrapper and makes the wrapper the owner of
				// the local reference. FinishCreateInstance then runs the Java constructor if it
				// has not already run.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the managed wrappers reachable until the JNI calls return, so a collection
				// cannot release their Java references while Java still uses them; this runs even
				// when creation throws.
				global::System.GC.KeepAlive (map);
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLayer']/constructor[@name='KmlLayer' and count(parameter)=8]"
		[Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;ILandroid/content/Context;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;Lcom/google/maps/android/data/Renderer$ImagesCache;)V", "")]
		public unsafe KmlLayer (global::Android.Gms.Maps.GoogleMap map, int resourceId, global::Android.Content.Context context, global::Com.Google.Maps.Android.Collections.MarkerManager markerManager, global::Com.Google.Maps.Android.Collections.PolygonManager polygonManager, global::Com.Google.Maps.Android.Collections.PolylineManager polylineManager, global::Com.Google.Maps.Android.Collections.GroundOverlayManager groundOverlayManager, Renderer.ImagesCache cache) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same steps as the three-argument constructor, adding the four collection managers
			// and the image cache, each of which may be null.
			const string __id = "(Lcom/google/android/gms/maps/GoogleMap;ILandroid/content/Context;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;Lcom/google/maps/android/data/Renderer$ImagesCache;)V";

			if (Handle != IntPtr.Zero)
				return;

			try {
				// Eight slots, in the order the Java signature lists its parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				__args [1] = new JniArgumentValue (resourceId);
				__args [2] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [3] = new JniArgumentValue ((markerManager == null) ? IntPtr.Zero : markerManager.Handle);
				__args [4] = new JniArgumentValue ((polygonManager == null) ? IntPtr.Zero : polygonManager.Handle);
				__args [5] = new JniArgumentValue ((polylineManager == null) ? IntPtr.Zero : polylineManager.Handle);
				__args [6] = new JniArgumentValue ((groundOverlayManager == null) ? IntPtr.Zero : groundOverlayManager.Handle);
				__args [7] = new JniArgumentValue ((cache == null) ? IntPtr.Zero : cache.Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (map);
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (markerManager);
				global::System.GC.KeepAlive (polygonManager);
				global::System.GC.KeepAlive (polylineManager);
				global::System.GC.KeepAlive (groundOverlayManager);
				global::System.GC.KeepAlive (cache);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLayer']/constructor[@name='KmlLayer' and count(parameter)=3]"
		[Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;Ljava/io/InputStream;Landroid/content/Context;)V", "")]
		public unsafe KmlLayer (global::Android.Gms.Maps.GoogleMap map, global::System.IO.Stream stream, global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Stream variant: the Java constructor takes a java.io.InputStream where the other one
			// takes a resource id.
			const string __id = "(Lcom/google/android/gms/maps/GoogleMap;Ljava/io/InputStream;Landroid/content/Context;)V";

			if (Handle != IntPtr.Zero)
				return;

			// Wraps the .NET Stream as a Java InputStream and returns a local reference; it is
			// obtained before the try, whose finally deletes it once the constructor call is over.
			IntPtr native_stream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (stream);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				__args [1] = new JniArgumentValue (native_stream);
				__args [2] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Drops only this method's local reference to the adapter; what the Java layer
				// does with the stream during construction is up to the Java side.
				JNIEnv.DeleteLocalRef (native_stream);
				global::System.GC.KeepAlive (map);
				global::System.GC.KeepAlive (stream);
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLayer']/constructor[@name='KmlLayer' and count(parameter)=8]"
		[Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;Ljava/io/InputStream;Landroid/content/Context;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;Lcom/google/maps/android/data/Renderer$ImagesCache;)V", "")]
		public unsafe KmlLayer (global::Android.Gms.Maps.GoogleMap map, global::System.IO.Stream stream, global::Android.Content.Context context, global::Com.Google.Maps.Android.Collections.MarkerManager markerManager, global::Com.Google.Maps.Android.Collections.PolygonManager polygonManager, global::Com.Google.Maps.Android.Collections.PolylineManager polylineManager, global::Com.Google.Maps.Android.Collections.GroundOverlayManager groundOverlayManager, Renderer.ImagesCache cache) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Combines the stream argument with the manager and cache arguments; cleanup mirrors
			// the other stream constructor.
			const string __id = "(Lcom/google/android/gms/maps/GoogleMap;Ljava/io/InputStream;Landroid/content/Context;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;Lcom/google/maps/android/data/Renderer$ImagesCache;)V";

			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_stream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (stream);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				__args [1] = new JniArgumentValue (native_stream);
				__args [2] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [3] = new JniArgumentValue ((markerManager == null) ? IntPtr.Zero : markerManager.Handle);
				__args [4] = new JniArgumentValue ((polygonManager == null) ? IntPtr.Zero : polygonManager.Handle);
				__args [5] = new JniArgumentValue ((polylineManager == null) ? IntPtr.Zero : polylineManager.Handle);
				__args [6] = new JniArgumentValue ((groundOverlayManager == null) ? IntPtr.Zero : groundOverlayManager.Handle);
				__args [7] = new JniArgumentValue ((cache == null) ? IntPtr.Zero : cache.Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_stream);
				global::System.GC.KeepAlive (map);
				global::System.GC.KeepAlive (stream);
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (markerManager);
				global::System.GC.KeepAlive (polygonManager);
				global::System.GC.KeepAlive (polylineManager);
				global::System.GC.KeepAlive (groundOverlayManager);
				global::System.GC.KeepAlive (cache);
			}
		}

		/// <summary>
		/// Each read crosses into Java; nothing is cached on the managed side.
		/// </summary>
		public override unsafe Java.Lang.IIterable GroundOverlays {
			[global::Android.Runtime.Register ("getGroundOverlays", "()Ljava/lang/Iterable;", "GetGetGroundOverlaysHandler")]
			get {
				const string __id = "getGroundOverlays.()Ljava/lang/Iterable;";
				// Calls the Java getter on this object's handle; the null argument pointer stands
				// for an empty argument list.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the returned local reference to the wrapper, which then
				// owns it; a null Java result gives null.
				return global::Java.Lang.Object.GetObject<Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Found by name through the Register attribute when a managed subclass overrides
		/// GroundOverlays; builds the marshaling delegate once and returns the cached copy after
		/// that.
		/// </summary>
		static Delegate GetGetGroundOverlaysHandler ()
		{
			if (cb_getGroundOverlays == null)
				cb_getGroundOverlays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGroundOverlays);
			return cb_getGroundOverlays;
		}

		/// <summary>
		/// Java-to-managed path for getGroundOverlays: finds the managed object for native__this
		/// without taking over that reference, reads the possibly overridden property and returns a
		/// new local reference for the Java caller.
		/// </summary>
		static IntPtr n_GetGroundOverlays (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle( global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlLayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GroundOverlays);
		}

		/// <summary>
		/// Same pattern as GroundOverlays, for the Java getContainers result.
		/// </summary>
		public override unsafe Java.Lang.IIterable Containers {
			[global::Android.Runtime.Register ("getContainers", "()Ljava/lang/Iterable;", "GetGetContainersHandler")]
			get {
				const string __id = "getContainers.()Ljava/lang/Iterable;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetContainersHandler ()
		{
			if (cb_getContainers == null)
				cb_getContainers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContainers);
			return cb_getContainers;
		}

		/// <summary>
		/// Counterpart of n_GetGroundOverlays for Containers.
		/// </summary>
		static IntPtr n_GetContainers (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle(global::Java.Lang.Object.GetObject<KmlLayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Containers);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLayer']/method[@name='hasContainers' and count(parameter)=0]" 
		public override unsafe bool HasContainers {
			// hasContainers returns a JNI boolean, which is read directly, with no wrapping and no
			// reference to release.
			[global::Android.Runtime.Register ("hasContainers", "()Z", "GetHasContainersHandler")]
			get {
				const string __id = "hasContainers.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate GetHasContainersHandler ()
		{
			if (cb_hasContainers == null)
				cb_hasContainers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasContainers);
			return cb_hasContainers;
		}

		/// <summary>
		/// A bool goes straight back to Java with no handle conversion.
		/// </summary>
		static bool n_HasContainers (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlLayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HasContainers;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLayer']/method[@name='hasPlacemarks' and count(parameter)=0]"
		public virtual unsafe bool HasPlacemarks {
			// Same pattern as HasContainers, for hasPlacemarks.
			[global::Android.Runtime.Register ("hasPlacemarks", "()Z", "GetHasPlacemarksHandler")]
			get {
				const string __id = "hasPlacemarks.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate GetHasPlacemarksHandler ()
		{
			if (cb_hasPlacemarks == null)
				cb_hasPlacemarks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasPlacemarks);
			return cb_hasPlacemarks;
		}

		static bool n_HasPlacemarks (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlLayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HasPlacemarks;
		}

		/// <summary>
		/// Reads the Java getPlacemarks result as an Iterable; nothing is kept on the managed side
		/// between reads.
		/// </summary>
		public virtual unsafe Java.Lang.IIterable Placemarks {
			[global::Android.Runtime.Register ("getPlacemarks", "()Ljava/lang/Iterable;", "GetGetPlacemarksHandler")]
			get {
				const string __id = "getPlacemarks.()Ljava/lang/Iterable;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetPlacemarksHandler ()
		{
			if (cb_getPlacemarks == null)
				cb_getPlacemarks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPlacemarks);
			return cb_getPlacemarks;
		}

		/// <summary>
		/// Java-to-managed path for getPlacemarks, returning a new local reference.
		/// </summary>
		static IntPtr n_GetPlacemarks (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle(global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlLayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Placemarks);
		}

		/// <summary>
		/// Uses an Action delegate because the Java addLayerToMap returns void.
		/// </summary>
		static Delegate GetAddLayerToMapHandler ()
		{
			if (cb_addLayerToMap == null)
				cb_addLayerToMap = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AddLayerToMap);
			return cb_addLayerToMap;
		}

		/// <summary>
		/// Java-to-managed path for addLayerToMap: runs the managed override on the peer found for
		/// native__this.
		/// </summary>
		static void n_AddLayerToMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlLayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AddLayerToMap ();
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlLayer']/method[@name='addLayerToMap' and count(parameter)=0]"
		[global::Android.Runtime.Register ("addLayerToMap", "()V", "GetAddLayerToMapHandler")]
		public override unsafe void AddLayerToMap ()
		{
			const string __id = "addLayerToMap.()V";
			// Runs the Java addLayerToMap on this instance; any Java exception surfaces as a
			// managed exception.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
		#endregion
	}
}
