/*
 * Wraps a Java heatmap point object so managed code can create one from a LatLng, with or without
 * an intensity, and read its intensity and projected Point. Constructors and property getters
 * cross into Java through the shared _members table, which is bound to the Java class name. In the
 * other direction, the Register attributes on the getters name handler methods that build
 * delegates for Java to call. Those delegates find the managed peer and read its virtual property,
 * so an override in a managed subclass answers calls made from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Heatmaps {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='WeightedLatLng']"
	[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/heatmaps/WeightedLatLng", DoNotGenerateAcw=true)]
	public class WeightedLatLng : Java.Lang.Object, Com.Google.Maps.Android.Quadtree.PointQuadTree.IItem {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='WeightedLatLng']/field[@name='DEFAULT_INTENSITY']"
		[Register ("DEFAULT_INTENSITY")]
		public const double DefaultIntensity = (double) 1;
		/// <summary>
		/// Gives the raw JNI handle of the Java class that _members resolved for this type.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1908:Avoid type forwarders", Justification = "Desired for generator output.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Roslynator", "RCS1085:Use auto-implemented property.", Justification = "Using the same pattern as other binding bits.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns the per-type member table, so the base class looks up methods on this Java
			// class and not on java.lang.Object.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1908:Avoid type forwarders", Justification = "Desired for generator output.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Roslynator", "RCS1085:Use auto-implemented property.", Justification = "Using the same pattern as other binding bits.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// The Java class handle the runtime compares against when deciding whether a call
			// reaches a managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1908:Avoid type forwarders", Justification = "Desired for generator output.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Roslynator", "RCS1085:Use auto-implemented property.", Justification = "Using the same pattern as other binding bits.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type paired with ThresholdClass; it is this binding type, not a
			// subclass.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a new Java object; transfer says
		/// whether this wrapper takes over that reference.
		/// </summary>
		protected WeightedLatLng (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_getIntensity;
#pragma warning disable 0169
		/// <summary>
		/// Builds the JNI-callable delegate once and caches it in the static field, so later
		/// registrations reuse the same delegate.
		/// </summary>
		static Delegate GetGetIntensityHandler ()
		{
			if (cb_getIntensity == null)
				cb_getIntensity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetIntensity);
			return cb_getIntensity;
		}

		/// <summary>
		/// Resolves the managed wrapper for the Java this without taking ownership of the handle,
		/// then reads the virtual Intensity so a managed override is used.
		/// </summary>
		static double n_GetIntensity (IntPtr jnienv, IntPtr native__this)
		{
			return GetObject<Com.Google.Maps.Android.Heatmaps.WeightedLatLng> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer).Intensity;
		}
#pragma warning restore 0169

		static Delegate cb_getPoint;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy caching as the intensity handler, for the getPoint callback.
		/// </summary>
		static Delegate GetGetPointHandler ()
		{
			if (cb_getPoint == null)
				cb_getPoint = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPoint);
			return cb_getPoint;
		}

		/// <summary>
		/// The returned Point wrapper is turned into a fresh local JNI reference that Java can
		/// receive as its return value.
		/// </summary>
		static IntPtr n_GetPoint (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (GetObject<Com.Google.Maps.Android.Heatmaps.WeightedLatLng> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer).Point);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='WeightedLatLng']/constructor[@name='WeightedLatLng' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.LatLng']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/model/LatLng;)V", "")]
		public unsafe WeightedLatLng (global::Android.Gms.Maps.Model.LatLng latLng) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object already backs this instance, for example when
			// Java constructed a managed subclass, so no second object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				const string __id = "(Lcom/google/android/gms/maps/model/LatLng;)V";

				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null latLng is passed to the Java constructor as a null reference.
				__args [0] = new global::Java.Interop.JniArgumentValue ((latLng == null) ? IntPtr.Zero : ((global::Java.Lang.Object) latLng).Handle);
				// Creates the Java instance, which is then adopted via SetHandle before
				// FinishCreateInstance runs. This order gives this a handle before construction
				// completes.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps latLng reachable until the JNI calls that use its handle have returned.
				GC.KeepAlive (latLng);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='WeightedLatLng']/constructor[@name='WeightedLatLng' and count(parameter)=2 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='double']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/model/LatLng;D)V", "")]
		public unsafe WeightedLatLng (global::Android.Gms.Maps.Model.LatLng latLng, double intensity) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				const string __id = "(Lcom/google/android/gms/maps/model/LatLng;D)V";

				var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// Same null handling as the single-argument constructor; intensity follows as a
				// JNI double.
				__args [0] = new global::Java.Interop.JniArgumentValue ((latLng == null) ? IntPtr.Zero : ((global::Java.Lang.Object) latLng).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue (intensity);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps latLng reachable for the whole constructor call, as in the single-argument
				// constructor.
				GC.KeepAlive (latLng);
			}
		}

		/// <summary>
		/// Shared by every instance, the constructors, the getters and the Java callbacks; it is
		/// keyed on the Java class name and the managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/heatmaps/WeightedLatLng", typeof (WeightedLatLng));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='WeightedLatLng']/method[@name='getIntensity' and count(parameter)=0]"
		public unsafe virtual double Intensity {
			[Register ("getIntensity", "()D", "GetGetIntensityHandler")]
			get {
				// Calls Java getIntensity by its name and JNI signature; null is passed because
				// the method takes no arguments.
				return _members.InstanceMethods.InvokeVirtualDoubleMethod ("getIntensity.()D", this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='WeightedLatLng']/method[@name='getPoint' and count(parameter)=0]"
		public unsafe virtual global::Com.Google.Maps.Android.Geometry.Point Point {
			[Register ("getPoint", "()Lcom/google/maps/android/geometry/Point;", "GetGetPointHandler")]
			get {
				const string __id = "getPoint.()Lcom/google/maps/android/geometry/Point;";
				try {
					// Invokes Java getPoint virtually, so a Java subclass override is honored.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned local reference and takes ownership of it, releasing it
					// from the JNI local table.
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Geometry.Point> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
