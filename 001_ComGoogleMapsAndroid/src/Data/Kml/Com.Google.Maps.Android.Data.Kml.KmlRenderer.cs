/*
 * Exposes a Java KML renderer, a subtype of the shared Renderer, to C#. It offers two Java
 * Iterable getters for ground overlays and nested containers, a boolean test for nested
 * containers, and the void methods AddLayerToMap and RemoveLayerFromMap. Each member calls its
 * Java counterpart by name and JNI signature through _members. Each also has a lazily cached
 * callback, so calls that start in Java reach the managed member and any C# override of it.
 */
using System;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data.Kml {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlRenderer']"
	[global::Android.Runtime.Register ("com/google/maps/android/data/kml/KmlRenderer", DoNotGenerateAcw=true)]
	public partial class KmlRenderer : global::Com.Google.Maps.Android.Data.Renderer {

		/// <summary>
		/// Callback for getGroundOverlays. It is created on the first request and then reused.
		/// </summary>
		static Delegate cb_getGroundOverlays;
		#pragma warning disable 0169
		static Delegate GetGetGroundOverlaysHandler ()
		{
			if (cb_getGroundOverlays == null)
				cb_getGroundOverlays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGroundOverlays);
			return cb_getGroundOverlays;
		}

		static IntPtr n_GetGroundOverlays (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The ground overlays are returned to Java as a local reference to the Iterable's Java
			// object.
			return JNIEnv.ToLocalJniHandle (__this.GroundOverlays);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback for hasNestedContainers. Unlike the other callbacks it returns a bool, not a
		/// reference.
		/// </summary>
		static Delegate cb_hasNestedContainers;
		#pragma warning disable 0169
		static Delegate GetHasNestedContainersHandler ()
		{
			if (cb_hasNestedContainers == null)
				cb_hasNestedContainers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasNestedContainers);
			return cb_hasNestedContainers;
		}

		static bool n_HasNestedContainers (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed value goes back to Java as-is, with no reference to create or release.
			return __this.HasNestedContainers;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback for getNestedContainers.
		/// </summary>
		static Delegate cb_getNestedContainers;
		#pragma warning disable 0169
		static Delegate GetGetNestedContainersHandler ()
		{
			if (cb_getNestedContainers == null)
				cb_getNestedContainers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNestedContainers);
			return cb_getNestedContainers;
		}

		static IntPtr n_GetNestedContainers (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed Iterable result into a local reference for Java.
			return JNIEnv.ToLocalJniHandle (__this.NestedContainers);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback for addLayerToMap. Because the Java method returns nothing, the delegate is an
		/// Action.
		/// </summary>
		static Delegate cb_addLayerToMap;
		#pragma warning disable 0169
		static Delegate GetAddLayerToMapHandler ()
		{
			if (cb_addLayerToMap == null)
				cb_addLayerToMap = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AddLayerToMap);
			return cb_addLayerToMap;
		}

		/// <summary>
		/// Java entry point for addLayerToMap. It forwards to the managed AddLayerToMap, which may
		/// be overridden.
		/// </summary>
		static void n_AddLayerToMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AddLayerToMap ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback for removeLayerFromMap, also void.
		/// </summary>
		static Delegate cb_removeLayerFromMap;
		#pragma warning disable 0169
		static Delegate GetRemoveLayerFromMapHandler ()
		{
			if (cb_removeLayerFromMap == null)
				cb_removeLayerFromMap = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RemoveLayerFromMap);
			return cb_removeLayerFromMap;
		}

		/// <summary>
		/// Java entry point for removeLayerFromMap. It forwards to the managed RemoveLayerFromMap.
		/// </summary>
		static void n_RemoveLayerFromMap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlRenderer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RemoveLayerFromMap ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Peer table for the renderer's Java class; every getter and method below invokes Java
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlRenderer", typeof (KmlRenderer));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Java.Lang.IIterable>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlRenderer>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::Java.Lang.IIterable GroundOverlays {
			[Register ("getGroundOverlays", "()Ljava/lang/Iterable;", "GetGetGroundOverlaysHandler")]
			get {
				const string __id = "getGroundOverlays.()Ljava/lang/Iterable;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlRenderer>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe bool HasNestedContainers {
			[Register ("hasNestedContainers", "()Z", "GetHasNestedContainersHandler")]
			get {
				const string __id = "hasNestedContainers.()Z";
			
				// InvokeVirtualBooleanMethod returns the Java boolean as a C# bool, so no handle
				// or ownership transfer is involved.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Java.Lang.IIterable>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlRenderer>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::Java.Lang.IIterable NestedContainers {
			[Register ("getNestedContainers", "()Ljava/lang/Iterable;", "GetGetNestedContainersHandler")]
			get {
				const string __id = "getNestedContainers.()Ljava/lang/Iterable;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Wraps an existing Java renderer reference; transfer says whether this wrapper releases
		/// it.
		/// </summary>
		protected KmlRenderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlRenderer>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[Register ("addLayerToMap", "()V", "GetAddLayerToMapHandler")]
		public virtual unsafe void AddLayerToMap ()
		{
			const string __id = "addLayerToMap.()V";
		
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlRenderer>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[Register ("removeLayerFromMap", "()V", "GetRemoveLayerFromMapHandler")]
		public virtual unsafe void RemoveLayerFromMap ()
		{
			const string __id = "removeLayerFromMap.()V";
		
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override unsafe Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// JNI class handle of the renderer's Java class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Managed type recorded in _members, which is KmlRenderer.
			get { return _members.ManagedPeerType; }
		}

	}
}
