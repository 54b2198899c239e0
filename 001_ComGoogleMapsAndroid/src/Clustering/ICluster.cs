/*
 * Maps the Java Cluster interface to managed code as three read-only properties: its items, a
 * position and a count. StaticCluster in this document implements it. Each getter's Register
 * attribute names a handler on IClusterInvoker, which routes calls to Java objects that implement
 * Cluster.
 */
using Android.Runtime;

namespace Com.Google.Maps.Android.Clustering {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='Cluster']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/Cluster", "", "Com.Google.Maps.Android.Clustering.IClusterInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public interface ICluster : global::Android.Runtime.IJavaObject {

		// Typed as a non-generic ICollection because the item type T exists only in the
		// JavaTypeParameters metadata. Callers cast the elements themselves.
		global::System.Collections.ICollection? Items {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='Cluster']/method[@name='getItems' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler:Com.Google.Maps.Android.Clustering.IClusterInvoker, GoogleMapsUtility.Droid")]
			get;
		}

		// Nullable here, while StaticCluster declares it non-nullable. A Java null still arrives
		// as null through this interface.
		global::Android.Gms.Maps.Model.LatLng? Position {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='Cluster']/method[@name='getPosition' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getPosition", "()Lcom/google/android/gms/maps/model/LatLng;", "GetGetPositionHandler:Com.Google.Maps.Android.Clustering.IClusterInvoker, GoogleMapsUtility.Droid")]
			get;
		}

		int Size {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='Cluster']/method[@name='getSize' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSize", "()I", "GetGetSizeHandler:Com.Google.Maps.Android.Clustering.IClusterInvoker, GoogleMapsUtility.Droid")]
			get;
		}

	}
}
