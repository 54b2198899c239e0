/*
 * Makes a Java map-data renderer class and its nested image cache usable from C# by passing every
 * constructor, property and method across JNI. Outbound calls go through the shared _members
 * table. It resolves the Java class and caches method IDs by their name-plus-descriptor strings,
 * and the arguments travel in stack-allocated JniArgumentValue slots. Inbound calls arrive at the
 * static n_ methods. Their delegates are built lazily by the Get…Handler methods named in each
 * Register attribute, so Java dispatch reaches a C# subclass override. Strings and collections
 * become temporary local Java references that finally blocks delete, and GC.KeepAlive holds each
 * managed argument until its call returns.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']"
	[global::Android.Runtime.Register ("com/google/maps/android/data/Renderer", DoNotGenerateAcw=true)]
	public class Renderer : global::Java.Lang.Object {
		/// <summary>
		/// This is the per-type JNI table shared by every member below. The slash-separated name
		/// must be the JVM name of the Java class. Method IDs are cached on first use under keys
		/// like "getMap.()Lcom/google/android/gms/maps/GoogleMap;", so each key string must match
		/// the Java declaration exactly or the lookup fails when that member is first called.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/Renderer", typeof (Renderer));

		/// <summary>
		/// Returns the raw JNI class handle from the cached peer type. _members keeps owning it, so
		/// a caller must not delete it or rely on it after the table is gone.
		/// </summary>
		internal static IntPtr class_ref {
			// Reads the handle through JniPeerType each time rather than storing a copy, so every
			// access sees the same reference that _members manages.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hidden from the debugger and the editor. The runtime reads this override to send this
		/// instance's JNI calls through the table above instead of a base-class table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns the static table, so every Renderer instance shares one set of cached method
			// IDs.
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where the managed hierarchy meets this Java class.
		/// When an object's runtime type differs from the peer type (a C# subclass), instance calls
		/// go non-virtually to this class. A base call made from an override therefore does not
		/// bounce through Java back into the same override and recurse.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// ManagedPeerType is the typeof(Renderer) given when _members was built, and it is
			// compared with GetType() of the receiver.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. transfer decides whether this
		/// wrapper takes over javaReference (TransferLocalRef or TransferGlobalRef) or leaves it
		/// with the caller (DoNotTransfer). The runtime uses this path when a Java Renderer first
		/// reaches C# with no wrapper registered for it.
		/// </summary>
		protected Renderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer.ImagesCache']"
		[global::Android.Runtime.Register ("com/google/maps/android/data/Renderer$ImagesCache", DoNotGenerateAcw=true)]
		public sealed class ImagesCache : global::Java.Lang.Object {
			/// <summary>
			/// Separate table for the nested Java class. The '$' is the JVM binary-name separator
			/// for an inner class, so writing '.' there would not resolve the class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/Renderer$ImagesCache", typeof (ImagesCache));

			/// <summary>
			/// Class handle of the nested Java class. Like the outer class_ref, it is borrowed from
			/// _members and must not be deleted.
			/// </summary>
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Returns the nested class's own table, so its calls never use the outer class's
				// method IDs.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Same dispatch boundary as the outer class, here for the nested Java class.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// Although this class is sealed, the property still feeds the runtime check that
				// compares it with the receiver's type.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so only the runtime and this assembly wrap existing Java image-cache
			/// objects. Outside callers can only create new ones through the public constructor.
			/// </summary>
			internal ImagesCache (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer.ImagesCache']/constructor[@name='Renderer.ImagesCache' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe ImagesCache () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call passes IntPtr.Zero, so the handle is normally still zero here. A
				// non-zero handle means the runtime already attached this wrapper to a Java object
				// that was built from the Java side, and creating a second Java object would
				// orphan one of them.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// "()V" is the JNI descriptor for no parameters and a void return, which is the
				// only Java constructor bound here. GetType() lets a subclass type be instantiated
				// instead of the declared class, and null matches the empty parameter list.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// Binds the new Java reference to this wrapper and takes over the local reference.
				// This must happen before FinishCreateInstance, which works on the handle set
				// here.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same descriptor and arguments as the start call;
				// mismatched descriptors between the two calls would target different Java
				// constructors.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/constructor[@name='Renderer' and count(parameter)=7]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;Landroid/content/Context;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;Lcom/google/maps/android/data/Renderer$ImagesCache;)V", "")]
		public unsafe Renderer (global::Android.Gms.Maps.GoogleMap map, global::Android.Content.Context context, global::Com.Google.Maps.Android.Collections.MarkerManager markerManager, global::Com.Google.Maps.Android.Collections.PolygonManager polygonManager, global::Com.Google.Maps.Android.Collections.PolylineManager polylineManager, global::Com.Google.Maps.Android.Collections.GroundOverlayManager groundOverlayManager, global::Com.Google.Maps.Android.Data.Renderer.ImagesCache imagesCache) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI descriptor of the seven-parameter Java constructor. Its order is map, context,
			// marker, polygon, polyline and ground-overlay managers, then the image cache, and it
			// must match __args slots 0 to 6 below. The same string goes to both creation steps.
			const string __id = "(Lcom/google/android/gms/maps/GoogleMap;Landroid/content/Context;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;Lcom/google/maps/android/data/Renderer$ImagesCache;)V";

			// Skips creation when the runtime has already bound a Java object to this wrapper, as
			// in the nested class's constructor.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The try covers argument marshaling and both creation steps, so the finally block
			// always runs whether StartCreateInstance or the Java constructor throws.
			try {
				// Seven slots are allocated on the stack, one per Java parameter. They need no
				// cleanup because they only hold borrowed handles that are still owned by the
				// argument wrappers.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				// A null C# argument is passed as IntPtr.Zero, which Java receives as null. For
				// example, with map == null slot 0 is zero and the Java constructor gets null as
				// its first parameter. The cast reads Handle through the Java.Lang.Object base
				// type.
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				__args [1] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// The manager wrappers expose Handle directly, so no cast is needed; null is
				// handled the same way as for map.
				__args [2] = new JniArgumentValue ((markerManager == null) ? IntPtr.Zero : markerManager.Handle);
				__args [3] = new JniArgumentValue ((polygonManager == null) ? IntPtr.Zero : polygonManager.Handle);
				__args [4] = new JniArgumentValue ((polylineManager == null) ? IntPtr.Zero : polylineManager.Handle);
				__args [5] = new JniArgumentValue ((groundOverlayManager == null) ? IntPtr.Zero : groundOverlayManager.Handle);
				// The image cache passed here can be an ImagesCache made with its public
				// constructor, or null, which becomes IntPtr.Zero.
				__args [6] = new JniArgumentValue ((imagesCache == null) ? IntPtr.Zero : imagesCache.Handle);
				// Starts creation with the seven-argument descriptor. GetType() makes a C#
				// subclass of Renderer create an instance of its own Java-side type rather than
				// the base class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// Takes ownership of the returned local reference before finishing, for the same
				// reason as in the nested constructor.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps each argument wrapper reachable until the Java call returns. Without it, a
				// wrapper used only for its Handle could be collected and its reference released
				// while Java is still reading it.
				global::System.GC.KeepAlive (map);
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (markerManager);
				global::System.GC.KeepAlive (polygonManager);
				global::System.GC.KeepAlive (polylineManager);
				global::System.GC.KeepAlive (groundOverlayManager);
				global::System.GC.KeepAlive (imagesCache);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/constructor[@name='Renderer' and count(parameter)=6]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;Ljava/util/HashMap;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;)V", "")]
		public unsafe Renderer (global::Android.Gms.Maps.GoogleMap map, global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object> features, global::Com.Google.Maps.Android.Collections.MarkerManager markerManager, global::Com.Google.Maps.Android.Collections.PolygonManager polygonManager, global::Com.Google.Maps.Android.Collections.PolylineManager polylineManager, global::Com.Google.Maps.Android.Collections.GroundOverlayManager groundOverlayManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The second parameter is declared as java.util.HashMap, so the C# dictionary below
			// must become a Java object of that type before the call. The other five slots keep
			// their order from the seven-argument constructor, minus context and the image cache.
			const string __id = "(Lcom/google/android/gms/maps/GoogleMap;Ljava/util/HashMap;Lcom/google/maps/android/collections/MarkerManager;Lcom/google/maps/android/collections/PolygonManager;Lcom/google/maps/android/collections/PolylineManager;Lcom/google/maps/android/collections/GroundOverlayManager;)V";

			// Skips Java-side creation when a handle is already set, before any map reference is
			// made, so that path leaves nothing to delete.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Converts the dictionary to a local Java reference before the try block. This handle
			// is owned by no wrapper, so the finally block has to delete it.
			IntPtr native_features = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object>.ToLocalJniHandle (features);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
				// Passed without a null check because the conversion above has already produced a
				// raw handle.
				__args [1] = new JniArgumentValue (native_features);
				__args [2] = new JniArgumentValue ((markerManager == null) ? IntPtr.Zero : markerManager.Handle);
				__args [3] = new JniArgumentValue ((polygonManager == null) ? IntPtr.Zero : polygonManager.Handle);
				__args [4] = new JniArgumentValue ((polylineManager == null) ? IntPtr.Zero : polylineManager.Handle);
				__args [5] = new JniArgumentValue ((groundOverlayManager == null) ? IntPtr.Zero : groundOverlayManager.Handle);
				// Same start–bind–finish sequence as the seven-argument constructor, with six
				// slots.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Frees the temporary map reference after the Java constructor has run. Local
				// references come from a limited per-thread table, so repeated construction on one
				// thread would fill it if this were skipped.
				JNIEnv.DeleteLocalRef (native_features);
				global::System.GC.KeepAlive (map);
				// The source dictionary is kept alive as well as freeing its Java counterpart, so
				// it stays reachable for the whole call.
				global::System.GC.KeepAlive (features);
				global::System.GC.KeepAlive (markerManager);
				global::System.GC.KeepAlive (polygonManager);
				global::System.GC.KeepAlive (polylineManager);
				global::System.GC.KeepAlive (groundOverlayManager);
			}
		}

		/// <summary>
		/// Caches the inbound delegate for getAllFeatures. It is built at most once per process and
		/// stays referenced while Java can still call through it.
		/// </summary>
		static Delegate cb_getAllFeatures;
#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this builder by the name given in the Register attribute on
		/// AllFeatures when a C# subclass overrides that property. _JniMarshal_PP_L means an
		/// environment pointer and a receiver pointer in, and an object reference out.
		/// </summary>
		static Delegate GetGetAllFeaturesHandler ()
		{
			// Only the first call builds the delegate; later calls return the cached one.
			// CreateDelegate wraps n_GetAllFeatures so that a managed exception is reported to
			// Java instead of crossing the native boundary unhandled.
			if (cb_getAllFeatures == null)
				cb_getAllFeatures = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAllFeatures);
			return cb_getAllFeatures;
		}

		/// <summary>
		/// Java arrives here when it calls getAllFeatures on an object whose C# type overrides
		/// AllFeatures. jnienv and native__this are borrowed from the JNI frame, which is why the
		/// lookup uses DoNotTransfer.
		/// </summary>
		static IntPtr n_GetAllFeatures (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the wrapper already registered for this Java object, so the override's state
			// is the one being read.
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual property, which runs the override, and converts the dictionary to
			// a new local Java reference. Java receives that reference as the method's return
			// value.
			return global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object>.ToLocalJniHandle (__this.AllFeatures);
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected to match the Java method. A C# subclass can override it, and Java reaches the
		/// override through n_GetAllFeatures.
		/// </summary>
		protected virtual unsafe global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object> AllFeatures {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getAllFeatures' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAllFeatures", "()Ljava/util/HashMap;", "GetGetAllFeaturesHandler")]
			get {
				// The key encodes no parameters and a HashMap result. A call from a C# subclass
				// goes non-virtually to the Java base method, so an override that calls base does
				// not recurse.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAllFeatures.()Ljava/util/HashMap;", this, null);
				// Wraps the returned map and takes over its local reference, so nothing is left to
				// delete here.
				return global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getContainerList, filled the first time the runtime asks for
		/// it.
		/// </summary>
		static Delegate cb_getContainerList;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on ContainerList. The same marshal shape as
		/// getAllFeatures fits because both take no arguments and return an object.
		/// </summary>
		static Delegate GetGetContainerListHandler ()
		{
			if (cb_getContainerList == null)
				cb_getContainerList = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetContainerList);
			return cb_getContainerList;
		}

		/// <summary>
		/// Java's call on an overriding subclass lands here. The list from the managed property
		/// goes back as a Java list reference.
		/// </summary>
		static IntPtr n_GetContainerList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaList converts the IList to a local Java reference that becomes the Java return
			// value.
			return global::Android.Runtime.JavaList<global::Com.Google.Maps.Android.Data.Kml.KmlContainer>.ToLocalJniHandle (__this.ContainerList);
		}
#pragma warning restore 0169

		/// <summary>
		/// Exposes Java's ArrayList of KmlContainer as a C# IList, and it is protected and
		/// overridable like AllFeatures.
		/// </summary>
		protected virtual unsafe global::System.Collections.Generic.IList<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> ContainerList {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getContainerList' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getContainerList", "()Ljava/util/ArrayList;", "GetGetContainerListHandler")]
			get {
				// The descriptor promises an ArrayList, so the result is wrapped with JavaList
				// rather than a dictionary or set wrapper.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getContainerList.()Ljava/util/ArrayList;", this, null);
				return global::Android.Runtime.JavaList<global::Com.Google.Maps.Android.Data.Kml.KmlContainer>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getFeatures.
		/// </summary>
		static Delegate cb_getFeatures;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by the Register attribute on Features and built only when an override has to
		/// be wired up.
		/// </summary>
		static Delegate GetGetFeaturesHandler ()
		{
			if (cb_getFeatures == null)
				cb_getFeatures = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFeatures);
			return cb_getFeatures;
		}

		/// <summary>
		/// Returns the overriding property's collection to Java as a Java set reference, matching
		/// the ()Ljava/util/Set; descriptor.
		/// </summary>
		static IntPtr n_GetFeatures (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaSet is used because Java declares a Set. Converting through a list or map type
			// would hand Java an object of the wrong interface.
			return global::Android.Runtime.JavaSet<global::Com.Google.Maps.Android.Data.Feature>.ToLocalJniHandle (__this.Features);
		}
#pragma warning restore 0169

		/// <summary>
		/// Public, unlike AllFeatures. The Java Set is surfaced as ICollection&lt;Feature&gt;
		/// because C# has no set interface matching Java's Set here.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<global::Com.Google.Maps.Android.Data.Feature> Features {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getFeatures' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getFeatures", "()Ljava/util/Set;", "GetGetFeaturesHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFeatures.()Ljava/util/Set;", this, null);
				// Wraps the returned set and takes over the local reference.
				return global::Android.Runtime.JavaSet<global::Com.Google.Maps.Android.Data.Feature>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getGroundOverlayMap.
		/// </summary>
		static Delegate cb_getGroundOverlayMap;
#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this builder by name when GroundOverlayMap is overridden.
		/// </summary>
		static Delegate GetGetGroundOverlayMapHandler ()
		{
			if (cb_getGroundOverlayMap == null)
				cb_getGroundOverlayMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetGroundOverlayMap);
			return cb_getGroundOverlayMap;
		}

		/// <summary>
		/// Passes the override's dictionary back to Java as a Java map reference.
		/// </summary>
		static IntPtr n_GetGroundOverlayMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The key and value types only decide how C# wraps entries; Java sees a plain HashMap
			// reference.
			return global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay>.ToLocalJniHandle (__this.GroundOverlayMap);
		}
#pragma warning restore 0169

		/// <summary>
		/// Public property mapping each KmlGroundOverlay to the GroundOverlay object of the maps
		/// API, read through Java's getGroundOverlayMap.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay> GroundOverlayMap {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getGroundOverlayMap' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getGroundOverlayMap", "()Ljava/util/HashMap;", "GetGetGroundOverlayMapHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getGroundOverlayMap.()Ljava/util/HashMap;", this, null);
				// Entries are wrapped as KmlGroundOverlay keys and GroundOverlay values when they
				// are read from C#.
				return global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for hasFeatures. Its marshal type differs from the object getters
		/// because it returns a boolean.
		/// </summary>
		static Delegate cb_hasFeatures;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PP_Z means environment and receiver in, and a JNI boolean out.
		/// </summary>
		static Delegate GetHasFeaturesHandler ()
		{
			if (cb_hasFeatures == null)
				cb_hasFeatures = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasFeatures);
			return cb_hasFeatures;
		}

		/// <summary>
		/// Returns the override's bool directly; a primitive result needs no reference conversion.
		/// </summary>
		static bool n_HasFeatures (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasFeatures;
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected boolean property bound to Java's hasFeatures.
		/// </summary>
		protected virtual unsafe bool HasFeatures {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='hasFeatures' and count(parameter)=0]"
			[global::Android.Runtime.Register ("hasFeatures", "()Z", "GetHasFeaturesHandler")]
			get {
				// Boolean calls return a plain value, so no reference has to be wrapped or freed.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasFeatures.()Z", this, null);
			}
		}

		/// <summary>
		/// Inbound delegate cache for isLayerOnMap.
		/// </summary>
		static Delegate cb_isLayerOnMap;
#pragma warning disable 0169
		/// <summary>
		/// Built on demand when IsLayerOnMap is overridden in C#.
		/// </summary>
		static Delegate GetIsLayerOnMapHandler ()
		{
			if (cb_isLayerOnMap == null)
				cb_isLayerOnMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsLayerOnMap);
			return cb_isLayerOnMap;
		}

		/// <summary>
		/// Returns the override's value to Java as a JNI boolean.
		/// </summary>
		static bool n_IsLayerOnMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLayerOnMap;
		}
#pragma warning restore 0169

		/// <summary>
		/// Public counterpart of Java's isLayerOnMap. The protected SetLayerVisibility further down
		/// is the only member here that passes a boolean into Java.
		/// </summary>
		public virtual unsafe bool IsLayerOnMap {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='isLayerOnMap' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isLayerOnMap", "()Z", "GetIsLayerOnMapHandler")]
			get {
				// Descriptor ()Z: no arguments, boolean result.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isLayerOnMap.()Z", this, null);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getMap. setMap has its own cache below because the two
		/// accessors are separate Java methods.
		/// </summary>
		static Delegate cb_getMap;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on the Map getter.
		/// </summary>
		static Delegate GetGetMapHandler ()
		{
			if (cb_getMap == null)
				cb_getMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMap);
			return cb_getMap;
		}

		/// <summary>
		/// Returns the override's GoogleMap to Java. ToLocalJniHandle yields a new local reference
		/// for Java to own, or zero for a null map.
		/// </summary>
		static IntPtr n_GetMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Map);
		}
#pragma warning restore 0169

		/// <summary>
		/// Inbound delegate cache for setMap. The field name carries the Java parameter type so
		/// that overloads would not collide.
		/// </summary>
		static Delegate cb_setMap_Lcom_google_android_gms_maps_GoogleMap_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPL_V means environment, receiver and one object argument in, and nothing
		/// out.
		/// </summary>
		static Delegate GetSetMap_Lcom_google_android_gms_maps_GoogleMap_Handler ()
		{
			if (cb_setMap_Lcom_google_android_gms_maps_GoogleMap_ == null)
				cb_setMap_Lcom_google_android_gms_maps_GoogleMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMap_Lcom_google_android_gms_maps_GoogleMap_);
			return cb_setMap_Lcom_google_android_gms_maps_GoogleMap_;
		}

		/// <summary>
		/// Java's setMap call on an overriding subclass lands here, and the native map reference is
		/// borrowed for the length of the call.
		/// </summary>
		static void n_SetMap_Lcom_google_android_gms_maps_GoogleMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_map)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the argument without taking ownership, because the reference belongs to the
			// JNI frame and is freed when the callback returns.
			global::Android.Gms.Maps.GoogleMap map = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.GoogleMap> (native_map, JniHandleOwnership.DoNotTransfer);
			// Assigning through the virtual property runs the C# override of the setter.
			__this.Map = map;
		}
#pragma warning restore 0169

		/// <summary>
		/// Pairs Java's getMap and setMap into one C# property. Each accessor carries its own
		/// Register attribute and callback.
		/// </summary>
		public virtual unsafe global::Android.Gms.Maps.GoogleMap Map {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getMap' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getMap", "()Lcom/google/android/gms/maps/GoogleMap;", "GetGetMapHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getMap.()Lcom/google/android/gms/maps/GoogleMap;", this, null);
				// GetObject returns the wrapper already registered for that Java map if there is
				// one. Otherwise it creates one that takes over the local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.GoogleMap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='setMap' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.GoogleMap']]"
			[global::Android.Runtime.Register ("setMap", "(Lcom/google/android/gms/maps/GoogleMap;)V", "GetSetMap_Lcom_google_android_gms_maps_GoogleMap_Handler")]
			set {
				// A try block is needed so that the map wrapper is kept alive even if the Java
				// call throws.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is sent as IntPtr.Zero, so assigning null gives Java a null
					// map.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setMap.(Lcom/google/android/gms/maps/GoogleMap;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Inbound delegate cache for getMarkerIconUrls.
		/// </summary>
		static Delegate cb_getMarkerIconUrls;
#pragma warning disable 0169
		/// <summary>
		/// Built when a C# subclass overrides MarkerIconUrls.
		/// </summary>
		static Delegate GetGetMarkerIconUrlsHandler ()
		{
			if (cb_getMarkerIconUrls == null)
				cb_getMarkerIconUrls = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMarkerIconUrls);
			return cb_getMarkerIconUrls;
		}

		/// <summary>
		/// Returns the override's strings to Java as a Java set of String.
		/// </summary>
		static IntPtr n_GetMarkerIconUrls (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each C# string is carried as a Java String inside the set reference.
			return global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (__this.MarkerIconUrls);
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected view of a Java Set&lt;String&gt;, exposed as ICollection&lt;string&gt;.
		/// </summary>
		protected virtual unsafe global::System.Collections.Generic.ICollection<string> MarkerIconUrls {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getMarkerIconUrls' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getMarkerIconUrls", "()Ljava/util/Set;", "GetGetMarkerIconUrlsHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getMarkerIconUrls.()Ljava/util/Set;", this, null);
				// JavaSet<string> turns the Java strings into C# strings as they are read.
				return global::Android.Runtime.JavaSet<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getStyleMaps.
		/// </summary>
		static Delegate cb_getStyleMaps;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on StyleMaps.
		/// </summary>
		static Delegate GetGetStyleMapsHandler ()
		{
			if (cb_getStyleMaps == null)
				cb_getStyleMaps = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStyleMaps);
			return cb_getStyleMaps;
		}

		/// <summary>
		/// Returns a string-to-string map to Java as a HashMap-compatible reference.
		/// </summary>
		static IntPtr n_GetStyleMaps (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (__this.StyleMaps);
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected string-keyed, string-valued map read from Java's getStyleMaps. Its shape
		/// matches the styleMap parameter of AssignStyleMap and the styleMaps parameter of
		/// StoreData.
		/// </summary>
		protected virtual unsafe global::System.Collections.Generic.IDictionary<string, string> StyleMaps {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getStyleMaps' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getStyleMaps", "()Ljava/util/HashMap;", "GetGetStyleMapsHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getStyleMaps.()Ljava/util/HashMap;", this, null);
				// Wraps the result as IDictionary<string,string> and takes over the local
				// reference.
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getStylesRenderer.
		/// </summary>
		static Delegate cb_getStylesRenderer;
#pragma warning disable 0169
		/// <summary>
		/// Built lazily, like the other getter handlers.
		/// </summary>
		static Delegate GetGetStylesRendererHandler ()
		{
			if (cb_getStylesRenderer == null)
				cb_getStylesRenderer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStylesRenderer);
			return cb_getStylesRenderer;
		}

		/// <summary>
		/// Returns the override's style dictionary to Java.
		/// </summary>
		static IntPtr n_GetStylesRenderer (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.ToLocalJniHandle (__this.StylesRenderer);
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected map from string keys to KmlStyle. The same shape is taken by AssignStyleMap's
		/// styles, PutStyles and StoreData's styles.
		/// </summary>
		protected virtual unsafe global::System.Collections.Generic.IDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle> StylesRenderer {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getStylesRenderer' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getStylesRenderer", "()Ljava/util/HashMap;", "GetGetStylesRendererHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getStylesRenderer.()Ljava/util/HashMap;", this, null);
				// Values are wrapped as KmlStyle when they are read from C#.
				return global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getValues.
		/// </summary>
		static Delegate cb_getValues;
#pragma warning disable 0169
		/// <summary>
		/// Built when Values is overridden.
		/// </summary>
		static Delegate GetGetValuesHandler ()
		{
			if (cb_getValues == null)
				cb_getValues = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValues);
			return cb_getValues;
		}

		/// <summary>
		/// Returns the override's collection as a java.util.Collection reference. That is the most
		/// general type, matching the descriptor.
		/// </summary>
		static IntPtr n_GetValues (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaCollection<global::Java.Lang.Object>.ToLocalJniHandle (__this.Values);
		}
#pragma warning restore 0169

		/// <summary>
		/// Public collection of plain Java objects. Callers must cast each element to the concrete
		/// type they expect.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<global::Java.Lang.Object> Values {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getValues' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getValues", "()Ljava/util/Collection;", "GetGetValuesHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getValues.()Ljava/util/Collection;", this, null);
				// JavaCollection is used because the descriptor promises only Collection, not a
				// List or Set.
				return global::Android.Runtime.JavaCollection<global::Java.Lang.Object>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Inbound delegate cache for addFeature.
		/// </summary>
		static Delegate cb_addFeature_Lcom_google_maps_android_data_Feature_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPL_V: one object argument, no result.
		/// </summary>
		static Delegate GetAddFeature_Lcom_google_maps_android_data_Feature_Handler ()
		{
			if (cb_addFeature_Lcom_google_maps_android_data_Feature_ == null)
				cb_addFeature_Lcom_google_maps_android_data_Feature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddFeature_Lcom_google_maps_android_data_Feature_);
			return cb_addFeature_Lcom_google_maps_android_data_Feature_;
		}

		/// <summary>
		/// Java's addFeature on an overriding subclass lands here, and the feature reference is
		/// borrowed from the JNI frame.
		/// </summary>
		static void n_AddFeature_Lcom_google_maps_android_data_Feature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetObject returns the existing Feature wrapper for that Java object, or creates one
			// without owning the reference.
			global::Com.Google.Maps.Android.Data.Feature feature = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (native_feature, JniHandleOwnership.DoNotTransfer);
			__this.AddFeature (feature);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='addFeature' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.data.Feature']]"
		[global::Android.Runtime.Register ("addFeature", "(Lcom/google/maps/android/data/Feature;)V", "GetAddFeature_Lcom_google_maps_android_data_Feature_Handler")]
		protected virtual unsafe void AddFeature (global::Com.Google.Maps.Android.Data.Feature feature)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast reads Handle through Java.Lang.Object for the Feature argument.
				__args [0] = new JniArgumentValue ((feature == null) ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
				// The void call takes the key including its descriptor, so a Java overload with
				// different parameters is not selected.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addFeature.(Lcom/google/maps/android/data/Feature;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (feature);
			}
		}

		/// <summary>
		/// Inbound delegate cache for assignStyleMap. The name encodes both HashMap parameters.
		/// </summary>
		static Delegate cb_assignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPLL_V: two object arguments, no result.
		/// </summary>
		static Delegate GetAssignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_Handler ()
		{
			if (cb_assignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_ == null)
				cb_assignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_AssignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_);
			return cb_assignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Both maps arrive as borrowed references and are wrapped without taking ownership,
		/// because Java keeps them.
		/// </summary>
		static void n_AssignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_styleMap, IntPtr native_styles)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wrapped as string-to-string, matching the first declared parameter.
			global::System.Collections.Generic.IDictionary<string, string> styleMap = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_styleMap, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle> styles = global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.FromJniHandle (native_styles, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method, so a C# override of AssignStyleMap runs with the wrapped
			// maps.
			__this.AssignStyleMap (styleMap, styles);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='assignStyleMap' and count(parameter)=2 and parameter[1][@type='java.util.HashMap&lt;java.lang.String, java.lang.String&gt;'] and parameter[2][@type='java.util.HashMap&lt;java.lang.String, com.google.maps.android.data.kml.KmlStyle&gt;']]"
		[global::Android.Runtime.Register ("assignStyleMap", "(Ljava/util/HashMap;Ljava/util/HashMap;)V", "GetAssignStyleMap_Ljava_util_HashMap_Ljava_util_HashMap_Handler")]
		public virtual unsafe void AssignStyleMap (global::System.Collections.Generic.IDictionary<string, string> styleMap, global::System.Collections.Generic.IDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle> styles)
		{
			// Both conversions run before the try block. If the second one throws, the first
			// reference is not covered by the finally block.
			IntPtr native_styleMap = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (styleMap);
			IntPtr native_styles = global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.ToLocalJniHandle (styles);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_styleMap);
				__args [1] = new JniArgumentValue (native_styles);
				// Argument order matters: slot 0 is the string-to-string map and slot 1 the
				// string-to-KmlStyle map, matching the descriptor
				// (Ljava/util/HashMap;Ljava/util/HashMap;)V.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("assignStyleMap.(Ljava/util/HashMap;Ljava/util/HashMap;)V", this, __args);
			} finally {
				// Deletes both temporary references, whether or not the Java call succeeded.
				JNIEnv.DeleteLocalRef (native_styleMap);
				JNIEnv.DeleteLocalRef (native_styles);
				global::System.GC.KeepAlive (styleMap);
				global::System.GC.KeepAlive (styles);
			}
		}

		/// <summary>
		/// Inbound delegate cache for attachGroundOverlay.
		/// </summary>
		static Delegate cb_attachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPL_L: one object argument and an object result.
		/// </summary>
		static Delegate GetAttachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_Handler ()
		{
			if (cb_attachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_ == null)
				cb_attachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AttachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_);
			return cb_attachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_;
		}

		/// <summary>
		/// Java's call lands here for an overriding subclass. The override's GroundOverlay is
		/// returned as a new local reference.
		/// </summary>
		static IntPtr n_AttachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groundOverlayOptions)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Maps.Model.GroundOverlayOptions groundOverlayOptions = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.GroundOverlayOptions> (native_groundOverlayOptions, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns a null return into a zero handle, which Java sees as null.
			return JNIEnv.ToLocalJniHandle (__this.AttachGroundOverlay (groundOverlayOptions));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='attachGroundOverlay' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.GroundOverlayOptions']]"
		[global::Android.Runtime.Register ("attachGroundOverlay", "(Lcom/google/android/gms/maps/model/GroundOverlayOptions;)Lcom/google/android/gms/maps/model/GroundOverlay;", "GetAttachGroundOverlay_Lcom_google_android_gms_maps_model_GroundOverlayOptions_Handler")]
		protected virtual unsafe global::Android.Gms.Maps.Model.GroundOverlay AttachGroundOverlay (global::Android.Gms.Maps.Model.GroundOverlayOptions groundOverlayOptions)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null options argument is passed as a Java null.
				__args [0] = new JniArgumentValue ((groundOverlayOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groundOverlayOptions).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("attachGroundOverlay.(Lcom/google/android/gms/maps/model/GroundOverlayOptions;)Lcom/google/android/gms/maps/model/GroundOverlay;", this, __args);
				// The return happens inside the try block, so KeepAlive still runs after the
				// result is wrapped.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.GroundOverlay> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (groundOverlayOptions);
			}
		}

		/// <summary>
		/// Inbound delegate cache for cacheBitmap.
		/// </summary>
		static Delegate cb_cacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
		/// <summary>
		/// The two L slots in _JniMarshal_PPLL_V are the Java String and the Bitmap.
		/// </summary>
		static Delegate GetCacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_Handler ()
		{
			if (cb_cacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_ == null)
				cb_cacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_CacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_);
			return cb_cacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_;
		}

		/// <summary>
		/// Java's cacheBitmap call on an overriding subclass lands here.
		/// </summary>
		static void n_CacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_url, IntPtr native_bitmap)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the Java String to a C# string without taking its reference, which the JNI
			// frame frees.
			string url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap bitmap = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_bitmap, JniHandleOwnership.DoNotTransfer);
			// Runs the C# override with the converted URL and the wrapped bitmap.
			__this.CacheBitmap (url, bitmap);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='cacheBitmap' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='android.graphics.Bitmap']]"
		[global::Android.Runtime.Register ("cacheBitmap", "(Ljava/lang/String;Landroid/graphics/Bitmap;)V", "GetCacheBitmap_Ljava_lang_String_Landroid_graphics_Bitmap_Handler")]
		protected virtual unsafe void CacheBitmap (string url, global::Android.Graphics.Bitmap bitmap)
		{
			// Creates a new local Java String for the URL before the try block; the finally block
			// deletes it.
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_url);
				// The bitmap is passed through its existing handle, so it needs KeepAlive rather
				// than deletion.
				__args [1] = new JniArgumentValue ((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("cacheBitmap.(Ljava/lang/String;Landroid/graphics/Bitmap;)V", this, __args);
			} finally {
				// The string reference belongs to this method and is deleted here. The bitmap
				// reference belongs to its wrapper and is not.
				JNIEnv.DeleteLocalRef (native_url);
				global::System.GC.KeepAlive (bitmap);
			}
		}

		/// <summary>
		/// Inbound delegate cache for checkClearBitmapCache.
		/// </summary>
		static Delegate cb_checkClearBitmapCache;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PP_V: no arguments, no result.
		/// </summary>
		static Delegate GetCheckClearBitmapCacheHandler ()
		{
			if (cb_checkClearBitmapCache == null)
				cb_checkClearBitmapCache = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CheckClearBitmapCache);
			return cb_checkClearBitmapCache;
		}

		/// <summary>
		/// Has no arguments to wrap, so this only finds the receiver and runs the override.
		/// </summary>
		static void n_CheckClearBitmapCache (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CheckClearBitmapCache ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='checkClearBitmapCache' and count(parameter)=0]"
		[global::Android.Runtime.Register ("checkClearBitmapCache", "()V", "GetCheckClearBitmapCacheHandler")]
		protected virtual unsafe void CheckClearBitmapCache ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("checkClearBitmapCache.()V", this, null);
		}

		/// <summary>
		/// Inbound delegate cache for clearStylesRenderer.
		/// </summary>
		static Delegate cb_clearStylesRenderer;
#pragma warning disable 0169
		/// <summary>
		/// Built on demand, like the other void, no-argument handlers.
		/// </summary>
		static Delegate GetClearStylesRendererHandler ()
		{
			if (cb_clearStylesRenderer == null)
				cb_clearStylesRenderer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearStylesRenderer);
			return cb_clearStylesRenderer;
		}

		/// <summary>
		/// Finds the receiver's wrapper and runs the C# override.
		/// </summary>
		static void n_ClearStylesRenderer (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClearStylesRenderer ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='clearStylesRenderer' and count(parameter)=0]"
		[global::Android.Runtime.Register ("clearStylesRenderer", "()V", "GetClearStylesRendererHandler")]
		protected virtual unsafe void ClearStylesRenderer ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("clearStylesRenderer.()V", this, null);
		}

		/// <summary>
		/// Inbound delegate cache for downloadFinished.
		/// </summary>
		static Delegate cb_downloadFinished;
#pragma warning disable 0169
		/// <summary>
		/// Same marshal shape as downloadStarted and checkClearBitmapCache.
		/// </summary>
		static Delegate GetDownloadFinishedHandler ()
		{
			if (cb_downloadFinished == null)
				cb_downloadFinished = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DownloadFinished);
			return cb_downloadFinished;
		}

		/// <summary>
		/// Lets Java's downloadFinished reach a C# override.
		/// </summary>
		static void n_DownloadFinished (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DownloadFinished ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='downloadFinished' and count(parameter)=0]"
		[global::Android.Runtime.Register ("downloadFinished", "()V", "GetDownloadFinishedHandler")]
		protected virtual unsafe void DownloadFinished ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("downloadFinished.()V", this, null);
		}

		/// <summary>
		/// Inbound delegate cache for downloadStarted.
		/// </summary>
		static Delegate cb_downloadStarted;
#pragma warning disable 0169
		/// <summary>
		/// Built only when the runtime wires up an override.
		/// </summary>
		static Delegate GetDownloadStartedHandler ()
		{
			if (cb_downloadStarted == null)
				cb_downloadStarted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DownloadStarted);
			return cb_downloadStarted;
		}

		/// <summary>
		/// Lets Java's downloadStarted reach a C# override.
		/// </summary>
		static void n_DownloadStarted (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DownloadStarted ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='downloadStarted' and count(parameter)=0]"
		[global::Android.Runtime.Register ("downloadStarted", "()V", "GetDownloadStartedHandler")]
		protected virtual unsafe void DownloadStarted ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("downloadStarted.()V", this, null);
		}

		/// <summary>
		/// Inbound delegate cache for getCachedGroundOverlayImage.
		/// </summary>
		static Delegate cb_getCachedGroundOverlayImage_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPL_L: one String argument and an object result.
		/// </summary>
		static Delegate GetGetCachedGroundOverlayImage_Ljava_lang_String_Handler ()
		{
			if (cb_getCachedGroundOverlayImage_Ljava_lang_String_ == null)
				cb_getCachedGroundOverlayImage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetCachedGroundOverlayImage_Ljava_lang_String_);
			return cb_getCachedGroundOverlayImage_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the URL to a C# string, runs the override and returns its BitmapDescriptor as a
		/// new local reference.
		/// </summary>
		static IntPtr n_GetCachedGroundOverlayImage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_url)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetCachedGroundOverlayImage (url));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getCachedGroundOverlayImage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getCachedGroundOverlayImage", "(Ljava/lang/String;)Lcom/google/android/gms/maps/model/BitmapDescriptor;", "GetGetCachedGroundOverlayImage_Ljava_lang_String_Handler")]
		protected virtual unsafe global::Android.Gms.Maps.Model.BitmapDescriptor GetCachedGroundOverlayImage (string url)
		{
			// The URL becomes a local Java String owned by this method and is freed in the finally
			// block.
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_url);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getCachedGroundOverlayImage.(Ljava/lang/String;)Lcom/google/android/gms/maps/model/BitmapDescriptor;", this, __args);
				// Wraps the descriptor and takes over its local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.BitmapDescriptor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the string needs deleting, because the result reference has already passed
				// to the returned wrapper.
				JNIEnv.DeleteLocalRef (native_url);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getCachedMarkerImage. The trailing D in the name is the JNI
		/// code for a double parameter.
		/// </summary>
		static Delegate cb_getCachedMarkerImage_Ljava_lang_String_D;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPLD_L matches the descriptor (Ljava/lang/String;D)L…BitmapDescriptor;:
		/// environment, receiver, a String reference and a raw double in, and an object out.
		/// </summary>
		static Delegate GetGetCachedMarkerImage_Ljava_lang_String_DHandler ()
		{
			if (cb_getCachedMarkerImage_Ljava_lang_String_D == null)
				cb_getCachedMarkerImage_Ljava_lang_String_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLD_L) n_GetCachedMarkerImage_Ljava_lang_String_D);
			return cb_getCachedMarkerImage_Ljava_lang_String_D;
		}

		/// <summary>
		/// scale arrives as a plain double, so unlike the URL it needs no conversion or wrapping.
		/// </summary>
		static IntPtr n_GetCachedMarkerImage_Ljava_lang_String_D (IntPtr jnienv, IntPtr native__this, IntPtr native_url, double scale)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer);
			// Returns the override's descriptor to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.GetCachedMarkerImage (url, scale));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getCachedMarkerImage' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[global::Android.Runtime.Register ("getCachedMarkerImage", "(Ljava/lang/String;D)Lcom/google/android/gms/maps/model/BitmapDescriptor;", "GetGetCachedMarkerImage_Ljava_lang_String_DHandler")]
		protected virtual unsafe global::Android.Gms.Maps.Model.BitmapDescriptor GetCachedMarkerImage (string url, double scale)
		{
			// Only the URL needs a Java reference; scale goes through by value.
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// For example, url "a" and scale 2.0 fill slot 0 with the new String handle and
				// slot 1 with the double 2.0, in the order of the descriptor's String and D.
				__args [0] = new JniArgumentValue (native_url);
				__args [1] = new JniArgumentValue (scale);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getCachedMarkerImage.(Ljava/lang/String;D)Lcom/google/android/gms/maps/model/BitmapDescriptor;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.BitmapDescriptor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_url);
			}
		}

		/// <summary>
		/// Inbound delegate cache for getPlacemarkStyle.
		/// </summary>
		static Delegate cb_getPlacemarkStyle_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Built when GetPlacemarkStyle is overridden.
		/// </summary>
		static Delegate GetGetPlacemarkStyle_Ljava_lang_String_Handler ()
		{
			if (cb_getPlacemarkStyle_Ljava_lang_String_ == null)
				cb_getPlacemarkStyle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetPlacemarkStyle_Ljava_lang_String_);
			return cb_getPlacemarkStyle_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the style id to a C# string, runs the override and returns its KmlStyle to
		/// Java.
		/// </summary>
		static IntPtr n_GetPlacemarkStyle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_styleId)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string styleId = JNIEnv.GetString (native_styleId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetPlacemarkStyle (styleId));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getPlacemarkStyle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getPlacemarkStyle", "(Ljava/lang/String;)Lcom/google/maps/android/data/kml/KmlStyle;", "GetGetPlacemarkStyle_Ljava_lang_String_Handler")]
		protected virtual unsafe global::Com.Google.Maps.Android.Data.Kml.KmlStyle GetPlacemarkStyle (string styleId)
		{
			// The style id becomes a local Java String owned by this method.
			IntPtr native_styleId = JNIEnv.NewString (styleId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_styleId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getPlacemarkStyle.(Ljava/lang/String;)Lcom/google/maps/android/data/kml/KmlStyle;", this, __args);
				// Wraps the KmlStyle result, taking over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_styleId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='getPlacemarkVisibility' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.data.Feature']]"
		[global::Android.Runtime.Register ("getPlacemarkVisibility", "(Lcom/google/maps/android/data/Feature;)Z", "")]
		protected static unsafe bool GetPlacemarkVisibility (global::Com.Google.Maps.Android.Data.Feature feature)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null feature is passed to the static Java method as null.
				__args [0] = new JniArgumentValue ((feature == null) ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
				// StaticMethods needs no receiver, so only the argument array is passed, and the
				// descriptor promises a boolean result.
				return _members.StaticMethods.InvokeBooleanMethod ("getPlacemarkVisibility.(Lcom/google/maps/android/data/Feature;)Z", __args);
			} finally {
				global::System.GC.KeepAlive (feature);
			}
		}

		/// <summary>
		/// Inbound delegate cache for putContainerFeature.
		/// </summary>
		static Delegate cb_putContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_;
#pragma warning disable 0169
		/// <summary>
		/// The two L slots in _JniMarshal_PPLL_V are an arbitrary Java object and a Feature.
		/// </summary>
		static Delegate GetPutContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_Handler ()
		{
			if (cb_putContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_ == null)
				cb_putContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_PutContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_);
			return cb_putContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_;
		}

		/// <summary>
		/// Java's putContainerFeature on an overriding subclass lands here. mapObject is declared
		/// as java.lang.Object, so it is wrapped as a plain Java.Lang.Object.
		/// </summary>
		static void n_PutContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mapObject, IntPtr native_placemark)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object mapObject = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_mapObject, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Feature placemark = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (native_placemark, JniHandleOwnership.DoNotTransfer);
			__this.PutContainerFeature (mapObject, placemark);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='putContainerFeature' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='com.google.maps.android.data.Feature']]"
		[global::Android.Runtime.Register ("putContainerFeature", "(Ljava/lang/Object;Lcom/google/maps/android/data/Feature;)V", "GetPutContainerFeature_Ljava_lang_Object_Lcom_google_maps_android_data_Feature_Handler")]
		protected virtual unsafe void PutContainerFeature (global::Java.Lang.Object mapObject, global::Com.Google.Maps.Android.Data.Feature placemark)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// mapObject is already a Java.Lang.Object, so its Handle is read without a cast;
				// null becomes a Java null.
				__args [0] = new JniArgumentValue ((mapObject == null) ? IntPtr.Zero : mapObject.Handle);
				__args [1] = new JniArgumentValue ((placemark == null) ? IntPtr.Zero : ((global::Java.Lang.Object) placemark).Handle);
				// The descriptor orders the arguments Object then Feature; swapping the slots
				// would give Java objects of the wrong types.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("putContainerFeature.(Ljava/lang/Object;Lcom/google/maps/android/data/Feature;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (mapObject);
				global::System.GC.KeepAlive (placemark);
			}
		}

		/// <summary>
		/// Inbound delegate cache for putFeatures.
		/// </summary>
		static Delegate cb_putFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_;
#pragma warning disable 0169
		/// <summary>
		/// Same marshal shape as putContainerFeature, but with the arguments in the opposite order.
		/// </summary>
		static Delegate GetPutFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_Handler ()
		{
			if (cb_putFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_ == null)
				cb_putFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_PutFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_);
			return cb_putFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_;
		}

		/// <summary>
		/// Wraps the Feature first and the plain object second, matching the Java parameter order.
		/// </summary>
		static void n_PutFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_feature, IntPtr native__object)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Feature feature = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (native_feature, JniHandleOwnership.DoNotTransfer);
			// @object escapes the C# keyword and keeps the Java parameter name.
			global::Java.Lang.Object @object = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native__object, JniHandleOwnership.DoNotTransfer);
			__this.PutFeatures (feature, @object);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='putFeatures' and count(parameter)=2 and parameter[1][@type='com.google.maps.android.data.Feature'] and parameter[2][@type='java.lang.Object']]"
		[global::Android.Runtime.Register ("putFeatures", "(Lcom/google/maps/android/data/Feature;Ljava/lang/Object;)V", "GetPutFeatures_Lcom_google_maps_android_data_Feature_Ljava_lang_Object_Handler")]
		protected virtual unsafe void PutFeatures (global::Com.Google.Maps.Android.Data.Feature feature, global::Java.Lang.Object @object)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((feature == null) ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
				// A null object is passed as a Java null.
				__args [1] = new JniArgumentValue ((@object == null) ? IntPtr.Zero : @object.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("putFeatures.(Lcom/google/maps/android/data/Feature;Ljava/lang/Object;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (feature);
				global::System.GC.KeepAlive (@object);
			}
		}

		/// <summary>
		/// Inbound delegate cache for the no-argument putStyles overload.
		/// </summary>
		static Delegate cb_putStyles;
#pragma warning disable 0169
		/// <summary>
		/// The Java overloads share one name. The descriptor in each Register attribute links this
		/// builder only to the "()V" version.
		/// </summary>
		static Delegate GetPutStylesHandler ()
		{
			if (cb_putStyles == null)
				cb_putStyles = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_PutStyles);
			return cb_putStyles;
		}

		/// <summary>
		/// Runs the C# override of the no-argument PutStyles.
		/// </summary>
		static void n_PutStyles (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PutStyles ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='putStyles' and count(parameter)=0]"
		[global::Android.Runtime.Register ("putStyles", "()V", "GetPutStylesHandler")]
		protected virtual unsafe void PutStyles ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("putStyles.()V", this, null);
		}

		/// <summary>
		/// Inbound delegate cache for the putStyles overload that takes a map. Its field name
		/// differs from cb_putStyles so the two overloads do not share a delegate.
		/// </summary>
		static Delegate cb_putStyles_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPL_V: one map argument, no result.
		/// </summary>
		static Delegate GetPutStyles_Ljava_util_HashMap_Handler ()
		{
			if (cb_putStyles_Ljava_util_HashMap_ == null)
				cb_putStyles_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PutStyles_Ljava_util_HashMap_);
			return cb_putStyles_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Wraps the incoming map as string-to-KmlStyle without taking ownership, then runs the C#
		/// override of this overload.
		/// </summary>
		static void n_PutStyles_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_styles)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle> styles = global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.FromJniHandle (native_styles, JniHandleOwnership.DoNotTransfer);
			__this.PutStyles (styles);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='putStyles' and count(parameter)=1 and parameter[1][@type='java.util.HashMap&lt;java.lang.String, com.google.maps.android.data.kml.KmlStyle&gt;']]"
		[global::Android.Runtime.Register ("putStyles", "(Ljava/util/HashMap;)V", "GetPutStyles_Ljava_util_HashMap_Handler")]
		protected virtual unsafe void PutStyles (global::System.Collections.Generic.IDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle> styles)
		{
			// Converted before the try block and deleted in the finally block, as in
			// AssignStyleMap.
			IntPtr native_styles = global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.ToLocalJniHandle (styles);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_styles);
				// The descriptor selects the HashMap overload rather than the no-argument one.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("putStyles.(Ljava/util/HashMap;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_styles);
				global::System.GC.KeepAlive (styles);
			}
		}

		/// <summary>
		/// Inbound delegate cache for removeFeature.
		/// </summary>
		static Delegate cb_removeFeature_Lcom_google_maps_android_data_Feature_;
#pragma warning disable 0169
		/// <summary>
		/// Built when RemoveFeature is overridden.
		/// </summary>
		static Delegate GetRemoveFeature_Lcom_google_maps_android_data_Feature_Handler ()
		{
			if (cb_removeFeature_Lcom_google_maps_android_data_Feature_ == null)
				cb_removeFeature_Lcom_google_maps_android_data_Feature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveFeature_Lcom_google_maps_android_data_Feature_);
			return cb_removeFeature_Lcom_google_maps_android_data_Feature_;
		}

		/// <summary>
		/// Wraps the borrowed feature reference and runs the C# override.
		/// </summary>
		static void n_RemoveFeature_Lcom_google_maps_android_data_Feature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Feature feature = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (native_feature, JniHandleOwnership.DoNotTransfer);
			__this.RemoveFeature (feature);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='removeFeature' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.data.Feature']]"
		[global::Android.Runtime.Register ("removeFeature", "(Lcom/google/maps/android/data/Feature;)V", "GetRemoveFeature_Lcom_google_maps_android_data_Feature_Handler")]
		protected virtual unsafe void RemoveFeature (global::Com.Google.Maps.Android.Data.Feature feature)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((feature == null) ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
				// Uses the same marshal pattern as AddFeature with a different method key.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeFeature.(Lcom/google/maps/android/data/Feature;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (feature);
			}
		}

		/// <summary>
		/// Inbound delegate cache for removeFeatures.
		/// </summary>
		static Delegate cb_removeFeatures_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPL_V: one map argument, no result.
		/// </summary>
		static Delegate GetRemoveFeatures_Ljava_util_HashMap_Handler ()
		{
			if (cb_removeFeatures_Ljava_util_HashMap_ == null)
				cb_removeFeatures_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveFeatures_Ljava_util_HashMap_);
			return cb_removeFeatures_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Wraps the incoming map with Feature keys and plain object values, then runs the
		/// override.
		/// </summary>
		static void n_RemoveFeatures_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_features)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object> features = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object>.FromJniHandle (native_features, JniHandleOwnership.DoNotTransfer);
			__this.RemoveFeatures (features);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='removeFeatures' and count(parameter)=1 and parameter[1][@type='java.util.HashMap&lt;com.google.maps.android.data.Feature, java.lang.Object&gt;']]"
		[global::Android.Runtime.Register ("removeFeatures", "(Ljava/util/HashMap;)V", "GetRemoveFeatures_Ljava_util_HashMap_Handler")]
		protected virtual unsafe void RemoveFeatures (global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object> features)
		{
			// This local reference is not owned by any wrapper, so the finally block deletes it.
			IntPtr native_features = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Feature, global::Java.Lang.Object>.ToLocalJniHandle (features);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_features);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeFeatures.(Ljava/util/HashMap;)V", this, __args);
			} finally {
				// The reference is deleted after the call returns, because Java may read the map
				// until then.
				JNIEnv.DeleteLocalRef (native_features);
				global::System.GC.KeepAlive (features);
			}
		}

		/// <summary>
		/// Inbound delegate cache for removeFromMap.
		/// </summary>
		static Delegate cb_removeFromMap_Ljava_lang_Object_;
#pragma warning disable 0169
		/// <summary>
		/// Built when RemoveFromMap is overridden.
		/// </summary>
		static Delegate GetRemoveFromMap_Ljava_lang_Object_Handler ()
		{
			if (cb_removeFromMap_Ljava_lang_Object_ == null)
				cb_removeFromMap_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveFromMap_Ljava_lang_Object_);
			return cb_removeFromMap_Ljava_lang_Object_;
		}

		/// <summary>
		/// Wraps the untyped object as Java.Lang.Object and runs the C# override.
		/// </summary>
		static void n_RemoveFromMap_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mapObject)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object mapObject = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_mapObject, JniHandleOwnership.DoNotTransfer);
			__this.RemoveFromMap (mapObject);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='removeFromMap' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[global::Android.Runtime.Register ("removeFromMap", "(Ljava/lang/Object;)V", "GetRemoveFromMap_Ljava_lang_Object_Handler")]
		protected virtual unsafe void RemoveFromMap (global::Java.Lang.Object mapObject)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((mapObject == null) ? IntPtr.Zero : mapObject.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeFromMap.(Ljava/lang/Object;)V", this, __args);
			} finally {
				// Keeps the wrapper alive so its handle stays valid for the whole Java call.
				global::System.GC.KeepAlive (mapObject);
			}
		}

		/// <summary>
		/// Inbound delegate cache for removeGroundOverlays.
		/// </summary>
		static Delegate cb_removeGroundOverlays_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// Built when RemoveGroundOverlays is overridden.
		/// </summary>
		static Delegate GetRemoveGroundOverlays_Ljava_util_HashMap_Handler ()
		{
			if (cb_removeGroundOverlays_Ljava_util_HashMap_ == null)
				cb_removeGroundOverlays_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveGroundOverlays_Ljava_util_HashMap_);
			return cb_removeGroundOverlays_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Wraps the incoming map as KmlGroundOverlay keys to GroundOverlay values, matching
		/// GroundOverlayMap's shape.
		/// </summary>
		static void n_RemoveGroundOverlays_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groundOverlays)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay> groundOverlays = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay>.FromJniHandle (native_groundOverlays, JniHandleOwnership.DoNotTransfer);
			__this.RemoveGroundOverlays (groundOverlays);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='removeGroundOverlays' and count(parameter)=1 and parameter[1][@type='java.util.HashMap&lt;com.google.maps.android.data.kml.KmlGroundOverlay, com.google.android.gms.maps.model.GroundOverlay&gt;']]"
		[global::Android.Runtime.Register ("removeGroundOverlays", "(Ljava/util/HashMap;)V", "GetRemoveGroundOverlays_Ljava_util_HashMap_Handler")]
		protected virtual unsafe void RemoveGroundOverlays (global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay> groundOverlays)
		{
			// A temporary local reference that the finally block releases.
			IntPtr native_groundOverlays = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay>.ToLocalJniHandle (groundOverlays);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_groundOverlays);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeGroundOverlays.(Ljava/util/HashMap;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_groundOverlays);
				global::System.GC.KeepAlive (groundOverlays);
			}
		}

		/// <summary>
		/// Inbound delegate cache for setLayerVisibility. The Z in the name is the JNI code for
		/// boolean.
		/// </summary>
		static Delegate cb_setLayerVisibility_Z;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPZ_V: environment, receiver and a boolean in, and nothing out.
		/// </summary>
		static Delegate GetSetLayerVisibility_ZHandler ()
		{
			if (cb_setLayerVisibility_Z == null)
				cb_setLayerVisibility_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetLayerVisibility_Z);
			return cb_setLayerVisibility_Z;
		}

		/// <summary>
		/// The boolean arrives by value and is passed straight to the C# override.
		/// </summary>
		static void n_SetLayerVisibility_Z (IntPtr jnienv, IntPtr native__this, bool layerOnMap)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLayerVisibility (layerOnMap);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='setLayerVisibility' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setLayerVisibility", "(Z)V", "GetSetLayerVisibility_ZHandler")]
		protected virtual unsafe void SetLayerVisibility (bool layerOnMap)
		{
			// One stack slot holds the boolean by value.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (layerOnMap);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setLayerVisibility.(Z)V", this, __args);
		}

		/// <summary>
		/// Inbound delegate cache for storeData, the widest method bound here with five collection
		/// parameters.
		/// </summary>
		static Delegate cb_storeData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPLLLLL_V: environment, receiver and five object references in, and nothing
		/// out.
		/// </summary>
		static Delegate GetStoreData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_Handler ()
		{
			if (cb_storeData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_ == null)
				cb_storeData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_V) n_StoreData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_);
			return cb_storeData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Java's storeData call on an overriding subclass lands here with five borrowed collection
		/// references.
		/// </summary>
		static void n_StoreData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_styles, IntPtr native_styleMaps, IntPtr native_features, IntPtr native_folders, IntPtr native_groundOverlays)
		{
			global::Com.Google.Maps.Android.Data.Renderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// All five are wrapped with DoNotTransfer because the JNI frame still owns them.
			global::System.Collections.Generic.IDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle> styles = global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.FromJniHandle (native_styles, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, string> styleMaps = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_styleMaps, JniHandleOwnership.DoNotTransfer);
			// Keys are wrapped as KmlPlacemark here, while the other feature maps in this class
			// use Feature keys. The descriptor says only HashMap, so the key type changes only how
			// C# reads entries.
			global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark, global::Java.Lang.Object> features = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark, global::Java.Lang.Object>.FromJniHandle (native_features, JniHandleOwnership.DoNotTransfer);
			// The folders argument is the one ArrayList among the five, so it is wrapped with
			// JavaList.
			global::System.Collections.Generic.IList<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> folders = global::Android.Runtime.JavaList<global::Com.Google.Maps.Android.Data.Kml.KmlContainer>.FromJniHandle (native_folders, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay> groundOverlays = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay>.FromJniHandle (native_groundOverlays, JniHandleOwnership.DoNotTransfer);
			// Runs the C# override with the arguments in Java's order: styles, style maps,
			// features, folders and ground overlays.
			__this.StoreData (styles, styleMaps, features, folders, groundOverlays);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data']/class[@name='Renderer']/method[@name='storeData' and count(parameter)=5 and parameter[1][@type='java.util.HashMap&lt;java.lang.String, com.google.maps.android.data.kml.KmlStyle&gt;'] and parameter[2][@type='java.util.HashMap&lt;java.lang.String, java.lang.String&gt;'] and parameter[3][@type='java.util.HashMap&lt;com.google.maps.android.data.kml.KmlPlacemark, java.lang.Object&gt;'] and parameter[4][@type='java.util.ArrayList&lt;com.google.maps.android.data.kml.KmlContainer&gt;'] and parameter[5][@type='java.util.HashMap&lt;com.google.maps.android.data.kml.KmlGroundOverlay, com.google.android.gms.maps.model.GroundOverlay&gt;']]"
		[global::Android.Runtime.Register ("storeData", "(Ljava/util/HashMap;Ljava/util/HashMap;Ljava/util/HashMap;Ljava/util/ArrayList;Ljava/util/HashMap;)V", "GetStoreData_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_HashMap_Ljava_util_ArrayList_Ljava_util_HashMap_Handler")]
		protected virtual unsafe void StoreData (global::System.Collections.Generic.IDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle> styles, global::System.Collections.Generic.IDictionary<string, string> styleMaps, global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark, global::Java.Lang.Object> features, global::System.Collections.Generic.IList<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> folders, global::System.Collections.Generic.IDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay> groundOverlays)
		{
			// All five conversions run before the try block, so an exception in a later conversion
			// leaves earlier references outside the finally block.
			IntPtr native_styles = global::Android.Runtime.JavaDictionary<string, global::Com.Google.Maps.Android.Data.Kml.KmlStyle>.ToLocalJniHandle (styles);
			IntPtr native_styleMaps = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (styleMaps);
			IntPtr native_features = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark, global::Java.Lang.Object>.ToLocalJniHandle (features);
			IntPtr native_folders = global::Android.Runtime.JavaList<global::Com.Google.Maps.Android.Data.Kml.KmlContainer>.ToLocalJniHandle (folders);
			IntPtr native_groundOverlays = global::Android.Runtime.JavaDictionary<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay, global::Android.Gms.Maps.Model.GroundOverlay>.ToLocalJniHandle (groundOverlays);
			try {
				// Five slots, filled in the order of the descriptor's four HashMaps and one
				// ArrayList at position 3.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_styles);
				__args [1] = new JniArgumentValue (native_styleMaps);
				__args [2] = new JniArgumentValue (native_features);
				// Slot 3 must hold the list handle, because the descriptor expects an ArrayList
				// there and HashMaps in the other four slots.
				__args [3] = new JniArgumentValue (native_folders);
				__args [4] = new JniArgumentValue (native_groundOverlays);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("storeData.(Ljava/util/HashMap;Ljava/util/HashMap;Ljava/util/HashMap;Ljava/util/ArrayList;Ljava/util/HashMap;)V", this, __args);
			} finally {
				// Deletes all five temporary references. A single call would otherwise leave five
				// entries in the thread's local-reference table.
				JNIEnv.DeleteLocalRef (native_styles);
				JNIEnv.DeleteLocalRef (native_styleMaps);
				JNIEnv.DeleteLocalRef (native_features);
				JNIEnv.DeleteLocalRef (native_folders);
				JNIEnv.DeleteLocalRef (native_groundOverlays);
				// Keeps the five source collections reachable until their Java counterparts have
				// been used and freed.
				global::System.GC.KeepAlive (styles);
				global::System.GC.KeepAlive (styleMaps);
				global::System.GC.KeepAlive (features);
				global::System.GC.KeepAlive (folders);
				global::System.GC.KeepAlive (groundOverlays);
			}
		}
	}
}
