/*
 * Lets .NET drive a Java renderer that adds and removes GeoJSON features and whole layers on a
 * map, and that also acts as a java.util Observer. Each method has two directions. The public
 * virtual C# method forwards through JNI to the Java method. The static n_ callback takes calls
 * that start in Java, turns the raw handles into managed wrappers, and calls the virtual method,
 * so a C# subclass can override AddFeature, RemoveFeature, the layer methods or Update. The five
 * callback delegates are built lazily and cached. The only constructor here wraps an existing Java
 * object.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data.Geojson {
	[global::Android.Runtime.Register ("com/google/maps/android/data/geojson/GeoJsonRenderer", DoNotGenerateAcw=true)]
	public class GeoJsonRenderer : global::Com.Google.Maps.Android.Data.Renderer, global::Java.Util.IObserver {
		/// <summary>
		/// One cached delegate per callback. Each stays null until its Get...Handler method is
		/// first called, and is then reused.
		/// </summary>
		static Delegate cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
		static Delegate cb_addLayerToMap;
		static Delegate cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
		static Delegate cb_removeLayerFromMap;
		static Delegate cb_update_Ljava_util_Observable_Ljava_lang_Object_;
		/// <summary>
		/// The JNI class handle, read from _members. The 'new' keyword hides the member of the same
		/// name in the base Renderer class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType read the same _members table, so they cannot disagree
		/// with JniPeerMembers.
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
		/// Wraps an existing Java renderer. The transfer argument says whether the given JNI
		/// reference now belongs to this wrapper.
		/// </summary>
		protected GeoJsonRenderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// The Register attribute on AddFeature names this method. The cast to _JniMarshal_PPL_V
		/// matches the callback's shape: the env and this pointers plus one object reference,
		/// returning void.
		/// </summary>
		static Delegate GetAddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler ()
		{
			if (cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == null)
				cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_);
			return cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
		}

		/// <summary>
		/// Java calls this entry point with raw handles. Neither reference is owned here, hence
		/// DoNotTransfer, and the call is handed to the virtual AddFeature.
		/// </summary>
		static void n_AddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var feature = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (native_feature, JniHandleOwnership.DoNotTransfer);
			__this.AddFeature (feature);
		}

		[global::Android.Runtime.Register ("addFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V", "GetAddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler")]
		public virtual unsafe void AddFeature (global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature feature)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null feature is sent as a zero handle, so the Java method receives null.
				__args [0] = new JniArgumentValue ((feature == null) ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addFeature.(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V", this, __args);
			} finally {
				// Keeps feature alive until the Java call completes, so its handle cannot be
				// released during the call.
				global::System.GC.KeepAlive (feature);
			}
		}

		/// <summary>
		/// This handler uses _JniMarshal_PP_V because n_AddLayerToMap takes only the env and this
		/// pointers.
		/// </summary>
		static Delegate GetAddLayerToMapHandler ()
		{
			if (cb_addLayerToMap == null)
				cb_addLayerToMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_AddLayerToMap);
			return cb_addLayerToMap;
		}

		static void n_AddLayerToMap (IntPtr jnienv, IntPtr native__this)
		{
			// The callback has no arguments to convert, so it looks up the wrapper and calls
			// AddLayerToMap in one expression.
			global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AddLayerToMap ();
		}

		[global::Android.Runtime.Register ("addLayerToMap", "()V", "GetAddLayerToMapHandler")]
		public virtual unsafe void AddLayerToMap ()
		{
			// Passes null for the argument array because the Java signature ()V takes nothing.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("addLayerToMap.()V", this, null);
		}

		static Delegate GetRemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler ()
		{
			if (cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == null)
				cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_);
			return cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
		}

		/// <summary>
		/// The mirror of n_AddFeature: the Java-side removeFeature is routed to the virtual
		/// RemoveFeature.
		/// </summary>
		static void n_RemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var feature = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (native_feature, JniHandleOwnership.DoNotTransfer);
			__this.RemoveFeature (feature);
		}

		[global::Android.Runtime.Register ("removeFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V", "GetRemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler")]
		public virtual unsafe void RemoveFeature (global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature feature)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Follows the same pattern as AddFeature. The handle, or zero for null, is passed
				// with the signature that takes a GeoJsonFeature and returns void.
				__args [0] = new JniArgumentValue ((feature == null) ? IntPtr.Zero : ((global::Java.Lang.Object) feature).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeFeature.(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (feature);
			}
		}

		static Delegate GetRemoveLayerFromMapHandler ()
		{
			if (cb_removeLayerFromMap == null)
				cb_removeLayerFromMap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RemoveLayerFromMap);
			return cb_removeLayerFromMap;
		}

		static void n_RemoveLayerFromMap (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed wrapper without taking ownership and calls RemoveLayerFromMap
			// with no arguments.
			global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RemoveLayerFromMap ();
		}

		[global::Android.Runtime.Register ("removeLayerFromMap", "()V", "GetRemoveLayerFromMapHandler")]
		public virtual unsafe void RemoveLayerFromMap ()
		{
			// No argument array is needed for the ()V signature.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("removeLayerFromMap.()V", this, null);
		}

		/// <summary>
		/// _JniMarshal_PPLL_V adds one more object reference than PPL_V, matching the two handles
		/// that n_Update receives.
		/// </summary>
		static Delegate GetUpdate_Ljava_util_Observable_Ljava_lang_Object_Handler ()
		{
			if (cb_update_Ljava_util_Observable_Ljava_lang_Object_ == null)
				cb_update_Ljava_util_Observable_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Update_Ljava_util_Observable_Ljava_lang_Object_);
			return cb_update_Ljava_util_Observable_Ljava_lang_Object_;
		}

		/// <summary>
		/// This is where a java.util.Observable notifies this observer. The data argument has the
		/// Java type Object, so it is wrapped only as Java.Lang.Object, and a null handle gives a
		/// null argument.
		/// </summary>
		static void n_Update_Ljava_util_Observable_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_observable, IntPtr native_data)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var observable = global::Java.Lang.Object.GetObject<global::Java.Util.Observable> (native_observable, JniHandleOwnership.DoNotTransfer);
			var data = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_data, JniHandleOwnership.DoNotTransfer);
			__this.Update (observable, data);
		}

		[global::Android.Runtime.Register ("update", "(Ljava/util/Observable;Ljava/lang/Object;)V", "GetUpdate_Ljava_util_Observable_Ljava_lang_Object_Handler")]
		public virtual unsafe void Update (global::Java.Util.Observable observable, global::Java.Lang.Object data)
		{
			try {
				// Two argument slots, one per parameter, in the order of the Java signature: the
				// observable first, then the data.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((observable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) observable).Handle);
				__args [1] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("update.(Ljava/util/Observable;Ljava/lang/Object;)V", this, __args);
			} finally {
				// Both arguments stay reachable until the Java update call returns. Their handles
				// are both in the argument array.
				global::System.GC.KeepAlive (observable);
				global::System.GC.KeepAlive (data);
			}
		}

		/// <summary>
		/// The member table for the Java GeoJsonRenderer class, created once per type. Every JNI
		/// call, class_ref and JniPeerMembers above depend on it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/geojson/GeoJsonRenderer", typeof (GeoJsonRenderer));
	}
}
