/*
 * Declares the managed side of the Java Algorithm interface. Items are stored through AddItem,
 * AddItems, RemoveItem, RemoveItems, UpdateItem and ClearItems and read back through Items.
 * Clusters come from GetClusters, which takes one float and maps to a Java method returning
 * java.util.Set. Each member's Register attribute pairs the JNI method name and signature with a
 * handler on IAlgorithmInvoker, which the runtime uses to route calls between the two sides. The
 * Java type parameter T, bounded by ClusterItem, survives only as JavaTypeParameters metadata, so
 * items travel as Java.Lang.Object and collections as non-generic ICollection, and nothing in
 * these C# signatures checks the bound. IScreenBasedAlgorithm extends this interface with
 * camera-related members.
 */
using Android.Runtime;

namespace Com.Google.Maps.Android.Clustering.Algo {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/Algorithm", "", "Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public interface IAlgorithm : global::Android.Runtime.IJavaObject {

		// The getItems signature ()Ljava/util/Collection; returns a Java collection, surfaced here
		// as a nullable, non-generic ICollection whose elements are Java objects rather than typed
		// items. Callers must cast each element themselves. Only a getter is mapped, so the stored
		// set changes solely through the add, remove, update and clear methods below.
		global::System.Collections.ICollection? Items {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getItems' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
			get;
		}

		int MaxDistanceBetweenClusteredItems {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getMaxDistanceBetweenClusteredItems' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
			get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='setMaxDistanceBetweenClusteredItems' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
			set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='addItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[global::Android.Runtime.Register ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		bool AddItem (global::Java.Lang.Object? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='addItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;T&gt;']]"
		[global::Android.Runtime.Register ("addItems", "(Ljava/util/Collection;)Z", "GetAddItems_Ljava_util_Collection_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		bool AddItems (global::System.Collections.ICollection? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='clearItems' and count(parameter)=0]"
		[global::Android.Runtime.Register ("clearItems", "()V", "GetClearItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		void ClearItems ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getClusters' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register ("getClusters", "(F)Ljava/util/Set;", "GetGetClusters_FHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		global::System.Collections.ICollection GetClusters (float p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='lock' and count(parameter)=0]"
		[global::Android.Runtime.Register ("lock", "()V", "GetLockHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		void Lock ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='removeItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[global::Android.Runtime.Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		bool RemoveItem (global::Java.Lang.Object? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='removeItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;T&gt;']]"
		[global::Android.Runtime.Register ("removeItems", "(Ljava/util/Collection;)Z", "GetRemoveItems_Ljava_util_Collection_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		bool RemoveItems (global::System.Collections.ICollection? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='unlock' and count(parameter)=0]"
		[global::Android.Runtime.Register ("unlock", "()V", "GetUnlockHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		void Unlock ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='updateItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[global::Android.Runtime.Register ("updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility.Droid")]
		bool UpdateItem (global::Java.Lang.Object? p0);

	}
}
