/*
 * Wraps the Java map-style object for GeoJSON points so that C# code can read and set marker
 * options such as alpha, anchors, icon, title, snippet, visibility, z-index and rotation. Calls
 * from C# go to Java through the shared static _members table: each member passes a
 * "name.signature" id to an Invoke* call, which finds the Java method and runs it on this object's
 * handle. Calls from Java to C# take the other path: each cached cb_ delegate wraps an n_
 * callback, which looks up the managed peer and calls the matching virtual member, so a C#
 * subclass override takes effect when Java code calls it. The constructor must attach the Java
 * handle before any member is used.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data.Geojson
{
	[global::Android.Runtime.Register ("com/google/maps/android/data/geojson/GeoJsonPointStyle", DoNotGenerateAcw=true)]
	public class GeoJsonPointStyle : Style
	{
		/// <summary>
		/// The lookup table for every Java call in this class, keyed on the Java class name and
		/// this managed type. Each id string such as "getAlpha.()F" is the method name, a dot, then
		/// its JNI signature, and it is resolved against this table. Because the field is static,
		/// all instances share the same cached method ids.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/geojson/GeoJsonPointStyle", typeof (GeoJsonPointStyle));

		/// <summary>
		/// The getter passes the returned local reference to GetObject with TransferLocalRef, so
		/// the returned wrapper owns that reference and the caller must not release it. A null Java
		/// result comes back as null.
		/// </summary>
		public unsafe virtual global::Android.Gms.Maps.Model.BitmapDescriptor? Icon {
			[global::Android.Runtime.Register ("getIcon", "()Lcom/google/android/gms/maps/model/BitmapDescriptor;", "GetGetIconHandler")] get {
				const string __id = "getIcon.()Lcom/google/android/gms/maps/model/BitmapDescriptor;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.BitmapDescriptor>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setIcon", "(Lcom/google/android/gms/maps/model/BitmapDescriptor;)V", "GetSetIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_Handler")] set {
				const string __id = "setIcon.(Lcom/google/android/gms/maps/model/BitmapDescriptor;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null icon is sent as IntPtr.Zero, which Java receives as null. Any other
					// value is passed by its existing handle, not copied.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// This keeps the managed wrapper reachable until the Java call returns.
					// Otherwise the garbage collector could finalize it, and release its handle,
					// while Java is still using it.
					global::System.GC.KeepAlive (value);
				}
			}
		}
		/// <summary>
		/// The raw handle of the Java class that _members resolved, exposed to other code in the
		/// same assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Each cb_ field caches one callback delegate. It stays null until Java first asks for it
		/// through the matching Get…Handler method, which creates it once and returns the same
		/// instance on every later request.
		/// </summary>
		static Delegate? cb_getAlpha;

		static Delegate? cb_setAlpha_F;

		static Delegate? cb_getAnchorU;

		static Delegate? cb_getAnchorV;

		static Delegate? cb_isDraggable;

		static Delegate? cb_setDraggable_Z;

		static Delegate? cb_isFlat;

		static Delegate? cb_setFlat_Z;

		static Delegate? cb_getIcon;

		static Delegate? cb_setIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_;

		static Delegate? cb_getInfoWindowAnchorU;

		static Delegate? cb_getInfoWindowAnchorV;

		static Delegate? cb_getSnippet;

		static Delegate? cb_setSnippet_Ljava_lang_String_;

		static Delegate? cb_getTitle;

		static Delegate? cb_setTitle_Ljava_lang_String_;

		static Delegate? cb_isVisible;

		static Delegate? cb_setVisible_Z;

		static Delegate? cb_getZIndex;

		static Delegate? cb_setZIndex_F;

		static Delegate? cb_getGeometryType;

		static Delegate? cb_setAnchor_FF;

		static Delegate? cb_setInfoWindowAnchor_FF;

		static Delegate? cb_setRotation_F;

		static Delegate? cb_toMarkerOptions;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// The runtime reads this to find the method table for calls made on behalf of this
			// type.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// The runtime compares ThresholdClass and ThresholdType with the object's actual type.
			// For an instance of a managed subclass, a call that reaches this base class must run
			// the Java implementation directly. A virtual dispatch would route back into the C#
			// override and could loop forever.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. transfer says whether this wrapper takes over
		/// the given reference or only borrows it.
		/// </summary>
		protected GeoJsonPointStyle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java object of this class using its no-argument constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe GeoJsonPointStyle () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When Java itself started the construction, the base constructor has already attached
			// a handle, and creating a second Java object here would be wrong. So the method
			// returns early.
			if (Handle != IntPtr.Zero)
				return;

			try {
				const string __id = "()V";

				// GetType() is passed instead of this class so that a C# subclass gets an instance
				// of its own Java counterpart class.
				var __ret = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				// The handle must be stored before FinishCreateInstance runs, because that step
				// calls the Java constructor on this object. TransferLocalRef makes the wrapper
				// own the new reference.
				SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Java calls this handler, named in the Register attribute on the Alpha getter, when it
		/// needs a native entry point for a C# override. The _JniMarshal_PP_F delegate type matches
		/// a callback that takes the env and this pointers and returns a float.
		/// </summary>
		static Delegate GetGetAlphaHandler ()
		{
			if (cb_getAlpha == null)
				cb_getAlpha = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetAlpha);
			return cb_getAlpha;
		}

		/// <summary>
		/// The entry point Java calls for getAlpha on a C# subclass. DoNotTransfer is used because
		/// the JNI call frame owns native__this. The ! asserts that a managed peer exists for that
		/// handle.
		/// </summary>
		static float n_GetAlpha (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Alpha;
		}

		/// <summary>
		/// The PPF_V shape means env, this and one float argument, with a void return. This matches
		/// the "(F)V" signature of setAlpha.
		/// </summary>
		static Delegate GetSetAlpha_FHandler ()
		{
			if (cb_setAlpha_F == null)
				cb_setAlpha_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetAlpha_F);
			return cb_setAlpha_F;
		}

		static void n_SetAlpha_F (IntPtr jnienv, IntPtr native__this, float alpha)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Alpha = alpha;
		}

		/// <summary>
		/// Alpha is read and written through the Java getAlpha and setAlpha methods, so the value
		/// lives only on the Java object and no copy is kept here. InvokeVirtualSingleMethod is the
		/// float-returning variant, matching the F return type in "()F".
		/// </summary>
		public virtual unsafe float Alpha {
			[global::Android.Runtime.Register ("getAlpha", "()F", "GetGetAlphaHandler")] get
			{
				const string __id = "getAlpha.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setAlpha", "(F)V", "GetSetAlpha_FHandler")] set
			{
				const string __id = "setAlpha.(F)V";
				// One stack slot holds the single float argument. It is released when the setter
				// returns, so nothing needs cleanup.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// The handler for getAnchorU. Java has no setter to register here, because anchors are
		/// written only as a pair through SetAnchor.
		/// </summary>
		static Delegate GetGetAnchorUHandler ()
		{
			if (cb_getAnchorU == null)
				cb_getAnchorU = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetAnchorU);
			return cb_getAnchorU;
		}

		static float n_GetAnchorU (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AnchorU;
		}

		/// <summary>
		/// This property is read-only: the value changes only through SetAnchor(anchorU, anchorV).
		/// After SetAnchor(0.5f, 1f), this property returns 0.5f and AnchorV returns 1f, as long as
		/// the Java side stores the values unchanged.
		/// </summary>
		public virtual unsafe float AnchorU {
			[global::Android.Runtime.Register ("getAnchorU", "()F", "GetGetAnchorUHandler")] get
			{
				const string __id = "getAnchorU.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		static Delegate GetGetAnchorVHandler ()
		{
			if (cb_getAnchorV == null)
				cb_getAnchorV = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetAnchorV);
			return cb_getAnchorV;
		}

		static float n_GetAnchorV (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AnchorV;
		}

		/// <summary>
		/// The second half of the anchor pair. Like AnchorU, it is written only through SetAnchor.
		/// </summary>
		public virtual unsafe float AnchorV {
			[global::Android.Runtime.Register ("getAnchorV", "()F", "GetGetAnchorVHandler")] get
			{
				const string __id = "getAnchorV.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		/// <summary>
		/// The PP_Z shape returns a JNI boolean, matching the "()Z" signature of isDraggable.
		/// </summary>
		static Delegate GetIsDraggableHandler ()
		{
			if (cb_isDraggable == null)
				cb_isDraggable = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsDraggable);
			return cb_isDraggable;
		}

		/// <summary>
		/// The Java boolean converts to the C# bool that the override returns.
		/// </summary>
		static bool n_IsDraggable (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Draggable;
		}

		static Delegate GetSetDraggable_ZHandler ()
		{
			if (cb_setDraggable_Z == null)
				cb_setDraggable_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetDraggable_Z);
			return cb_setDraggable_Z;
		}

		static void n_SetDraggable_Z (IntPtr jnienv, IntPtr native__this, bool draggable)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Draggable = draggable;
		}

		/// <summary>
		/// This property maps to the Java isDraggable and setDraggable methods. Z in the signatures
		/// is the JNI boolean type.
		/// </summary>
		public virtual unsafe bool Draggable {
			[global::Android.Runtime.Register ("isDraggable", "()Z", "GetIsDraggableHandler")] get
			{
				const string __id = "isDraggable.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setDraggable", "(Z)V", "GetSetDraggable_ZHandler")] set
			{
				const string __id = "setDraggable.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetIsFlatHandler ()
		{
			if (cb_isFlat == null)
				cb_isFlat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsFlat);
			return cb_isFlat;
		}

		static bool n_IsFlat (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Flat;
		}

		static Delegate GetSetFlat_ZHandler ()
		{
			if (cb_setFlat_Z == null)
				cb_setFlat_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetFlat_Z);
			return cb_setFlat_Z;
		}

		static void n_SetFlat_Z (IntPtr jnienv, IntPtr native__this, bool flat)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Flat = flat;
		}

		/// <summary>
		/// Uses the same boolean getter and setter pattern as Draggable, mapped to Java isFlat and
		/// setFlat.
		/// </summary>
		public virtual unsafe bool Flat {
			[global::Android.Runtime.Register ("isFlat", "()Z", "GetIsFlatHandler")] get
			{
				const string __id = "isFlat.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setFlat", "(Z)V", "GetSetFlat_ZHandler")] set
			{
				const string __id = "setFlat.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// The PP_L shape returns an object reference, so the callback for getIcon returns a raw
		/// handle rather than a managed object.
		/// </summary>
		static Delegate GetGetIconHandler ()
		{
			if (cb_getIcon == null)
				cb_getIcon = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIcon);
			return cb_getIcon;
		}

		/// <summary>
		/// ToLocalJniHandle creates a new local reference for Java to own, so the managed Icon
		/// wrapper keeps its own reference. A null icon becomes a zero handle.
		/// </summary>
		static IntPtr n_GetIcon (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Icon);
		}

		static Delegate GetSetIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_Handler ()
		{
			if (cb_setIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_ == null)
				cb_setIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_);
			return cb_setIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_;
		}

		static void n_SetIcon_Lcom_google_android_gms_maps_model_BitmapDescriptor_ (IntPtr jnienv, IntPtr native__this, IntPtr native_bitmap)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer is used because Java still owns the argument reference. The wrapper
			// only borrows it for the call to the setter.
			global::Android.Gms.Maps.Model.BitmapDescriptor? bitmap = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.BitmapDescriptor> (native_bitmap, JniHandleOwnership.DoNotTransfer);
			__this.Icon = bitmap;
		}

		/// <summary>
		/// These handlers follow the anchor pattern: Java registers only getters, because
		/// info-window anchors are written as a pair through SetInfoWindowAnchor.
		/// </summary>
		static Delegate GetGetInfoWindowAnchorUHandler ()
		{
			if (cb_getInfoWindowAnchorU == null)
				cb_getInfoWindowAnchorU = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetInfoWindowAnchorU);
			return cb_getInfoWindowAnchorU;
		}

		static float n_GetInfoWindowAnchorU (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.InfoWindowAnchorU;
		}

		/// <summary>
		/// This property is read-only: it is set together with InfoWindowAnchorV through
		/// SetInfoWindowAnchor.
		/// </summary>
		public virtual unsafe float InfoWindowAnchorU {
			[global::Android.Runtime.Register ("getInfoWindowAnchorU", "()F", "GetGetInfoWindowAnchorUHandler")] get
			{
				const string __id = "getInfoWindowAnchorU.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		static Delegate GetGetInfoWindowAnchorVHandler ()
		{
			if (cb_getInfoWindowAnchorV == null)
				cb_getInfoWindowAnchorV = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetInfoWindowAnchorV);
			return cb_getInfoWindowAnchorV;
		}

		static float n_GetInfoWindowAnchorV (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.InfoWindowAnchorV;
		}

		public virtual unsafe float InfoWindowAnchorV {
			[global::Android.Runtime.Register ("getInfoWindowAnchorV", "()F", "GetGetInfoWindowAnchorVHandler")] get
			{
				const string __id = "getInfoWindowAnchorV.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		static Delegate GetGetSnippetHandler ()
		{
			if (cb_getSnippet == null)
				cb_getSnippet = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSnippet);
			return cb_getSnippet;
		}

		/// <summary>
		/// NewString builds a new Java string local reference from the managed value. Java takes
		/// ownership of that reference as the return value.
		/// </summary>
		static IntPtr n_GetSnippet (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Snippet);
		}

		static Delegate GetSetSnippet_Ljava_lang_String_Handler ()
		{
			if (cb_setSnippet_Ljava_lang_String_ == null)
				cb_setSnippet_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSnippet_Ljava_lang_String_);
			return cb_setSnippet_Ljava_lang_String_;
		}

		static void n_SetSnippet_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_snippet)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java string is copied into a managed string without taking ownership of the
			// argument reference.
			string? snippet = JNIEnv.GetString (native_snippet, JniHandleOwnership.DoNotTransfer);
			__this.Snippet = snippet;
		}

		public virtual unsafe string? Snippet {
			[global::Android.Runtime.Register ("getSnippet", "()Ljava/lang/String;", "GetGetSnippetHandler")] get
			{
				const string __id = "getSnippet.()Ljava/lang/String;";
				// The result is a Java string reference. GetString with TransferLocalRef converts
				// it and then releases that local reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSnippet", "(Ljava/lang/String;)V", "GetSetSnippet_Ljava_lang_String_Handler")] set
			{
				const string __id = "setSnippet.(Ljava/lang/String;)V";
				// A temporary Java string is created for the argument. The finally block deletes
				// it even if the Java call throws, because local references are limited and would
				// otherwise last until the enclosing JNI frame ends.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate GetGetTitleHandler ()
		{
			if (cb_getTitle == null)
				cb_getTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTitle);
			return cb_getTitle;
		}

		/// <summary>
		/// Converts the override's Title into a new Java string for the caller, using the same
		/// pattern as n_GetSnippet.
		/// </summary>
		static IntPtr n_GetTitle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Title);
		}

		static Delegate GetSetTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setTitle_Ljava_lang_String_ == null)
				cb_setTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTitle_Ljava_lang_String_);
			return cb_setTitle_Ljava_lang_String_;
		}

		static void n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			__this.Title = title;
		}

		/// <summary>
		/// Title uses the same string marshalling as Snippet. On each set, a temporary Java string
		/// is created, passed, then released.
		/// </summary>
		public virtual unsafe string? Title {
			[global::Android.Runtime.Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler")] get
			{
				const string __id = "getTitle.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setTitle", "(Ljava/lang/String;)V", "GetSetTitle_Ljava_lang_String_Handler")] set
			{
				const string __id = "setTitle.(Ljava/lang/String;)V";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate GetIsVisibleHandler ()
		{
			if (cb_isVisible == null)
				cb_isVisible = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsVisible);
			return cb_isVisible;
		}

		static bool n_IsVisible (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Visible;
		}

		static Delegate GetSetVisible_ZHandler ()
		{
			if (cb_setVisible_Z == null)
				cb_setVisible_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetVisible_Z);
			return cb_setVisible_Z;
		}

		static void n_SetVisible_Z (IntPtr jnienv, IntPtr native__this, bool visible)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Visible = visible;
		}

		/// <summary>
		/// Uses the same boolean getter and setter pattern, mapped to Java isVisible and
		/// setVisible.
		/// </summary>
		public virtual unsafe bool Visible {
			[global::Android.Runtime.Register ("isVisible", "()Z", "GetIsVisibleHandler")] get
			{
				const string __id = "isVisible.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setVisible", "(Z)V", "GetSetVisible_ZHandler")] set
			{
				const string __id = "setVisible.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetZIndexHandler ()
		{
			if (cb_getZIndex == null)
				cb_getZIndex = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetZIndex);
			return cb_getZIndex;
		}

		static float n_GetZIndex (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ZIndex;
		}

		static Delegate GetSetZIndex_FHandler ()
		{
			if (cb_setZIndex_F == null)
				cb_setZIndex_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetZIndex_F);
			return cb_setZIndex_F;
		}

		static void n_SetZIndex_F (IntPtr jnienv, IntPtr native__this, float zIndex)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ZIndex = zIndex;
		}

		/// <summary>
		/// A float property forwarded to Java getZIndex and setZIndex, with no local state.
		/// </summary>
		public virtual unsafe float ZIndex {
			[global::Android.Runtime.Register ("getZIndex", "()F", "GetGetZIndexHandler")] get
			{
				const string __id = "getZIndex.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
			[global::Android.Runtime.Register ("setZIndex", "(F)V", "GetSetZIndex_FHandler")] set
			{
				const string __id = "setZIndex.(F)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetGeometryTypeHandler ()
		{
			if (cb_getGeometryType == null)
				cb_getGeometryType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetGeometryType);
			return cb_getGeometryType;
		}

		/// <summary>
		/// The override's managed string array is turned into a new Java String[] by NewArray
		/// before it is returned to Java.
		/// </summary>
		static IntPtr n_GetGeometryType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetGeometryType ());
		}

		/// <summary>
		/// The Java result is a String[] reference. GetArray copies it into a managed array of
		/// element type string and releases the local reference. The result is then cast to
		/// string[].
		/// </summary>
		[global::Android.Runtime.Register ("getGeometryType", "()[Ljava/lang/String;", "GetGetGeometryTypeHandler")]
		public virtual unsafe string[] GetGeometryType ()
		{
			const string __id = "getGeometryType.()[Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (string[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
		}

		/// <summary>
		/// The PPFF_V shape carries two floats and returns void, matching the "(FF)V" signature of
		/// setAnchor.
		/// </summary>
		static Delegate GetSetAnchor_FFHandler ()
		{
			if (cb_setAnchor_FF == null)
				cb_setAnchor_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_V) n_SetAnchor_FF);
			return cb_setAnchor_FF;
		}

		static void n_SetAnchor_FF (IntPtr jnienv, IntPtr native__this, float anchorU, float anchorV)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetAnchor (anchorU, anchorV);
		}

		/// <summary>
		/// Sets both anchor coordinates in one Java call. The argument order must match the
		/// signature: slot 0 is anchorU and slot 1 is anchorV. Swapping them would silently
		/// exchange the values that AnchorU and AnchorV later return.
		/// </summary>
		[global::Android.Runtime.Register ("setAnchor", "(FF)V", "GetSetAnchor_FFHandler")]
		public virtual unsafe void SetAnchor (float anchorU, float anchorV)
		{
			const string __id = "setAnchor.(FF)V";
			// There are two stack slots, one for each float in "(FF)V".
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (anchorU);
			__args [1] = new JniArgumentValue (anchorV);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate GetSetInfoWindowAnchor_FFHandler ()
		{
			if (cb_setInfoWindowAnchor_FF == null)
				cb_setInfoWindowAnchor_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_V) n_SetInfoWindowAnchor_FF);
			return cb_setInfoWindowAnchor_FF;
		}

		static void n_SetInfoWindowAnchor_FF (IntPtr jnienv, IntPtr native__this, float infoWindowAnchorU, float infoWindowAnchorV)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetInfoWindowAnchor (infoWindowAnchorU, infoWindowAnchorV);
		}

		/// <summary>
		/// Works the same way as SetAnchor, but for the info-window anchor that InfoWindowAnchorU
		/// and InfoWindowAnchorV read back. Slot 0 is the U value and slot 1 is the V value.
		/// </summary>
		[global::Android.Runtime.Register ("setInfoWindowAnchor", "(FF)V", "GetSetInfoWindowAnchor_FFHandler")]
		public virtual unsafe void SetInfoWindowAnchor (float infoWindowAnchorU, float infoWindowAnchorV)
		{
			const string __id = "setInfoWindowAnchor.(FF)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (infoWindowAnchorU);
			__args [1] = new JniArgumentValue (infoWindowAnchorV);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate GetSetRotation_FHandler ()
		{
			if (cb_setRotation_F == null)
				cb_setRotation_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetRotation_F);
			return cb_setRotation_F;
		}

		static void n_SetRotation_F (IntPtr jnienv, IntPtr native__this, float rotation)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetRotation (rotation);
		}

		/// <summary>
		/// Rotation can only be written: this class has no getter, so the value can be observed
		/// only through what Java derives from it, such as ToMarkerOptions.
		/// </summary>
		[global::Android.Runtime.Register ("setRotation", "(F)V", "GetSetRotation_FHandler")]
		public virtual unsafe void SetRotation (float rotation)
		{
			const string __id = "setRotation.(F)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (rotation);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate GetToMarkerOptionsHandler ()
		{
			if (cb_toMarkerOptions == null)
				cb_toMarkerOptions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToMarkerOptions);
			return cb_toMarkerOptions;
		}

		/// <summary>
		/// The MarkerOptions built by the override are handed to Java as a new local reference. A
		/// null result becomes a zero handle.
		/// </summary>
		static IntPtr n_ToMarkerOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.ToMarkerOptions ());
		}

		/// <summary>
		/// Asks the Java object to build a MarkerOptions from its current settings, so the result
		/// reflects every setter called before it. The returned wrapper owns the local reference,
		/// and a null Java result comes back as null.
		/// </summary>
		[global::Android.Runtime.Register ("toMarkerOptions", "()Lcom/google/android/gms/maps/model/MarkerOptions;", "GetToMarkerOptionsHandler")]
		public virtual unsafe global::Android.Gms.Maps.Model.MarkerOptions? ToMarkerOptions ()
		{
			const string __id = "toMarkerOptions.()Lcom/google/android/gms/maps/model/MarkerOptions;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.MarkerOptions>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
