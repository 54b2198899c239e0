/*
 * Calls the static methods of the Java PolyUtil class from C#: point-in-polygon and on-edge or
 * on-path tests, index lookups along a polyline, distance to a segment, path encoding and
 * decoding, and simplification. Each wrapper converts managed lists and strings into JNI local
 * references and packs the arguments on the stack in the order of the Java signature. It then
 * calls the static method named by its signature string through the shared _members table.
 * Wrappers that build a list or string reference delete it in a finally block, and there each
 * LatLng or list argument is kept alive until the Java call has returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android {
	/// <summary>
	/// <para>Contains static methods for working with Poly (Edges and Path) features.</para>
	/// </summary>
	/// <java-name>com/google/maps/android/PolyUtil</java-name>
	[global::Android.Runtime.Register ("com/google/maps/android/PolyUtil", DoNotGenerateAcw=true)]
	public partial class PolyUtil : global::Java.Lang.Object {
		/// <summary>
		/// <para>The default tolerance for determining equality of floating point Earth coordinates, in meters. We consider points to be the same if they are within 10 centimeters of each other.</para>
		/// </summary>
		/// <java-name>DEFAULT_TOLERANCE</java-name>
		[Register ("DEFAULT_TOLERANCE")]
		public const double DefaultTolerance = 0.1;
		/// <summary>
		/// Returns the class handle already held by _members, so no fresh class lookup happens on
		/// each read.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the static table means every wrapper method, static or not, binds to the same
		/// Java class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimmer doesn't recognize that _members is being used.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimmer doesn't recognize that _members is being used.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type registered in _members, which is PolyUtil itself as passed
			// to its constructor.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Built once per class when the type initializes; its Java path must match the Register
		/// path on the class, or every static call below would look up the wrong class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/PolyUtil", typeof (PolyUtil));

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether the wrapper takes ownership
		/// of the handle or leaves it with the caller.
		/// </summary>
		protected PolyUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='containsLocation' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean']]"
		[Register ("containsLocation", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", "")]
		public static unsafe bool ContainsLocation (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> polygon, bool geodesic)
		{
			// The managed list becomes a Java list local reference. It is released in finally even
			// if the Java call throws, so repeated calls do not pile up entries in the JNI local
			// reference table.
			IntPtr native_polygon = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (polygon);
			try {
				// stackalloc keeps the argument block on this call's stack with no heap
				// allocation; the slots must follow the signature order LatLng, List, boolean.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null point is sent as IntPtr.Zero, which Java receives as null; the cast to
				// Java.Lang.Object gives access to the LatLng wrapper's Handle.
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_polygon);
				__args [2] = new JniArgumentValue (geodesic);
				// The text before the dot is the Java method name and the text after it is the JNI
				// signature, which picks this three-argument overload. Z marks a boolean and the
				// final Z the boolean return.
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("containsLocation.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polygon);
				// Keeping point and polygon reachable until here stops the garbage collector from
				// finalizing them while Java may still read the handles taken from them.
				GC.KeepAlive (point);
				GC.KeepAlive (polygon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='containsLocation' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='java.util.List'] and parameter[4][@type='boolean']]"
		[Register ("containsLocation", "(DDLjava/util/List;Z)Z", "")]
		public static unsafe bool ContainsLocation (double latitude, double longitude, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> polygon, bool geodesic)
		{
			IntPtr native_polygon = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (polygon);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// Latitude and longitude travel as two Java doubles, matching the DD prefix of the
				// signature. Because no LatLng wrapper is involved, only polygon has to be kept
				// alive.
				__args [0] = new JniArgumentValue (latitude);
				__args [1] = new JniArgumentValue (longitude);
				__args [2] = new JniArgumentValue (native_polygon);
				__args [3] = new JniArgumentValue (geodesic);
				// This signature differs from the first overload only in its leading DD, which is
				// how the Java side tells the two containsLocation methods apart.
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("containsLocation.(DDLjava/util/List;Z)Z", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polygon);
				GC.KeepAlive (polygon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("decode", "(Ljava/lang/String;)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> Decode (string encodedPath)
		{
			// NewString copies encodedPath into a new Java string local reference, which finally
			// deletes once decode has run.
			IntPtr native_encodedPath = global::Android.Runtime.JNIEnv.NewString (encodedPath);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_encodedPath);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("decode.(Ljava/lang/String;)Ljava/util/List;", __args);
				// TransferLocalRef hands the returned list's local reference to the JavaList
				// wrapper, so it is not deleted here and the caller receives that wrapper around
				// the Java result.
				return global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_encodedPath);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='distanceToLine' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='com.google.android.gms.maps.model.LatLng'] and parameter[3][@type='com.google.android.gms.maps.model.LatLng']]"
		[Register ("distanceToLine", "(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D", "")]
		public static unsafe double DistanceToLine (global::Android.Gms.Maps.Model.LatLng p, global::Android.Gms.Maps.Model.LatLng start, global::Android.Gms.Maps.Model.LatLng end)
		{
			// Nothing is converted into a new reference here, so the finally block only keeps the
			// three points alive and deletes nothing.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p == null ? IntPtr.Zero : ((global::Java.Lang.Object) p).Handle);
				__args [1] = new JniArgumentValue (start == null ? IntPtr.Zero : ((global::Java.Lang.Object) start).Handle);
				__args [2] = new JniArgumentValue (end == null ? IntPtr.Zero : ((global::Java.Lang.Object) end).Handle);
				// The final D marks a double return, read through InvokeDoubleMethod. The order p,
				// start, end must match the three LatLng slots, or Java measures from the wrong
				// point.
				var __rm = _members.StaticMethods.InvokeDoubleMethod ("distanceToLine.(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D", __args);
				return __rm;
			} finally {
				GC.KeepAlive (p);
				GC.KeepAlive (start);
				GC.KeepAlive (end);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='encode' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("encode", "(Ljava/util/List;)Ljava/lang/String;", "")]
		public static unsafe string Encode (global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> path)
		{
			// The list reference is created before try, so a failure during conversion skips the
			// finally block and its delete.
			IntPtr native_path = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (path);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_path);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("encode.(Ljava/util/List;)Ljava/lang/String;", __args);
				// GetString converts the returned Java string into a C# string, and
				// TransferLocalRef gives it the job of releasing that returned reference.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
				GC.KeepAlive (path);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='isClosedPolygon' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("isClosedPolygon", "(Ljava/util/List;)Z", "")]
		public static unsafe bool IsClosedPolygon (global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> poly)
		{
			IntPtr native_poly = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (poly);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_poly);
				// The Java boolean comes back as the C# result unchanged, so no result reference
				// exists to release.
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("isClosedPolygon.(Ljava/util/List;)Z", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_poly);
				GC.KeepAlive (poly);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='isLocationOnEdge' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean']]"
		[Register ("isLocationOnEdge", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", "")]
		public static unsafe bool IsLocationOnEdge (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> polygon, bool geodesic)
		{
			// Same conversion and cleanup as ContainsLocation; only the Java method name in the
			// signature string differs.
			IntPtr native_polygon = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (polygon);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_polygon);
				__args [2] = new JniArgumentValue (geodesic);
				// This overload sends no tolerance, so whatever distance Java uses is decided on
				// the Java side, not here.
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("isLocationOnEdge.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polygon);
				GC.KeepAlive (point);
				GC.KeepAlive (polygon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='isLocationOnEdge' and count(parameter)=4 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean'] and parameter[4][@type='double']]"
		[Register ("isLocationOnEdge", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z", "")]
		public static unsafe bool IsLocationOnEdge (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> polygon, bool geodesic, double tolerance)
		{
			IntPtr native_polygon = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (polygon);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_polygon);
				__args [2] = new JniArgumentValue (geodesic);
				// The tolerance occupies the last slot as a double, matching the D that ends the
				// parameter list in the signature.
				__args [3] = new JniArgumentValue (tolerance);
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("isLocationOnEdge.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polygon);
				GC.KeepAlive (point);
				GC.KeepAlive (polygon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='isLocationOnPath' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean']]"
		[Register ("isLocationOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", "")]
		public static unsafe bool IsLocationOnPath (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> polyline, bool geodesic)
		{
			// The polyline reference built here is the only one this method creates, and finally
			// deletes it after the call.
			IntPtr native_polyline = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (polyline);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_polyline);
				__args [2] = new JniArgumentValue (geodesic);
				// Differs from isLocationOnEdge only in the Java method name; the argument layout
				// and cleanup are identical.
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("isLocationOnPath.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polyline);
				GC.KeepAlive (point);
				GC.KeepAlive (polyline);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='isLocationOnPath' and count(parameter)=4 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean'] and parameter[4][@type='double']]"
		[Register ("isLocationOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z", "")]
		public static unsafe bool IsLocationOnPath (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> polyline, bool geodesic, double tolerance)
		{
			IntPtr native_polyline = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (polyline);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_polyline);
				__args [2] = new JniArgumentValue (geodesic);
				// Sending tolerance as a double in slot 3 is what makes Java resolve the ZD
				// overload rather than the three-argument one.
				__args [3] = new JniArgumentValue (tolerance);
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("isLocationOnPath.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polyline);
				GC.KeepAlive (point);
				GC.KeepAlive (polyline);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='locationIndexOnEdgeOrPath' and count(parameter)=5 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='double']]"
		[Register ("locationIndexOnEdgeOrPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZZD)I", "")]
		public static unsafe int LocationIndexOnEdgeOrPath (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> poly, bool closed, bool geodesic, double toleranceEarth)
		{
			IntPtr native_poly = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (poly);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_poly);
				// closed and geodesic are two adjacent booleans (ZZ in the signature); swapping
				// them still compiles but changes which flag Java reads.
				__args [2] = new JniArgumentValue (closed);
				__args [3] = new JniArgumentValue (geodesic);
				__args [4] = new JniArgumentValue (toleranceEarth);
				var __rm = _members.StaticMethods.InvokeInt32Method ("locationIndexOnEdgeOrPath.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZZD)I", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_poly);
				GC.KeepAlive (point);
				GC.KeepAlive (poly);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='locationIndexOnPath' and count(parameter)=3 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean']]"
		[Register ("locationIndexOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)I", "")]
		public static unsafe int LocationIndexOnPath (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> polyline, bool geodesic)
		{
			IntPtr native_polyline = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (polyline);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_polyline);
				__args [2] = new JniArgumentValue (geodesic);
				// The index comes straight from Java; how a point not on the path is reported is
				// decided there.
				var __rm = _members.StaticMethods.InvokeInt32Method ("locationIndexOnPath.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)I", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_polyline);
				GC.KeepAlive (point);
				GC.KeepAlive (polyline);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='locationIndexOnPath' and count(parameter)=4 and parameter[1][@type='com.google.android.gms.maps.model.LatLng'] and parameter[2][@type='java.util.List'] and parameter[3][@type='boolean'] and parameter[4][@type='double']]"
		[Register ("locationIndexOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)I", "")]
		public static unsafe int LocationIndexOnPath (global::Android.Gms.Maps.Model.LatLng point, global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> poly, bool geodesic, double tolerance)
		{
			// This overload names its list poly instead of polyline, but handles it the same way:
			// converted, passed in slot 1, deleted in finally.
			IntPtr native_poly = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (poly);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (native_poly);
				__args [2] = new JniArgumentValue (geodesic);
				__args [3] = new JniArgumentValue (tolerance);
				var __rm = _members.StaticMethods.InvokeInt32Method ("locationIndexOnPath.(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)I", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_poly);
				GC.KeepAlive (point);
				GC.KeepAlive (poly);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android']/class[@name='PolyUtil']/method[@name='simplify' and count(parameter)=2 and parameter[1][@type='java.util.List'] and parameter[2][@type='double']]"
		[Register ("simplify", "(Ljava/util/List;D)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> Simplify (global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> poly, double tolerance)
		{
			// The input list is converted to a Java reference that finally deletes; the result
			// list below is a separate reference with its own owner.
			IntPtr native_poly = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (poly);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_poly);
				// The tolerance goes in slot 1 as a double, matching the D before the closing
				// parenthesis of the signature.
				__args [1] = new JniArgumentValue (tolerance);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("simplify.(Ljava/util/List;D)Ljava/util/List;", __args);
				// TransferLocalRef makes the returned JavaList wrapper the owner of the result
				// reference, so finally leaves it alone and deletes only the input's.
				return global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_poly);
				GC.KeepAlive (poly);
			}
		}
	}
}
