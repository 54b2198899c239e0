/*
 * Exposes a Java heatmap tile provider and its nested Builder to C# by forwarding every call
 * through JNI, with each Java method located by a "name.signature" string held in a per-class
 * JniPeerMembers cache. Each overridable method comes in two parts. The public virtual method
 * packs its arguments into a stack-allocated JniArgumentValue array and invokes the Java method. A
 * static n_ callback, reached through a lazily created delegate, lets Java call back into managed
 * code so a managed override runs. Collection arguments become local Java references that are
 * deleted in finally blocks, and GC.KeepAlive keeps managed arguments reachable until Java
 * returns. A caller creates a Builder, chains its setters (each returns a Builder wrapping what
 * Java returns), and calls Build to get a provider.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Heatmaps
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='HeatmapTileProvider']"
	[global::Android.Runtime.Register("com/google/maps/android/heatmaps/HeatmapTileProvider", DoNotGenerateAcw=true)]
	public class HeatmapTileProvider : global::Java.Lang.Object, global::Android.Gms.Maps.Model.ITileProvider
	{

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='HeatmapTileProvider']/field[@name='DEFAULT_GRADIENT']"
		[Register ("DEFAULT_GRADIENT")]
		public static Com.Google.Maps.Android.Heatmaps.Gradient DefaultGradient {
			// Reads the Java static field on every access instead of caching it, so each call
			// makes a fresh JNI lookup and wraps the result.
			get {
				// The key is the field name, a dot, then its JNI type descriptor. TransferLocalRef
				// hands the local reference returned by the field read to the wrapper, which
				// becomes responsible for releasing it.
				return global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Heatmaps.Gradient>(_members.StaticFields.GetObjectValue("DEFAULT_GRADIENT.Lcom/google/maps/android/heatmaps/Gradient;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='HeatmapTileProvider']/field[@name='DEFAULT_OPACITY']"
		[Register ("DEFAULT_OPACITY")]
		public const double DefaultOpacity = (double) 0.7;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='HeatmapTileProvider']/field[@name='DEFAULT_RADIUS']"
		[Register ("DEFAULT_RADIUS")]
		public const int DefaultRadius = (int) 20;
		/// <summary>
		/// Shared by every member of this class: it caches the Java class and the method and field
		/// IDs keyed by the __id strings. The nested Builder keeps its own instance because it maps
		/// to a different Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/heatmaps/HeatmapTileProvider", typeof (global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider));

		/// <summary>
		/// Raw JNI handle of the Java class that _members resolved.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime the member cache for this type, so invocations made for instances of
		/// this class resolve against the right Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime compares an instance against ThresholdClass and ThresholdType to decide
		/// whether a call needs Java virtual dispatch or a non-virtual call on this declared class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. transfer says whether
		/// the new wrapper takes ownership of javaReference or leaves it with the caller.
		/// </summary>
		protected HeatmapTileProvider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Holds the delegate Java calls back through for getTile. It is created on first request
		/// and reused afterwards.
		/// </summary>
		static Delegate cb_getTile_III;

		/// <summary>
		/// The Register attribute on GetTile names this method as its handler, so the runtime calls
		/// it when it binds native methods for a managed subclass. The null check builds the
		/// delegate only once it is needed.
		/// </summary>
		static Delegate GetGetTile_IIIHandler ()
		{
			if (cb_getTile_III == null)
				cb_getTile_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_L) n_GetTile_III);
			return cb_getTile_III;
		}

		/// <summary>
		/// Entry point when Java calls getTile on a managed subclass. It finds the managed peer
		/// without taking ownership, because the reference belongs to the JNI caller. It then calls
		/// the virtual GetTile so an override runs, and turns the returned Tile into a new local
		/// reference for Java to own.
		/// </summary>
		static IntPtr n_GetTile_III (IntPtr jnienv, IntPtr native__this, int x, int y, int zoom)
		{
			global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetTile (x, y, zoom));
		}

#pragma warning disable 0169
		// This method is called on (potentially) derived instances.  Override `GetTile(int,int,int)`
		[Register ("getTile", "(III)Lcom/google/android/gms/maps/model/Tile;", "GetGetTile_IIIHandler")]
		public virtual unsafe global::Android.Gms.Maps.Model.Tile GetTile (int x, int y, int zoom)
		{
			// The format is the Java method name, a dot, then the JNI signature. Here (III) means
			// three Java ints in, and the part after ) is the Tile return type.
			const string __id = "getTile.(III)Lcom/google/android/gms/maps/model/Tile;";
			try {
				// There are three slots, filled in the same x, y, zoom order as the signature. A
				// different order would pass the tile column as the row, or the row as the zoom.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (x);
				__args [1] = new JniArgumentValue (y);
				__args [2] = new JniArgumentValue (zoom);
				// InvokeVirtualObjectMethod picks virtual or non-virtual dispatch from the runtime
				// type of this. As a result, an override that calls base.GetTile reaches the Java
				// implementation instead of looping back into itself.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Tile> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
#pragma warning restore 0169

		static Delegate cb_setData_Ljava_util_Collection_;

		static Delegate GetSetData_Ljava_util_Collection_Handler ()
		{
			if (cb_setData_Ljava_util_Collection_ == null)
				cb_setData_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetData_Ljava_util_Collection_);
			return cb_setData_Ljava_util_Collection_;
		}

		/// <summary>
		/// Callback for Java's setData. The incoming collection is wrapped, not copied, and the
		/// wrapper does not own native_data.
		/// </summary>
		static void n_SetData_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_data)
		{
			global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.ICollection<global::Android.Gms.Maps.Model.LatLng> data = global::Android.Runtime.JavaCollection<global::Android.Gms.Maps.Model.LatLng>.FromJniHandle (native_data, JniHandleOwnership.DoNotTransfer);
			__this.SetData (data);
		}

#pragma warning disable 0169
		// This method is called on (potentially) derived instances.  Override `SetData(java.util.Collection<com.google.android.gms.maps.model.LatLng>)`
		[Register ("setData", "(Ljava/util/Collection;)V", "GetSetData_Ljava_util_Collection_Handler")]
		public virtual unsafe void SetData (global::System.Collections.Generic.ICollection<global::Android.Gms.Maps.Model.LatLng> data)
		{
			// (Ljava/util/Collection;)V takes one Java Collection and returns void.
			const string __id = "setData.(Ljava/util/Collection;)V";
			// Produces a local Java reference for the managed collection. It must be released
			// afterwards, which the finally block below does.
			IntPtr native_data = global::Android.Runtime.JavaCollection<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_data);
				// The pointer-sized local reference is the only argument. Java sees a Collection,
				// and the element type LatLng is not checked by this call.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Runs even when the Java call throws, so a failed call does not leak a local
				// reference. Local reference tables are limited in size, and repeated leaks can
				// exhaust them.
				JNIEnv.DeleteLocalRef (native_data);
				// Keeps the managed collection reachable until after the Java call, so it cannot
				// be finalized while Java may still be reading through the reference made from it.
				GC.KeepAlive (data);
			}
		}
#pragma warning restore 0169

		static Delegate cb_setGradient_Lcom_google_maps_android_heatmaps_Gradient_;

		static Delegate GetSetGradient_Lcom_google_maps_android_heatmaps_Gradient_Handler ()
		{
			if (cb_setGradient_Lcom_google_maps_android_heatmaps_Gradient_ == null)
				cb_setGradient_Lcom_google_maps_android_heatmaps_Gradient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetGradient_Lcom_google_maps_android_heatmaps_Gradient_);
			return cb_setGradient_Lcom_google_maps_android_heatmaps_Gradient_;
		}

		/// <summary>
		/// Java-to-managed path for setGradient. A null Java gradient arrives as IntPtr.Zero, and
		/// GetObject turns that into a null wrapper.
		/// </summary>
		static void n_SetGradient_Lcom_google_maps_android_heatmaps_Gradient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_gradient)
		{
			global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Heatmaps.Gradient gradient = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.Gradient> (native_gradient, JniHandleOwnership.DoNotTransfer);
			__this.SetGradient (gradient);
		}

#pragma warning disable 0169
		// This method is called on (potentially) derived instances.  Override `SetGradient(com.google.maps.android.heatmaps.Gradient)`
		[Register ("setGradient", "(Lcom/google/maps/android/heatmaps/Gradient;)V", "GetSetGradient_Lcom_google_maps_android_heatmaps_Gradient_Handler")]
		public virtual unsafe void SetGradient (global::Com.Google.Maps.Android.Heatmaps.Gradient gradient)
		{
			const string __id = "setGradient.(Lcom/google/maps/android/heatmaps/Gradient;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null gradient is sent as IntPtr.Zero, which Java receives as null. How the
				// Java side handles that is decided there.
				__args [0] = new JniArgumentValue ((gradient == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gradient).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Stops the gradient wrapper from being collected, and its handle released, while
				// Java is still using that handle.
				GC.KeepAlive (gradient);
			}
		}
#pragma warning restore 0169

		static Delegate cb_setMaxIntensity_D;

		static Delegate GetSetMaxIntensity_DHandler ()
		{
			if (cb_setMaxIntensity_D == null)
				cb_setMaxIntensity_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_V) n_SetMaxIntensity_D);
			return cb_setMaxIntensity_D;
		}

		/// <summary>
		/// Receives the Java double directly. Primitive arguments need no reference conversion or
		/// cleanup.
		/// </summary>
		static void n_SetMaxIntensity_D (IntPtr jnienv, IntPtr native__this, double intensity)
		{
			global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMaxIntensity (intensity);
		}

#pragma warning disable 0169
		// This method is called on (potentially) derived instances.  Override `SetMaxIntensity(double)`
		[Register ("setMaxIntensity", "(D)V", "GetSetMaxIntensity_DHandler")]
		public virtual unsafe void SetMaxIntensity (double intensity)
		{
			// Primitive argument only, so there is no try/finally: there is no reference to delete
			// and nothing to keep alive.
			const string __id = "setMaxIntensity.(D)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (intensity);
			// The double passes to Java unchanged. This method does no range checking.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
#pragma warning restore 0169

		static Delegate cb_setOpacity_D;

		static Delegate GetSetOpacity_DHandler ()
		{
			if (cb_setOpacity_D == null)
				cb_setOpacity_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_V) n_SetOpacity_D);
			return cb_setOpacity_D;
		}

		/// <summary>
		/// Callback for Java's setOpacity, so a managed override of SetOpacity sees calls made from
		/// Java.
		/// </summary>
		static void n_SetOpacity_D (IntPtr jnienv, IntPtr native__this, double opacity)
		{
			global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetOpacity (opacity);
		}

#pragma warning disable 0169
		// This method is called on (potentially) derived instances.  Override `SetOpacity(double)`
		[Register ("setOpacity", "(D)V", "GetSetOpacity_DHandler")]
		public virtual unsafe void SetOpacity (double opacity)
		{
			// (D)V is one Java double returning void. DefaultOpacity above is a compile-time
			// constant of 0.7 that callers can pass here.
			const string __id = "setOpacity.(D)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (opacity);
			// Any value, including negative ones or values above 1, is forwarded as is. Whatever
			// checking Java does is the only checking.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
#pragma warning restore 0169

		static Delegate cb_setRadius_I;

		static Delegate GetSetRadius_IHandler ()
		{
			if (cb_setRadius_I == null)
				cb_setRadius_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetRadius_I);
			return cb_setRadius_I;
		}

		/// <summary>
		/// Callback for Java's setRadius, so a managed override of SetRadius sees calls made from
		/// Java.
		/// </summary>
		static void n_SetRadius_I (IntPtr jnienv, IntPtr native__this, int radius)
		{
			global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRadius (radius);
		}

#pragma warning disable 0169
		// This method is called on (potentially) derived instances.  Override `SetRadius(int)`
		[Register ("setRadius", "(I)V", "GetSetRadius_IHandler")]
		public virtual unsafe void SetRadius (int radius)
		{
			// (I)V is one Java int returning void. DefaultRadius is a compile-time constant of 20,
			// so it is copied into callers' code at their compile time.
			const string __id = "setRadius.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (radius);
			// The radius is forwarded without a check here. Zero or negative values reach Java
			// unchanged.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
#pragma warning restore 0169

		static Delegate cb_setWeightedData_Ljava_util_Collection_;

		static Delegate GetSetWeightedData_Ljava_util_Collection_Handler ()
		{
			if (cb_setWeightedData_Ljava_util_Collection_ == null)
				cb_setWeightedData_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetWeightedData_Ljava_util_Collection_);
			return cb_setWeightedData_Ljava_util_Collection_;
		}

		/// <summary>
		/// Same pattern as the setData callback, but the Java collection is wrapped with
		/// WeightedLatLng elements.
		/// </summary>
		static void n_SetWeightedData_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_data)
		{
			global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.ICollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng> data = global::Android.Runtime.JavaCollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng>.FromJniHandle (native_data, JniHandleOwnership.DoNotTransfer);
			__this.SetWeightedData (data);
		}

#pragma warning disable 0169
		// This method is called on (potentially) derived instances.  Override `SetWeightedData(java.util.Collection<com.google.maps.android.heatmaps.WeightedLatLng>)`
		[Register ("setWeightedData", "(Ljava/util/Collection;)V", "GetSetWeightedData_Ljava_util_Collection_Handler")]
		public virtual unsafe void SetWeightedData (global::System.Collections.Generic.ICollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng> data)
		{
			const string __id = "setWeightedData.(Ljava/util/Collection;)V";
			// Works like SetData but the elements are WeightedLatLng. The local reference created
			// here is released in the finally block below.
			IntPtr native_data = global::Android.Runtime.JavaCollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng>.ToLocalJniHandle (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_data);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting the reference in finally keeps the local reference count balanced when
				// Java throws.
				JNIEnv.DeleteLocalRef (native_data);
				GC.KeepAlive (data);
			}
		}
#pragma warning restore 0169

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='HeatmapTileProvider.Builder']"
		[global::Android.Runtime.Register ("com/google/maps/android/heatmaps/HeatmapTileProvider$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object
		{
			/// <summary>
			/// The JNI name uses $ because Builder is a nested Java class. Member lookups for
			/// Builder go through this cache, not the outer class's.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/heatmaps/HeatmapTileProvider$Builder", typeof (global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder));

			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java Builder. The public constructor below is the one that creates
			/// a new Java object.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.heatmaps']/class[@name='HeatmapTileProvider.Builder']/constructor[@name='HeatmapTileProvider.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// ()V selects the Java no-argument constructor.
				const string __id = "()V";

				// A nonzero handle means this instance is already tied to a Java object. Creating
				// another Java object here would orphan that one.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// Passing the runtime type lets a managed subclass get its own Java counterpart
				// instead of a plain Builder. The null means no constructor arguments.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The handle is attached before FinishCreateInstance runs the Java constructor.
				// That way, any callback made during construction can already find this managed
				// peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

			/// <summary>
			/// Cached callback delegate for build, created on first use by GetBuildHandler.
			/// </summary>
			static Delegate cb_build;

			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Lets a managed override of Build answer Java callers. The provider it returns is
			/// handed back as a new local reference.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

#pragma warning disable 0169
			// This method is called on (potentially) derived instances.  Override `Build()`
			[Register ("build", "()Lcom/google/maps/android/heatmaps/HeatmapTileProvider;", "GetBuildHandler")]
			public virtual unsafe global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider Build ()
			{
				const string __id = "build.()Lcom/google/maps/android/heatmaps/HeatmapTileProvider;";
				try {
					// build takes no arguments, so null is passed for the argument array. The
					// returned provider wrapper takes ownership of Java's local reference.
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
#pragma warning restore 0169

			static Delegate cb_data_Ljava_util_Collection_;

			static Delegate GetData_Ljava_util_Collection_Handler ()
			{
				if (cb_data_Ljava_util_Collection_ == null)
					cb_data_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Data_Ljava_util_Collection_);
				return cb_data_Ljava_util_Collection_;
			}

			/// <summary>
			/// Java-to-managed path for data(). It wraps the collection without ownership and
			/// returns the resulting Builder as a local reference.
			/// </summary>
			static IntPtr n_Data_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_val)
			{
				global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<global::Android.Gms.Maps.Model.LatLng> val = global::Android.Runtime.JavaCollection<global::Android.Gms.Maps.Model.LatLng>.FromJniHandle (native_val, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Data (val));
			}

#pragma warning disable 0169
			// This method is called on (potentially) derived instances.  Override `Data(java.util.Collection<com.google.android.gms.maps.model.LatLng>)`
			[Register ("data", "(Ljava/util/Collection;)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;", "GetData_Ljava_util_Collection_Handler")]
			public virtual unsafe global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder Data (global::System.Collections.Generic.ICollection<global::Android.Gms.Maps.Model.LatLng> val)
			{
				// The signature takes a Collection and returns a Builder, which is what lets calls
				// be chained.
				const string __id = "data.(Ljava/util/Collection;)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;";
				// Makes a local Java reference for the point collection. It is released in finally
				// whether or not Java throws.
				IntPtr native_val = global::Android.Runtime.JavaCollection<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (val);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_val);
					// The returned Builder wraps whatever object Java returns. This code does not
					// check whether that is the same Java object as this.
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// The input reference is freed only after Java returns, because Java reads the
					// collection during the call.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_val);
					GC.KeepAlive (val);
				}
			}
#pragma warning restore 0169

			static Delegate cb_gradient_Lcom_google_maps_android_heatmaps_Gradient_;

			static Delegate GetGradient_Lcom_google_maps_android_heatmaps_Gradient_Handler ()
			{
				if (cb_gradient_Lcom_google_maps_android_heatmaps_Gradient_ == null)
					cb_gradient_Lcom_google_maps_android_heatmaps_Gradient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Gradient_Lcom_google_maps_android_heatmaps_Gradient_);
				return cb_gradient_Lcom_google_maps_android_heatmaps_Gradient_;
			}

			/// <summary>
			/// Callback for Java's gradient(). A null gradient reference becomes a null managed
			/// argument.
			/// </summary>
			static IntPtr n_Gradient_Lcom_google_maps_android_heatmaps_Gradient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_val)
			{
				global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Google.Maps.Android.Heatmaps.Gradient val = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.Gradient> (native_val, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Gradient (val));
			}

#pragma warning disable 0169
			// This method is called on (potentially) derived instances.  Override `Gradient(com.google.maps.android.heatmaps.Gradient)`
			[Register ("gradient", "(Lcom/google/maps/android/heatmaps/Gradient;)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;", "GetGradient_Lcom_google_maps_android_heatmaps_Gradient_Handler")]
			public virtual unsafe global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder Gradient (global::Com.Google.Maps.Android.Heatmaps.Gradient val)
			{
				// The signature takes a Gradient and returns a Builder.
				const string __id = "gradient.(Lcom/google/maps/android/heatmaps/Gradient;)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null gradient is sent as Java null and is not rejected here.
					__args [0] = new JniArgumentValue ((val == null) ? IntPtr.Zero : ((global::Java.Lang.Object) val).Handle);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps val reachable so its Java handle stays valid through the call.
					GC.KeepAlive (val);
				}
			}
#pragma warning restore 0169

			static Delegate cb_maxIntensity_D;

			static Delegate GetMaxIntensity_DHandler ()
			{
				if (cb_maxIntensity_D == null)
					cb_maxIntensity_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_L) n_MaxIntensity_D);
				return cb_maxIntensity_D;
			}

			/// <summary>
			/// Callback for Java's maxIntensity(). The double arrives unconverted and the resulting
			/// Builder goes back as a local reference.
			/// </summary>
			static IntPtr n_MaxIntensity_D (IntPtr jnienv, IntPtr native__this, double val)
			{
				global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.MaxIntensity (val));
			}

#pragma warning disable 0169
			// This method is called on (potentially) derived instances.  Override `MaxIntensity(double)`
			[Register ("maxIntensity", "(D)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;", "GetMaxIntensity_DHandler")]
			public virtual unsafe global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder MaxIntensity (double val)
			{
				// (D) takes one double, and the return type after ) is the nested Builder.
				const string __id = "maxIntensity.(D)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (val);
				// No cleanup block is needed because the only argument is a primitive.
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			static Delegate cb_opacity_D;

			static Delegate GetOpacity_DHandler ()
			{
				if (cb_opacity_D == null)
					cb_opacity_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_L) n_Opacity_D);
				return cb_opacity_D;
			}

			/// <summary>
			/// Callback for Java's opacity() on a managed subclass.
			/// </summary>
			static IntPtr n_Opacity_D (IntPtr jnienv, IntPtr native__this, double val)
			{
				global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Opacity (val));
			}

#pragma warning disable 0169
			// This method is called on (potentially) derived instances.  Override `Opacity(double)`
			[Register ("opacity", "(D)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;", "GetOpacity_DHandler")]
			public virtual unsafe global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder Opacity (double val)
			{
				// Takes one double and returns the Builder for chaining.
				const string __id = "opacity.(D)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (val);
				// TransferLocalRef gives the returned reference to the new wrapper. Using
				// DoNotTransfer here would leave the local reference undeleted.
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			static Delegate cb_radius_I;

			static Delegate GetRadius_IHandler ()
			{
				if (cb_radius_I == null)
					cb_radius_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_Radius_I);
				return cb_radius_I;
			}

			/// <summary>
			/// Callback for Java's radius() on a managed subclass.
			/// </summary>
			static IntPtr n_Radius_I (IntPtr jnienv, IntPtr native__this, int val)
			{
				global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Radius (val));
			}

#pragma warning disable 0169
			// This method is called on (potentially) derived instances.  Override `Radius(int)`
			[Register ("radius", "(I)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;", "GetRadius_IHandler")]
			public virtual unsafe global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder Radius (int val)
			{
				// (I) means one Java int. The value is not validated on this side.
				const string __id = "radius.(I)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (val);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			static Delegate cb_weightedData_Ljava_util_Collection_;

			static Delegate GetWeightedData_Ljava_util_Collection_Handler ()
			{
				if (cb_weightedData_Ljava_util_Collection_ == null)
					cb_weightedData_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_WeightedData_Ljava_util_Collection_);
				return cb_weightedData_Ljava_util_Collection_;
			}

			/// <summary>
			/// Callback for Java's weightedData(). It wraps the incoming collection with
			/// WeightedLatLng elements without taking ownership.
			/// </summary>
			static IntPtr n_WeightedData_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_val)
			{
				global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng> val = global::Android.Runtime.JavaCollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng>.FromJniHandle (native_val, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WeightedData (val));
			}

#pragma warning disable 0169
			// This method is called on (potentially) derived instances.  Override `WeightedData(java.util.Collection<com.google.maps.android.heatmaps.WeightedLatLng>)`
			[Register ("weightedData", "(Ljava/util/Collection;)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;", "GetWeightedData_Ljava_util_Collection_Handler")]
			public virtual unsafe global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder WeightedData (global::System.Collections.Generic.ICollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng> val)
			{
				// Takes a Collection of weighted points and returns a Builder.
				const string __id = "weightedData.(Ljava/util/Collection;)Lcom/google/maps/android/heatmaps/HeatmapTileProvider$Builder;";
				// This local reference exists only for the length of the call and is deleted in
				// finally below.
				IntPtr native_val = global::Android.Runtime.JavaCollection<global::Com.Google.Maps.Android.Heatmaps.WeightedLatLng>.ToLocalJniHandle (val);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_val);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Heatmaps.HeatmapTileProvider.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the argument reference whether the call returned or threw. The
					// returned Builder holds its own separate reference.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_val);
					GC.KeepAlive (val);
				}
			}
#pragma warning restore 0169

		}
	}
}
