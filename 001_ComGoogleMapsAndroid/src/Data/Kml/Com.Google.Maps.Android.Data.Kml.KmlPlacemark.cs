/*
 * Exposes a Java KML placemark object to C# as read-only properties: an inline style, a style id,
 * and marker, polygon and polyline option objects. Each property getter calls the Java getter of
 * the same name through the shared _members table and wraps the JNI reference it returns. Calls
 * can also go the other way. Each getter has a lazily cached delegate and a static n_ callback
 * that Java reaches through the handler named in the getter's Register attribute. That callback
 * finds the managed wrapper for the Java object and reads the C# property, so any C# override is
 * what Java receives.
 */
using System;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data.Kml {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPlacemark']"
	[global::Android.Runtime.Register ("com/google/maps/android/data/kml/KmlPlacemark", DoNotGenerateAcw=true)]
	public partial class KmlPlacemark : global::Com.Google.Maps.Android.Data.Feature {

		/// <summary>
		/// Holds the callback for getInlineStyle. It stays null until the runtime first asks for
		/// the handler, and the same delegate is reused for every later request.
		/// </summary>
		static Delegate cb_getInlineStyle;
		#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on InlineStyle names this method as the handler. It wraps
		/// n_GetInlineStyle with JNINativeWrapper so that it can be bound as the native
		/// implementation of the Java getter.
		/// </summary>
		static Delegate GetGetInlineStyleHandler ()
		{
			if (cb_getInlineStyle == null)
				cb_getInlineStyle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInlineStyle);
			return cb_getInlineStyle;
		}

		/// <summary>
		/// Entry point from Java for getInlineStyle: jnienv is the calling thread's JNI environment
		/// and native__this is the Java object the call was made on.
		/// </summary>
		static IntPtr n_GetInlineStyle (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference to native__this still belongs to the
			// Java caller, so the wrapper found here must not release it.
			global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the managed property means a C# override is honoured. The resulting KmlStyle
			// is then turned into a new local JNI reference for Java to receive.
			return JNIEnv.ToLocalJniHandle (__this.InlineStyle);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Same lazy cache pattern as cb_getInlineStyle, used for getMarkerOptions.
		/// </summary>
		static Delegate cb_getMarkerOptions;
		#pragma warning disable 0169
		/// <summary>
		/// Builds the getMarkerOptions callback on first request; the Register attribute on
		/// MarkerOptions names this method as its handler.
		/// </summary>
		static Delegate GetGetMarkerOptionsHandler ()
		{
			if (cb_getMarkerOptions == null)
				cb_getMarkerOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMarkerOptions);
			return cb_getMarkerOptions;
		}

		/// <summary>
		/// Java entry point for getMarkerOptions. It resolves the wrapper without taking ownership
		/// of native__this and hands back a local reference to the MarkerOptions object.
		/// </summary>
		static IntPtr n_GetMarkerOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MarkerOptions);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getPolygonOptions, filled on first use by
		/// GetGetPolygonOptionsHandler.
		/// </summary>
		static Delegate cb_getPolygonOptions;
		#pragma warning disable 0169
		static Delegate GetGetPolygonOptionsHandler ()
		{
			if (cb_getPolygonOptions == null)
				cb_getPolygonOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPolygonOptions);
			return cb_getPolygonOptions;
		}

		/// <summary>
		/// Java entry point for getPolygonOptions. It follows the same steps as n_GetInlineStyle:
		/// look up the wrapper, read the property, return a local reference.
		/// </summary>
		static IntPtr n_GetPolygonOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PolygonOptions);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getPolylineOptions, filled on first use by
		/// GetGetPolylineOptionsHandler.
		/// </summary>
		static Delegate cb_getPolylineOptions;
		#pragma warning disable 0169
		static Delegate GetGetPolylineOptionsHandler ()
		{
			if (cb_getPolylineOptions == null)
				cb_getPolylineOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPolylineOptions);
			return cb_getPolylineOptions;
		}

		/// <summary>
		/// Java entry point for getPolylineOptions. It reads the managed PolylineOptions property
		/// and converts the result into a local reference.
		/// </summary>
		static IntPtr n_GetPolylineOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PolylineOptions);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getStyleId. It uses the same IntPtr-returning delegate shape as the
		/// object getters, because a Java string is also returned as a reference.
		/// </summary>
		static Delegate cb_getStyleId;
		#pragma warning disable 0169
		static Delegate GetGetStyleIdHandler ()
		{
			if (cb_getStyleId == null)
				cb_getStyleId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetStyleId);
			return cb_getStyleId;
		}

		/// <summary>
		/// Java entry point for getStyleId.
		/// </summary>
		static IntPtr n_GetStyleId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPlacemark> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The result is a .NET string rather than a Java peer, so NewString creates a fresh
			// Java string from it instead of converting an existing Java object.
			return JNIEnv.NewString (__this.StyleId);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Binds this C# type to the Java class by its JNI name. Every getter resolves and invokes
		/// its Java method through this one table, and class_ref and the threshold members read
		/// their values from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlPlacemark", typeof (KmlPlacemark));

		/// <summary>
		/// Uses new to hide the base class's class_ref, so code in this type gets the handle of the
		/// placemark's own Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Getter for the polyline options of the Java placemark, returned as a wrapped
		/// PolylineOptions.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlStyle>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPlacemark>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.MarkerOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolygonOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolylineOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::Android.Gms.Maps.Model.PolylineOptions PolylineOptions {
			// Ties the getter to the Java method name and JNI signature, and names
			// GetGetPolylineOptionsHandler as the source of the Java-to-managed callback.
			[Register ("getPolylineOptions", "()Lcom/google/android/gms/maps/model/PolylineOptions;", "GetGetPolylineOptionsHandler")]
			get {
				// The key is the Java method name, a dot, then its JNI signature. _members finds
				// the method by this key, so both halves must match the Java method exactly.
				const string __id = "getPolylineOptions.()Lcom/google/android/gms/maps/model/PolylineOptions;";
			
				// This is a virtual invocation, so an override of getPolylineOptions in a Java
				// subclass runs instead of the base method. The null argument list means the
				// method takes no parameters.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the returned local reference to the wrapper, which
				// releases it, so __rm.Handle must not be used after this line.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.PolylineOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Wraps an existing Java placemark reference; transfer says whether this wrapper takes
		/// over that reference or leaves it with the caller.
		/// </summary>
		protected KmlPlacemark (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Getter for the marker options of the Java placemark. It uses the same invoke-then-wrap
		/// steps as PolylineOptions, with the getMarkerOptions signature.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlStyle>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPlacemark>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.MarkerOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolygonOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolylineOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::Android.Gms.Maps.Model.MarkerOptions MarkerOptions {
			[Register ("getMarkerOptions", "()Lcom/google/android/gms/maps/model/MarkerOptions;", "GetGetMarkerOptionsHandler")]
			get {
				const string __id = "getMarkerOptions.()Lcom/google/android/gms/maps/model/MarkerOptions;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.MarkerOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Getter for the polygon options of the Java placemark, invoked virtually and wrapped with
		/// TransferLocalRef like the other option getters.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlStyle>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPlacemark>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.MarkerOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolygonOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolylineOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::Android.Gms.Maps.Model.PolygonOptions PolygonOptions {
			[Register ("getPolygonOptions", "()Lcom/google/android/gms/maps/model/PolygonOptions;", "GetGetPolygonOptionsHandler")]
			get {
				const string __id = "getPolygonOptions.()Lcom/google/android/gms/maps/model/PolygonOptions;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.PolygonOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Getter for the style id as a .NET string.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlStyle>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPlacemark>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.MarkerOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolygonOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolylineOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe string StyleId {
			[Register ("getStyleId", "()Ljava/lang/String;", "GetGetStyleIdHandler")]
			get {
				const string __id = "getStyleId.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java string into a .NET string and takes over the local
				// reference, so no wrapper object is kept for the result.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Getter for the placemark's inline style, wrapped as the KmlStyle binding type.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlStyle>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPlacemark>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.MarkerOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolygonOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Android.Gms.Maps.Model.PolylineOptions>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::Com.Google.Maps.Android.Data.Kml.KmlStyle InlineStyle {
			[Register ("getInlineStyle", "()Lcom/google/maps/android/data/kml/KmlStyle;", "GetGetInlineStyleHandler")]
			get {
				const string __id = "getInlineStyle.()Lcom/google/maps/android/data/kml/KmlStyle;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned reference is wrapped as KmlStyle, and its ownership passes to that
				// wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Gives the Java.Lang.Object base access to this class's peer table. It is hidden from the
		/// debugger and the editor because it carries binding plumbing, not placemark data.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override unsafe Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// JNI class handle of the placemark's Java class; it holds the same value as class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type recorded in _members, which is KmlPlacemark. Together with
		/// ThresholdClass it tells the base class which class level these bindings belong to.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
