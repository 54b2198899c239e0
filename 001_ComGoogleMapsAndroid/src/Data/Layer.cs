/*
 * Exposes the Java maps-utility Layer class to C# as an abstract peer whose members forward each
 * call across JNI to the Java object behind Handle. Each Java method is backed by three things: a
 * cached method ID and a managed wrapper for outbound calls, an n_ static that Java invokes when a
 * C# subclass overrides the member, and a Get…Handler that builds the delegate for that n_ method
 * on first use. Subclasses must implement AddLayerToMap. Feature clicks reach C# in one of two
 * ways: through a Java listener wrapped by IOnFeatureClickListenerInvoker, or through the
 * FeatureClick event, which installs an implementor peer that raises the event.
 */
using System;
using Android.Runtime;
using Android.Gms.Maps;
using Java.Lang;
using Com.Google.Maps.Android.Data.Geojson;

namespace Com.Google.Maps.Android.Data
{
	/// <summary>
	/// Managed peer of an existing Java class. DoNotGenerateAcw keeps the build from emitting a
	/// Java wrapper for Layer itself, so the library's own com/google/maps/android/data/Layer is
	/// used as is.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("com/google/maps/android/data/Layer", DoNotGenerateAcw=true)]
	public abstract class Layer : global::Java.Lang.Object {
		/// <summary>
		/// Built once per type and resolves the Java class by its JNI name. class_ref,
		/// JniPeerMembers and instance creation all depend on it, so this string must match the
		/// Java class exactly or every method lookup fails.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/maps/android/data/Layer", typeof (Layer));

		/// <summary>
		/// Raw JNI handle of the Java Layer class. It is the class argument for every GetMethodID
		/// lookup below and the target class of every nonvirtual call.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hidden from debuggers and IntelliSense. It hands the runtime the per-type member table
		/// above, so instance creation and lookups use Layer's Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class whose own implementation is called when the managed runtime type differs from
		/// ThresholdType. Each wrapper then uses CallNonvirtual… against this class instead of a
		/// normal virtual dispatch.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each wrapper compares this with GetType(). If they are equal, the Java call dispatches
		/// virtually. If they differ, the object is a managed subclass whose overrides are
		/// registered with Java. A virtual call from a base accessor would then land back in the
		/// managed override through an n_ callback and recurse, so the nonvirtual path is taken
		/// instead.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return typeof (Layer); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, such as one Java hands to managed code.
		/// transfer decides whether this peer takes over, copies or leaves the incoming reference.
		/// </summary>
		protected Layer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.RegisterAttribute(".ctor", "()V", "")]
		public unsafe Layer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the peer is already attached, as when the Java side created
			// the object first. Creating a second Java instance here would leave that first one
			// detached from this peer.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passing the runtime type rather than typeof(Layer) lets a managed subclass get an
			// instance of its own Java wrapper class. Layer is abstract, so a plain Layer never
			// reaches this line.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// TransferLocalRef gives this peer ownership of the local reference from
			// StartCreateInstance. The handle must be set first because FinishCreateInstance runs
			// the Java no-argument constructor on it.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for n_GetContainers. It stays null until the runtime first asks for the
		/// handler while registering a managed override of getContainers.
		/// </summary>
		static Delegate cb_getContainers;
#pragma warning disable 0169
		/// <summary>
		/// The RegisterAttribute on Containers names this method as a string, and the runtime finds
		/// it by that name when it binds a managed subclass to Java. Renaming either side breaks
		/// the link silently at compile time.
		/// </summary>
		static Delegate GetGetContainersHandler ()
		{
			if (cb_getContainers == null)
				cb_getContainers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetContainers);
			return cb_getContainers;
		}

		/// <summary>
		/// Entry point Java calls for getContainers on a managed subclass. DoNotTransfer is used
		/// because the JNI caller still owns native__this. ToLocalJniHandle returns a fresh local
		/// reference for Java to own, separate from the one the managed result keeps.
		/// </summary>
		static IntPtr n_GetContainers (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Containers);
		}
#pragma warning restore 0169

		/// <summary>
		/// JNI method ID looked up on first use and then shared by every instance through the
		/// static field. IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		static IntPtr id_getContainers;
		/// <summary>
		/// Returns the Java Iterable wrapped as IIterable. TransferLocalRef lets the wrapper take
		/// over the local reference CallObjectMethod produced, so repeated reads do not pile up
		/// local references. Element types are not checked on the managed side.
		/// </summary>
		public virtual unsafe global::Java.Lang.IIterable Containers {
			[global::Android.Runtime.RegisterAttribute ("getContainers", "()Ljava/lang/Iterable;", "GetGetContainersHandler")]
			get {
				if (id_getContainers == IntPtr.Zero)
					id_getContainers = JNIEnv.GetMethodID (class_ref, "getContainers", "()Ljava/lang/Iterable;");
				// Dispatch rule shared by all wrappers in this class: the exact Layer type calls
				// virtually, and any subclass calls Layer's own Java implementation through
				// ThresholdClass.
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getContainers), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getContainers), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDefaultLineStringStyle;
#pragma warning disable 0169
		static Delegate GetGetDefaultLineStringStyleHandler ()
		{
			if (cb_getDefaultLineStringStyle == null)
				cb_getDefaultLineStringStyle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDefaultLineStringStyle);
			return cb_getDefaultLineStringStyle;
		}

		/// <summary>
		/// Same shape as n_GetContainers. It reads the possibly overridden managed
		/// DefaultLineStringStyle and hands Java a new local reference to it.
		/// </summary>
		static IntPtr n_GetDefaultLineStringStyle (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DefaultLineStringStyle);
		}
#pragma warning restore 0169

		static IntPtr id_getDefaultLineStringStyle;
		/// <summary>
		/// Wraps the Java object that getDefaultLineStringStyle returns. No copy or managed cache
		/// is kept; each read makes a new JNI call.
		/// </summary>
		public virtual unsafe global::Com.Google.Maps.Android.Data.Geojson.GeoJsonLineStringStyle DefaultLineStringStyle {
			[global::Android.Runtime.RegisterAttribute ("getDefaultLineStringStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonLineStringStyle;", "GetGetDefaultLineStringStyleHandler")]
			get {
				if (id_getDefaultLineStringStyle == IntPtr.Zero)
					id_getDefaultLineStringStyle = JNIEnv.GetMethodID (class_ref, "getDefaultLineStringStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonLineStringStyle;");
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonLineStringStyle> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getDefaultLineStringStyle), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonLineStringStyle> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getDefaultLineStringStyle), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDefaultPointStyle;
#pragma warning disable 0169
		static Delegate GetGetDefaultPointStyleHandler ()
		{
			if (cb_getDefaultPointStyle == null)
				cb_getDefaultPointStyle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDefaultPointStyle);
			return cb_getDefaultPointStyle;
		}

		static IntPtr n_GetDefaultPointStyle (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DefaultPointStyle);
		}
#pragma warning restore 0169

		static IntPtr id_getDefaultPointStyle;
		/// <summary>
		/// Same pattern as DefaultLineStringStyle, returning the point style object as a
		/// GeoJsonPointStyle peer.
		/// </summary>
		public virtual unsafe global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle DefaultPointStyle {
			[global::Android.Runtime.RegisterAttribute ("getDefaultPointStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonPointStyle;", "GetGetDefaultPointStyleHandler")]
			get {
				if (id_getDefaultPointStyle == IntPtr.Zero)
					id_getDefaultPointStyle = JNIEnv.GetMethodID (class_ref, "getDefaultPointStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonPointStyle;");
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getDefaultPointStyle), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getDefaultPointStyle), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDefaultPolygonStyle;
#pragma warning disable 0169
		static Delegate GetGetDefaultPolygonStyleHandler ()
		{
			if (cb_getDefaultPolygonStyle == null)
				cb_getDefaultPolygonStyle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDefaultPolygonStyle);
			return cb_getDefaultPolygonStyle;
		}

		static IntPtr n_GetDefaultPolygonStyle (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DefaultPolygonStyle);
		}
#pragma warning restore 0169

		static IntPtr id_getDefaultPolygonStyle;
		/// <summary>
		/// Same pattern again for the polygon style. Each getter uses its own cached method ID, so
		/// a lookup for one does not cover the others.
		/// </summary>
		public virtual unsafe global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPolygonStyle DefaultPolygonStyle {
			[global::Android.Runtime.RegisterAttribute ("getDefaultPolygonStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonPolygonStyle;", "GetGetDefaultPolygonStyleHandler")]
			get {
				if (id_getDefaultPolygonStyle == IntPtr.Zero)
					id_getDefaultPolygonStyle = JNIEnv.GetMethodID (class_ref, "getDefaultPolygonStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonPolygonStyle;");
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPolygonStyle> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getDefaultPolygonStyle), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPolygonStyle> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getDefaultPolygonStyle), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getFeatures;
#pragma warning disable 0169
		static Delegate GetGetFeaturesHandler ()
		{
			if (cb_getFeatures == null)
				cb_getFeatures = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFeatures);
			return cb_getFeatures;
		}

		static IntPtr n_GetFeatures (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Features);
		}
#pragma warning restore 0169

		static IntPtr id_getFeatures;
		/// <summary>
		/// Returns whatever Iterable the Java getFeatures method produces, wrapped as IIterable.
		/// The caller must cast elements to Feature itself.
		/// </summary>
		public virtual unsafe global::Java.Lang.IIterable Features {
			[global::Android.Runtime.RegisterAttribute ("getFeatures", "()Ljava/lang/Iterable;", "GetGetFeaturesHandler")]
			get {
				if (id_getFeatures == IntPtr.Zero)
					id_getFeatures = JNIEnv.GetMethodID (class_ref, "getFeatures", "()Ljava/lang/Iterable;");
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getFeatures), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getFeatures), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getGroundOverlays;
#pragma warning disable 0169
		static Delegate GetGetGroundOverlaysHandler ()
		{
			if (cb_getGroundOverlays == null)
				cb_getGroundOverlays = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetGroundOverlays);
			return cb_getGroundOverlays;
		}

		static IntPtr n_GetGroundOverlays (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GroundOverlays);
		}
#pragma warning restore 0169

		static IntPtr id_getGroundOverlays;
		/// <summary>
		/// Ground overlays come back the same way as Features and Containers: a Java Iterable in an
		/// IIterable wrapper, read anew on every access.
		/// </summary>
		public virtual unsafe global::Java.Lang.IIterable GroundOverlays {
			[global::Android.Runtime.RegisterAttribute ("getGroundOverlays", "()Ljava/lang/Iterable;", "GetGetGroundOverlaysHandler")]
			get {
				if (id_getGroundOverlays == IntPtr.Zero)
					id_getGroundOverlays = JNIEnv.GetMethodID (class_ref, "getGroundOverlays", "()Ljava/lang/Iterable;");
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getGroundOverlays), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getGroundOverlays), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_hasContainers;
#pragma warning disable 0169
		static Delegate GetHasContainersHandler ()
		{
			if (cb_hasContainers == null)
				cb_hasContainers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasContainers);
			return cb_hasContainers;
		}

		/// <summary>
		/// Booleans cross JNI by value, so this callback needs no ToLocalJniHandle, unlike the
		/// object-returning callbacks above.
		/// </summary>
		static bool n_HasContainers (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HasContainers;
		}
#pragma warning restore 0169

		static IntPtr id_hasContainers;
		/// <summary>
		/// CallBooleanMethod returns the Java result directly as bool. No peer is created and no
		/// reference needs releasing.
		/// </summary>
		public virtual unsafe bool HasContainers {
			[global::Android.Runtime.RegisterAttribute ("hasContainers", "()Z", "GetHasContainersHandler")]
			get {
				if (id_hasContainers == IntPtr.Zero)
					id_hasContainers = JNIEnv.GetMethodID (class_ref, "hasContainers", "()Z");
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_hasContainers);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_hasContainers);
			}
		}

		static Delegate cb_hasFeatures;
#pragma warning disable 0169
		static Delegate GetHasFeaturesHandler ()
		{
			if (cb_hasFeatures == null)
				cb_hasFeatures = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasFeatures);
			return cb_hasFeatures;
		}

		static bool n_HasFeatures (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HasFeatures;
		}
#pragma warning restore 0169

		static IntPtr id_hasFeatures;
		/// <summary>
		/// Protected, unlike HasContainers, so only subclasses can query it from C#. Java can still
		/// reach a managed override through n_HasFeatures.
		/// </summary>
		protected virtual unsafe bool HasFeatures {
			[global::Android.Runtime.RegisterAttribute ("hasFeatures", "()Z", "GetHasFeaturesHandler")]
			get {
				if (id_hasFeatures == IntPtr.Zero)
					id_hasFeatures = JNIEnv.GetMethodID (class_ref, "hasFeatures", "()Z");
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_hasFeatures);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_hasFeatures);
			}
		}

		static Delegate cb_isLayerOnMap;
#pragma warning disable 0169
		static Delegate GetIsLayerOnMapHandler ()
		{
			if (cb_isLayerOnMap == null)
				cb_isLayerOnMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsLayerOnMap);
			return cb_isLayerOnMap;
		}

		static bool n_IsLayerOnMap (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsLayerOnMap;
		}
#pragma warning restore 0169

		static IntPtr id_isLayerOnMap;
		/// <summary>
		/// Reads the Java state on every access. The managed peer stores nothing, so the value
		/// reflects the latest addLayerToMap or removeLayerFromMap on the Java side.
		/// </summary>
		public virtual unsafe bool IsLayerOnMap {
			[global::Android.Runtime.RegisterAttribute ("isLayerOnMap", "()Z", "GetIsLayerOnMapHandler")]
			get {
				if (id_isLayerOnMap == IntPtr.Zero)
					id_isLayerOnMap = JNIEnv.GetMethodID (class_ref, "isLayerOnMap", "()Z");
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isLayerOnMap);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_isLayerOnMap);
			}
		}

		static Delegate cb_getMap;
#pragma warning disable 0169
		static Delegate GetGetMapHandler ()
		{
			if (cb_getMap == null)
				cb_getMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMap);
			return cb_getMap;
		}

		/// <summary>
		/// Java calls this for getMap on a managed subclass. The map peer from the managed getter
		/// is returned as a new local reference.
		/// </summary>
		static IntPtr n_GetMap (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Map);
		}
#pragma warning restore 0169

		static Delegate cb_setMap_Lcom_google_android_gms_maps_GoogleMap_;
#pragma warning disable 0169
		static Delegate GetSetMap_Lcom_google_android_gms_maps_GoogleMap_Handler ()
		{
			if (cb_setMap_Lcom_google_android_gms_maps_GoogleMap_ == null)
				cb_setMap_Lcom_google_android_gms_maps_GoogleMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMap_Lcom_google_android_gms_maps_GoogleMap_);
			return cb_setMap_Lcom_google_android_gms_maps_GoogleMap_;
		}

		/// <summary>
		/// Java passes the new map as a borrowed reference. Both the map and native__this are
		/// wrapped with DoNotTransfer, then the managed Map setter runs, which may be a subclass
		/// override.
		/// </summary>
		static void n_SetMap_Lcom_google_android_gms_maps_GoogleMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_map)
		{
			global::Com.Google.Maps.Android.Data.Layer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Maps.GoogleMap map = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.GoogleMap> (native_map, JniHandleOwnership.DoNotTransfer);
			__this.Map = map;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter and setter IDs are cached separately, and each is looked up only when that
		/// accessor first runs.
		/// </summary>
		static IntPtr id_getMap;
		static IntPtr id_setMap_Lcom_google_android_gms_maps_GoogleMap_;
		/// <summary>
		/// Map is the GoogleMap the Java Layer reports. Setting it only forwards the value to
		/// Java's setMap; whether the layer is then redrawn is up to the Java implementation.
		/// </summary>
		public virtual unsafe global::Android.Gms.Maps.GoogleMap Map {
			[global::Android.Runtime.RegisterAttribute ("getMap", "()Lcom/google/android/gms/maps/GoogleMap;", "GetGetMapHandler")]
			get {
				if (id_getMap == IntPtr.Zero)
					id_getMap = JNIEnv.GetMethodID (class_ref, "getMap", "()Lcom/google/android/gms/maps/GoogleMap;");
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.GoogleMap> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getMap), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.GoogleMap> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getMap), JniHandleOwnership.TransferLocalRef);
			}

			[global::Android.Runtime.RegisterAttribute ("setMap", "(Lcom/google/android/gms/maps/GoogleMap;)V", "GetSetMap_Lcom_google_android_gms_maps_GoogleMap_Handler")]
			set {
				if (id_setMap_Lcom_google_android_gms_maps_GoogleMap_ == IntPtr.Zero)
					id_setMap_Lcom_google_android_gms_maps_GoogleMap_ = JNIEnv.GetMethodID (class_ref, "setMap", "(Lcom/google/android/gms/maps/GoogleMap;)V");
				// A single JNI argument is built on the stack for this call only. A null map
				// becomes IntPtr.Zero, which Java receives as null, so null is forwarded rather
				// than rejected here.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setMap_Lcom_google_android_gms_maps_GoogleMap_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_setMap_Lcom_google_android_gms_maps_GoogleMap_, __args);
				// Keeps the managed map wrapper reachable until the JNI call returns. Without it
				// the GC could finalize value mid-call and release the handle Java is still
				// reading.
				GC.KeepAlive (value);
			}
		}

		static Delegate cb_addFeature_Lcom_google_maps_android_data_Feature_;
#pragma warning disable 0169
		static Delegate GetAddFeature_Lcom_google_maps_android_data_Feature_Handler ()
		{
			if (cb_addFeature_Lcom_google_maps_android_data_Feature_ == null)
				cb_addFeature_Lcom_google_maps_android_data_Feature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddFeature_Lcom_google_maps_android_data_Feature_);
			return cb_addFeature_Lcom_google_maps_android_data_Feature_;
		}

		static void n_AddFeature_Lcom_google_maps_android_data_Feature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
		{
			global::Com.Google.Maps.Android.Data.Layer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Feature feature = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (native_feature, JniHandleOwnership.DoNotTransfer);
			__this.AddFeature (feature);
		}
#pragma warning restore 0169

		static IntPtr id_addFeature_Lcom_google_maps_android_data_Feature_;
		/// <summary>
		/// Protected, so only subclasses add features from C#. The Feature's handle goes to Java,
		/// and GC.KeepAlive holds the managed wrapper until the call is done; a null feature is
		/// passed on as Java null.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("addFeature", "(Lcom/google/maps/android/data/Feature;)V", "GetAddFeature_Lcom_google_maps_android_data_Feature_Handler")]
		protected virtual unsafe void AddFeature (global::Com.Google.Maps.Android.Data.Feature feature)
		{
			if (id_addFeature_Lcom_google_maps_android_data_Feature_ == IntPtr.Zero)
				id_addFeature_Lcom_google_maps_android_data_Feature_ = JNIEnv.GetMethodID (class_ref, "addFeature", "(Lcom/google/maps/android/data/Feature;)V");
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (feature == null ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_addFeature_Lcom_google_maps_android_data_Feature_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_addFeature_Lcom_google_maps_android_data_Feature_, __args);
			GC.KeepAlive (feature);
		}

		static Delegate cb_addGeoJsonToMap;
#pragma warning disable 0169
		static Delegate GetAddGeoJsonToMapHandler ()
		{
			if (cb_addGeoJsonToMap == null)
				cb_addGeoJsonToMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_AddGeoJsonToMap);
			return cb_addGeoJsonToMap;
		}

		static void n_AddGeoJsonToMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AddGeoJsonToMap ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Takes no arguments and returns nothing, so the call needs only the cached method ID and
		/// the usual dispatch check.
		/// </summary>
		static IntPtr id_addGeoJsonToMap;
		[global::Android.Runtime.RegisterAttribute ("addGeoJsonToMap", "()V", "GetAddGeoJsonToMapHandler")]
		protected virtual unsafe void AddGeoJsonToMap ()
		{
			if (id_addGeoJsonToMap == IntPtr.Zero)
				id_addGeoJsonToMap = JNIEnv.GetMethodID (class_ref, "addGeoJsonToMap", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_addGeoJsonToMap);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_addGeoJsonToMap);
		}

		static Delegate cb_addKMLToMap;
#pragma warning disable 0169
		static Delegate GetAddKMLToMapHandler ()
		{
			if (cb_addKMLToMap == null)
				cb_addKMLToMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_AddKMLToMap);
			return cb_addKMLToMap;
		}

		static void n_AddKMLToMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AddKMLToMap ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Same shape as AddGeoJsonToMap, invoking the Java addKMLToMap on this layer.
		/// </summary>
		static IntPtr id_addKMLToMap;
		[global::Android.Runtime.RegisterAttribute ("addKMLToMap", "()V", "GetAddKMLToMapHandler")]
		protected virtual unsafe void AddKMLToMap ()
		{
			if (id_addKMLToMap == IntPtr.Zero)
				id_addKMLToMap = JNIEnv.GetMethodID (class_ref, "addKMLToMap", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_addKMLToMap);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_addKMLToMap);
		}

		static Delegate cb_addLayerToMap;
#pragma warning disable 0169
		static Delegate GetAddLayerToMapHandler ()
		{
			if (cb_addLayerToMap == null)
				cb_addLayerToMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_AddLayerToMap);
			return cb_addLayerToMap;
		}

		static void n_AddLayerToMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AddLayerToMap ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Has no managed body, so every C# subclass must supply one. Java reaches that
		/// implementation through n_AddLayerToMap, because the Java method is registered with
		/// GetAddLayerToMapHandler.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("addLayerToMap", "()V", "GetAddLayerToMapHandler")]
		public abstract void AddLayerToMap ();

		static Delegate cb_getContainerFeature_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetGetContainerFeature_Ljava_lang_Object_Handler ()
		{
			if (cb_getContainerFeature_Ljava_lang_Object_ == null)
				cb_getContainerFeature_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetContainerFeature_Ljava_lang_Object_);
			return cb_getContainerFeature_Ljava_lang_Object_;
		}

		/// <summary>
		/// mapObject arrives as a plain java.lang.Object and is wrapped as Java.Lang.Object, so any
		/// map object type passes through. The Feature result goes back to Java as a new local
		/// reference.
		/// </summary>
		static IntPtr n_GetContainerFeature_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mapObject)
		{
			global::Com.Google.Maps.Android.Data.Layer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object mapObject = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_mapObject, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetContainerFeature (mapObject));
		}
#pragma warning restore 0169

		static IntPtr id_getContainerFeature_Ljava_lang_Object_;
		/// <summary>
		/// Sends mapObject to Java's getContainerFeature and wraps the Feature it returns. The
		/// result is read into __ret before KeepAlive so the argument stays valid for the whole
		/// call.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("getContainerFeature", "(Ljava/lang/Object;)Lcom/google/maps/android/data/Feature;", "GetGetContainerFeature_Ljava_lang_Object_Handler")]
		public virtual unsafe global::Com.Google.Maps.Android.Data.Feature GetContainerFeature (global::Java.Lang.Object mapObject)
		{
			if (id_getContainerFeature_Ljava_lang_Object_ == IntPtr.Zero)
				id_getContainerFeature_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "getContainerFeature", "(Ljava/lang/Object;)Lcom/google/maps/android/data/Feature;");
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (mapObject == null ? IntPtr.Zero : ((global::Java.Lang.Object) mapObject).Handle);
			global::Com.Google.Maps.Android.Data.Feature __ret;
			if (((object) this).GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getContainerFeature_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getContainerFeature_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
			GC.KeepAlive (mapObject);
			return __ret;
		}

		static Delegate cb_getFeature_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetGetFeature_Ljava_lang_Object_Handler ()
		{
			if (cb_getFeature_Ljava_lang_Object_ == null)
				cb_getFeature_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetFeature_Ljava_lang_Object_);
			return cb_getFeature_Ljava_lang_Object_;
		}

		static IntPtr n_GetFeature_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mapObject)
		{
			global::Com.Google.Maps.Android.Data.Layer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object mapObject = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_mapObject, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetFeature (mapObject));
		}
#pragma warning restore 0169

		/// <summary>
		/// Same call shape as GetContainerFeature but targets the Java getFeature method, with its
		/// own cached method ID.
		/// </summary>
		static IntPtr id_getFeature_Ljava_lang_Object_;
		[global::Android.Runtime.RegisterAttribute ("getFeature", "(Ljava/lang/Object;)Lcom/google/maps/android/data/Feature;", "GetGetFeature_Ljava_lang_Object_Handler")]
		public virtual unsafe global::Com.Google.Maps.Android.Data.Feature GetFeature (global::Java.Lang.Object mapObject)
		{
			if (id_getFeature_Ljava_lang_Object_ == IntPtr.Zero)
				id_getFeature_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "getFeature", "(Ljava/lang/Object;)Lcom/google/maps/android/data/Feature;");
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (mapObject == null ? IntPtr.Zero : ((global::Java.Lang.Object) mapObject).Handle);
			global::Com.Google.Maps.Android.Data.Feature __ret;
			if (((object) this).GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getFeature_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_getFeature_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
			GC.KeepAlive (mapObject);
			return __ret;
		}

		static Delegate cb_removeFeature_Lcom_google_maps_android_data_Feature_;
#pragma warning disable 0169
		static Delegate GetRemoveFeature_Lcom_google_maps_android_data_Feature_Handler ()
		{
			if (cb_removeFeature_Lcom_google_maps_android_data_Feature_ == null)
				cb_removeFeature_Lcom_google_maps_android_data_Feature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveFeature_Lcom_google_maps_android_data_Feature_);
			return cb_removeFeature_Lcom_google_maps_android_data_Feature_;
		}

		static void n_RemoveFeature_Lcom_google_maps_android_data_Feature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
		{
			global::Com.Google.Maps.Android.Data.Layer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Feature feature = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (native_feature, JniHandleOwnership.DoNotTransfer);
			__this.RemoveFeature (feature);
		}
#pragma warning restore 0169

		static IntPtr id_removeFeature_Lcom_google_maps_android_data_Feature_;
		/// <summary>
		/// Protected counterpart of AddFeature that forwards to Java's removeFeature. The feature
		/// wrapper is kept alive across the call, and null is sent as Java null.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("removeFeature", "(Lcom/google/maps/android/data/Feature;)V", "GetRemoveFeature_Lcom_google_maps_android_data_Feature_Handler")]
		protected virtual unsafe void RemoveFeature (global::Com.Google.Maps.Android.Data.Feature feature)
		{
			if (id_removeFeature_Lcom_google_maps_android_data_Feature_ == IntPtr.Zero)
				id_removeFeature_Lcom_google_maps_android_data_Feature_ = JNIEnv.GetMethodID (class_ref, "removeFeature", "(Lcom/google/maps/android/data/Feature;)V");
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (feature == null ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_removeFeature_Lcom_google_maps_android_data_Feature_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_removeFeature_Lcom_google_maps_android_data_Feature_, __args);
			GC.KeepAlive (feature);
		}

		static Delegate cb_removeLayerFromMap;
#pragma warning disable 0169
		static Delegate GetRemoveLayerFromMapHandler ()
		{
			if (cb_removeLayerFromMap == null)
				cb_removeLayerFromMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RemoveLayerFromMap);
			return cb_removeLayerFromMap;
		}

		static void n_RemoveLayerFromMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RemoveLayerFromMap ();
		}
#pragma warning restore 0169

		static IntPtr id_removeLayerFromMap;
		/// <summary>
		/// Forwards to Java's removeLayerFromMap. Afterwards IsLayerOnMap reports whatever the Java
		/// side now holds.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("removeLayerFromMap", "()V", "GetRemoveLayerFromMapHandler")]
		public virtual unsafe void RemoveLayerFromMap ()
		{
			if (id_removeLayerFromMap == IntPtr.Zero)
				id_removeLayerFromMap = JNIEnv.GetMethodID (class_ref, "removeLayerFromMap", "()V");
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_removeLayerFromMap);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_removeLayerFromMap);
		}

		static Delegate cb_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_;
#pragma warning disable 0169
		static Delegate GetSetOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_Handler ()
		{
			if (cb_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_ == null)
				cb_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_);
			return cb_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_;
		}

		/// <summary>
		/// The Java listener is wrapped as IOnFeatureClickListener. If it has no managed peer yet,
		/// the interface's Register attribute points GetObject to IOnFeatureClickListenerInvoker to
		/// build one.
		/// </summary>
		static void n_SetOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Google.Maps.Android.Data.Layer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListener listener = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnFeatureClickListener (listener);
		}
#pragma warning restore 0169

		static IntPtr id_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_;
		/// <summary>
		/// The FeatureClick event also installs its implementor through this method, so a direct
		/// call and event subscriptions act on the same Java setOnFeatureClickListener. Null is
		/// sent as Java null.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("setOnFeatureClickListener", "(Lcom/google/maps/android/data/Layer$OnFeatureClickListener;)V", "GetSetOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_Handler")]
		public virtual unsafe void SetOnFeatureClickListener (global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListener listener)
		{
			if (id_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_ == IntPtr.Zero)
				id_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnFeatureClickListener", "(Lcom/google/maps/android/data/Layer$OnFeatureClickListener;)V");
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_setOnFeatureClickListener_Lcom_google_maps_android_data_Layer_OnFeatureClickListener_, __args);
			GC.KeepAlive (listener);
		}

		static Delegate cb_storeRenderer_Lcom_google_maps_android_data_Renderer_;
#pragma warning disable 0169
		static Delegate GetStoreRenderer_Lcom_google_maps_android_data_Renderer_Handler ()
		{
			if (cb_storeRenderer_Lcom_google_maps_android_data_Renderer_ == null)
				cb_storeRenderer_Lcom_google_maps_android_data_Renderer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_StoreRenderer_Lcom_google_maps_android_data_Renderer_);
			return cb_storeRenderer_Lcom_google_maps_android_data_Renderer_;
		}

		static void n_StoreRenderer_Lcom_google_maps_android_data_Renderer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_renderer)
		{
			global::Com.Google.Maps.Android.Data.Layer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Renderer renderer = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Renderer> (native_renderer, JniHandleOwnership.DoNotTransfer);
			__this.StoreRenderer (renderer);
		}
#pragma warning restore 0169

		static IntPtr id_storeRenderer_Lcom_google_maps_android_data_Renderer_;
		/// <summary>
		/// Passes the renderer's handle to Java's storeRenderer. A null renderer becomes
		/// IntPtr.Zero, and the wrapper is kept alive until the call returns.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("storeRenderer", "(Lcom/google/maps/android/data/Renderer;)V", "GetStoreRenderer_Lcom_google_maps_android_data_Renderer_Handler")]
		protected virtual unsafe void StoreRenderer (global::Com.Google.Maps.Android.Data.Renderer renderer)
		{
			if (id_storeRenderer_Lcom_google_maps_android_data_Renderer_ == IntPtr.Zero)
				id_storeRenderer_Lcom_google_maps_android_data_Renderer_ = JNIEnv.GetMethodID (class_ref, "storeRenderer", "(Lcom/google/maps/android/data/Renderer;)V");
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (renderer == null ? IntPtr.Zero : renderer.Handle);
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_storeRenderer_Lcom_google_maps_android_data_Renderer_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, id_storeRenderer_Lcom_google_maps_android_data_Renderer_, __args);
			GC.KeepAlive (renderer);
		}

		/// <summary>
		/// Wraps a Java object that implements OnFeatureClickListener so C# can call it through
		/// IOnFeatureClickListener. GetObject uses this type when Java hands over a listener with
		/// no managed peer.
		/// </summary>
		[global::Android.Runtime.Register ("com/google/maps/android/data/Layer$OnFeatureClickListener", DoNotGenerateAcw=true)]
		internal class IOnFeatureClickListenerInvoker : global::Java.Lang.Object, IOnFeatureClickListener {

			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/google/maps/android/data/Layer$OnFeatureClickListener", typeof (IOnFeatureClickListenerInvoker));

			/// <summary>
			/// Handle of the interface type itself, used only by Validate to check incoming
			/// handles. It is distinct from the per-instance class_ref below.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Inside this type, class_ref resolves to the instance field (the wrapped object's
			/// concrete Java class), not the outer static Layer class_ref.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return typeof (IOnFeatureClickListenerInvoker); }
			}

			/// <summary>
			/// Global reference to the concrete Java class of the wrapped object. It is created in
			/// the constructor and freed in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the existing peer for the handle when there is one, otherwise a new wrapper
			/// built per the interface's registration.
			/// </summary>
			public static IOnFeatureClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnFeatureClickListener> (handle, transfer);
			}

			/// <summary>
			/// Runs while the base-constructor arguments are evaluated, before any handle is
			/// stored. A handle of the wrong class throws InvalidCastException naming its actual
			/// Java class, so base construction never happens.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.data.Layer.OnFeatureClickListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference, then sets it to zero so a second Dispose does
			/// not delete it twice. Base disposal runs last, after the field is cleared.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IOnFeatureClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference. It is promoted to a global one so it
				// outlives the current JNI frame, and the local is deleted so it does not hold a
				// local-reference slot.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onFeatureClick_Lcom_google_maps_android_data_Feature_;
#pragma warning disable 0169
			static Delegate GetOnFeatureClick_Lcom_google_maps_android_data_Feature_Handler ()
			{
				if (cb_onFeatureClick_Lcom_google_maps_android_data_Feature_ == null)
					cb_onFeatureClick_Lcom_google_maps_android_data_Feature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnFeatureClick_Lcom_google_maps_android_data_Feature_);
				return cb_onFeatureClick_Lcom_google_maps_android_data_Feature_;
			}

			/// <summary>
			/// Called by Java on a managed implementation of the listener. It finds the managed
			/// peer and forwards the clicked Feature to its OnFeatureClick.
			/// </summary>
			static void n_OnFeatureClick_Lcom_google_maps_android_data_Feature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListener __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Google.Maps.Android.Data.Feature p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnFeatureClick (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per instance rather than static because the lookup uses this instance's class_ref,
			/// which can differ from one wrapped object to the next.
			/// </summary>
			IntPtr id_onFeatureClick_Lcom_google_maps_android_data_Feature_;
			/// <summary>
			/// Always a plain virtual Java call to the wrapped object's onFeatureClick. A null
			/// feature is sent as Java null.
			/// </summary>
			public unsafe void OnFeatureClick (global::Com.Google.Maps.Android.Data.Feature p0)
			{
				if (id_onFeatureClick_Lcom_google_maps_android_data_Feature_ == IntPtr.Zero)
					id_onFeatureClick_Lcom_google_maps_android_data_Feature_ = JNIEnv.GetMethodID (class_ref, "onFeatureClick", "(Lcom/google/maps/android/data/Feature;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onFeatureClick_Lcom_google_maps_android_data_Feature_, __args);
			}

		}

		/// <summary>
		/// Managed view of the Java callback interface. The Register attribute names
		/// IOnFeatureClickListenerInvoker as the type used to wrap Java implementations.
		/// </summary>
		[global::Android.Runtime.Register ("com/google/maps/android/data/Layer$OnFeatureClickListener", "", "Com.Google.Maps.Android.Data.Layer/IOnFeatureClickListenerInvoker")]
		public interface IOnFeatureClickListener : IJavaObject {
			
			/// <summary>
			/// The connector string names the handler method and the invoker type that declares it,
			/// so a C# class implementing this interface can be called from Java through
			/// n_OnFeatureClick.
			/// </summary>
			[global::Android.Runtime.Register ("onFeatureClick", "(Lcom/google/maps/android/data/Feature;)V", "GetOnFeatureClick_Lcom_google_maps_android_data_Feature_Handler:Com.Google.Maps.Android.Data.Layer/IOnFeatureClickListenerInvoker, GoogleMapsUtility.Droid")]
			void OnFeatureClick (global::Com.Google.Maps.Android.Data.Feature p0);

		}
		
		/// <summary>
		/// Event data carrying the clicked Feature as P0. There is no setter, so handlers all see
		/// the value the listener received.
		/// </summary>
		public class FeatureClickEventArgs : global::System.EventArgs
		{
			public FeatureClickEventArgs (global::Com.Google.Maps.Android.Data.Feature p0)
			{
				this.p0 = p0;
			}

			global::Com.Google.Maps.Android.Data.Feature p0;
			public global::Com.Google.Maps.Android.Data.Feature P0 {
				get { return p0; }
			}
		}
		
		[global::Android.Runtime.Register ("mono/com/google/maps/android/data/Layer_OnFeatureClickListenerImplementor")]
		internal sealed class IOnFeatureClickListenerImplementor : global::Java.Lang.Object, IOnFeatureClickListener {
			/// <summary>
			/// The Layer passed at construction. It is reported as the event sender, so handlers
			/// see the Layer and not this implementor.
			/// </summary>
			object sender;

			/// <summary>
			/// Public multicast delegate. The FeatureClick accessors on Layer add and remove
			/// subscribers on it directly.
			/// </summary>
			public EventHandler<FeatureClickEventArgs> Handler;

			/// <summary>
			/// Creates the Java instance of the mono/… peer class. StartCreateInstance allocates
			/// it, and FinishCreateInstance runs its no-argument constructor. From then on Java can
			/// call OnFeatureClick here, and sender is stored right after.
			/// </summary>
			public IOnFeatureClickListenerImplementor (object sender)
				:
				base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/google/maps/android/data/Layer_OnFeatureClickListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle,
				                                                     "()V");
				this.sender = sender;
			}
#pragma warning disable 0169
			/// <summary>
			/// Handler is copied to a local first, so a removal on another thread between the null
			/// check and the call cannot raise NullReferenceException. With no handlers, the click
			/// is ignored.
			/// </summary>
			public void OnFeatureClick (global::Com.Google.Maps.Android.Data.Feature p0)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new FeatureClickEventArgs (p0));
			}

			/// <summary>
			/// Tells EventHelper whether the last handler is gone, which is the point where the
			/// Java listener gets cleared.
			/// </summary>
			internal static bool __IsEmpty (IOnFeatureClickListenerImplementor value)
			{
				return value.Handler == null;
			}
#pragma warning restore 0169
		}
		
		/// <summary>
		/// Weak, so the Layer alone does not keep the implementor alive. EventHelper reads it to
		/// reuse a still-live implementor for later subscriptions.
		/// </summary>
		global::System.WeakReference weak_implementor_SetOnFeatureClickListener;
		
		/// <summary>
		/// While the implementor is alive, all subscribers made through this event share it, and
		/// its Handler fans each click out to every subscriber.
		/// </summary>
		public event EventHandler<FeatureClickEventArgs> FeatureClick {
			add {
				// If the weak reference holds no live implementor, one is made by
				// __CreateIOnFeatureClickListenerImplementor and passed to
				// SetOnFeatureClickListener. Either way, value is then appended to its Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListener, global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListenerImplementor>(
						ref weak_implementor_SetOnFeatureClickListener,
						__CreateIOnFeatureClickListenerImplementor,
						SetOnFeatureClickListener,
						(__h) => ((global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListenerImplementor) __h).Handler += value);
			}
			remove {
				// Removes value from the implementor's Handler. Once __IsEmpty reports none left,
				// SetOnFeatureClickListener is called with null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListener, global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListenerImplementor>(
				        ref weak_implementor_SetOnFeatureClickListener,
						global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListenerImplementor.__IsEmpty,
				        (x) => SetOnFeatureClickListener (null),
						(__h) => ((global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListenerImplementor) __h).Handler -= value);
			}
		}

		/// <summary>
		/// Factory handed to EventHelper. It binds each new implementor to this Layer as the event
		/// sender.
		/// </summary>
		global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListenerImplementor
				__CreateIOnFeatureClickListenerImplementor ()
		{
			return new global::Com.Google.Maps.Android.Data.Layer.IOnFeatureClickListenerImplementor (this);
		}
	}
}
