/*
 * Wraps the Java KML multi-track, a multi-geometry built from a list of KmlTrack objects. Its one
 * public constructor converts the track list into a temporary Java ArrayList, creates and binds
 * the Java object, and then releases that temporary reference.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;

namespace Com.Google.Maps.Android.Data.Kml {
	[global::Android.Runtime.RegisterAttribute("com/google/maps/android/data/kml/KmlMultiTrack", DoNotGenerateAcw=true)]
	public class KmlMultiTrack : KmlMultiGeometry {
		#region Generated code
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlMultiTrack", typeof (KmlMultiTrack));

		/// <summary>
		/// new hides the base class_ref, so this member returns the KmlMultiTrack Java class, not
		/// the KmlMultiGeometry one.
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
		/// Wraps an existing Java reference without creating a new object.
		/// </summary>
		protected KmlMultiTrack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlMultiTrack']/constructor[@name='KmlMultiTrack' and count(parameter)=1]"
		[Register (".ctor", "(Ljava/util/ArrayList;)V", "")]
		public unsafe KmlMultiTrack (System.Collections.Generic.IList<global::Com.Google.Maps.Android.Data.Kml.KmlTrack> tracks) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java peer is already bound, so no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// The tracks list becomes a Java ArrayList local reference for this call.
			var __ja = global::Android.Runtime.JavaList<global::Com.Google.Maps.Android.Data.Kml.KmlTrack>.ToLocalJniHandle (tracks); 
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (__ja);
				// Same three steps as the other constructors (start, bind, finish), with the
				// signature string written out at each call.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/ArrayList;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/ArrayList;)V", this, __args);
			} finally {
				// Releases the temporary list reference even if creation throws, and keeps the
				// managed list alive until then.
				JNIEnv.DeleteLocalRef (__ja);
				global::System.GC.KeepAlive (tracks);
			}
		}
		#endregion
	}
}
