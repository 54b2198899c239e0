/*
 * Wraps a Java KML polygon built from one outer boundary ring of LatLng points and a list of inner
 * boundary rings. The constructor converts both C# lists into Java lists, creates the Java object,
 * then deletes the temporary list references. The getters call into Java and wrap the
 * java.util.List they return as a C# IList. Each getter also has a cached delegate and a static n_
 * callback for calls that start in Java; these read the C# property and convert the list back into
 * a Java list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data.Kml {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPolygon']"
	[global::Android.Runtime.Register ("com/google/maps/android/data/kml/KmlPolygon", DoNotGenerateAcw=true)]
	public partial class KmlPolygon : global::Java.Lang.Object {

		/// <summary>
		/// Callback for getGeometryObject. It is created on the first request and then reused.
		/// </summary>
		static Delegate cb_getGeometryObject;
		#pragma warning disable 0169
		static Delegate GetGetGeometryObjectHandler ()
		{
			if (cb_getGeometryObject == null)
				cb_getGeometryObject = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGeometryObject);
			return cb_getGeometryObject;
		}

		/// <summary>
		/// Java entry point for getGeometryObject.
		/// </summary>
		static IntPtr n_GetGeometryObject (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The geometry is a list of rings, and each ring is a list of LatLng, so the
			// conversion uses IList<LatLng> as the element type.
			return global::Android.Runtime.JavaList<System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.ToLocalJniHandle (__this.GeometryObject);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback for getGeometryType. Its string result is still returned as a JNI reference.
		/// </summary>
		static Delegate cb_getGeometryType;
		#pragma warning disable 0169
		static Delegate GetGetGeometryTypeHandler ()
		{
			if (cb_getGeometryType == null)
				cb_getGeometryType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGeometryType);
			return cb_getGeometryType;
		}

		static IntPtr n_GetGeometryType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a Java string from the managed GeometryType value.
			return JNIEnv.NewString (__this.GeometryType);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback for getInnerBoundaryCoordinates, built lazily like the others.
		/// </summary>
		static Delegate cb_getInnerBoundaryCoordinates;
		#pragma warning disable 0169
		static Delegate GetGetInnerBoundaryCoordinatesHandler ()
		{
			if (cb_getInnerBoundaryCoordinates == null)
				cb_getInnerBoundaryCoordinates = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInnerBoundaryCoordinates);
			return cb_getInnerBoundaryCoordinates;
		}

		static IntPtr n_GetInnerBoundaryCoordinates (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Inner boundaries come as a list of rings, so they are converted with the same nested
			// element type as GeometryObject.
			return global::Android.Runtime.JavaList<System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.ToLocalJniHandle (__this.InnerBoundaryCoordinates);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback for getOuterBoundaryCoordinates.
		/// </summary>
		static Delegate cb_getOuterBoundaryCoordinates;
		#pragma warning disable 0169
		static Delegate GetGetOuterBoundaryCoordinatesHandler ()
		{
			if (cb_getOuterBoundaryCoordinates == null)
				cb_getOuterBoundaryCoordinates = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOuterBoundaryCoordinates);
			return cb_getOuterBoundaryCoordinates;
		}

		static IntPtr n_GetOuterBoundaryCoordinates (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The outer boundary is a single ring, so it converts with element type LatLng, one
			// nesting level less than the inner boundaries.
			return global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (__this.OuterBoundaryCoordinates);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Peer table for the polygon's Java class; the constructor and all four getters invoke
		/// Java through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlPolygon", typeof (KmlPolygon));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Creates a Java polygon. For example, a square with one hole passes four corner points as
		/// outerBoundaryCoordinates and, as innerBoundaryCoordinates, a list holding one list of
		/// the hole's points.
		/// </summary>
		[Register (".ctor", "(Ljava/util/List;Ljava/util/List;)V", "")]
		public unsafe KmlPolygon (global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> outerBoundaryCoordinates, global::System.Collections.Generic.IList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>> innerBoundaryCoordinates) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Nothing is created when a Java instance is already bound to this wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// The lists are converted before the try block, so Java list references exist for the
			// whole construction and are covered by the finally block.
			IntPtr native_outerBoundaryCoordinates = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (outerBoundaryCoordinates);
			// The inner boundaries are a list of lists, so they convert with IList<LatLng> as the
			// element type.
			IntPtr native_innerBoundaryCoordinates = global::Android.Runtime.JavaList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.ToLocalJniHandle (innerBoundaryCoordinates);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_outerBoundaryCoordinates);
				__args [1] = new JniArgumentValue (native_innerBoundaryCoordinates);
				// Starts creating the instance for this wrapper's type. SetHandle records the
				// reference before FinishCreateInstance completes the Java constructor call with
				// both lists.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/List;Ljava/util/List;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/List;Ljava/util/List;)V", this, __args);
			} finally {
			// Deleting the two local list references in finally frees them whether construction
			// succeeds or throws.
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_outerBoundaryCoordinates);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_innerBoundaryCoordinates);
				// Keeps the C# lists reachable until the Java calls have finished.
				GC.KeepAlive (outerBoundaryCoordinates);
				GC.KeepAlive (innerBoundaryCoordinates);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Android.Runtime.JavaList`1.FromJniHandle(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPolygon>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::System.Collections.Generic.IList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>> GeometryObject {
			[Register ("getGeometryObject", "()Ljava/util/List;", "GetGetGeometryObjectHandler")]
			get {
				const string __id = "getGeometryObject.()Ljava/util/List;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned java.util.List as an IList and takes ownership
				// of the local reference.
				return global::Android.Runtime.JavaList<System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPolygon>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe string GeometryType {
			[Register ("getGeometryType", "()Ljava/lang/String;", "GetGetGeometryTypeHandler")]
			get {
				const string __id = "getGeometryType.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Android.Runtime.JavaList`1.FromJniHandle(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPolygon>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::System.Collections.Generic.IList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>> InnerBoundaryCoordinates {
			[Register ("getInnerBoundaryCoordinates", "()Ljava/util/List;", "GetGetInnerBoundaryCoordinatesHandler")]
			get {
				const string __id = "getInnerBoundaryCoordinates.()Ljava/util/List;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Android.Runtime.JavaList`1.FromJniHandle(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Java.Lang.Object.GetObject<Com.Google.Maps.Android.Data.Kml.KmlPolygon>(System.IntPtr,Android.Runtime.JniHandleOwnership)")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> OuterBoundaryCoordinates {
			[Register ("getOuterBoundaryCoordinates", "()Ljava/util/List;", "GetGetOuterBoundaryCoordinatesHandler")]
			get {
				const string __id = "getOuterBoundaryCoordinates.()Ljava/util/List;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Wraps an existing Java polygon reference; transfer decides who releases it.
		/// </summary>
		protected KmlPolygon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override unsafe Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// JNI class handle of the polygon's Java class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Managed type recorded in _members, which is KmlPolygon.
			get { return _members.ManagedPeerType; }
		}

	}
}
