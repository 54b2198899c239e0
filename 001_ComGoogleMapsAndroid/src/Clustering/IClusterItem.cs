/*
 * Maps the Java ClusterItem interface to three read-only managed properties: a LatLng position
 * plus a title and snippet string. Every Cluster item and every Algorithm item is bounded by this
 * type in the Java signatures. Each getter routes through a handler on IClusterItemInvoker.
 */
using Android.Runtime;

namespace Com.Google.Maps.Android.Clustering {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/ClusterItem", "", "Com.Google.Maps.Android.Clustering.IClusterItemInvoker")]
	public interface IClusterItem : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// The getPosition signature returns a LatLng. It is nullable, so a Java null comes through
		/// as null.
		/// </summary>
		global::Android.Gms.Maps.Model.LatLng? Position {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']/method[@name='getPosition' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getPosition", "()Lcom/google/android/gms/maps/model/LatLng;", "GetGetPositionHandler:Com.Google.Maps.Android.Clustering.IClusterItemInvoker, GoogleMapsUtility.Droid")]
			get;
		}

		/// <summary>
		/// Java String values from getSnippet arrive as C# strings. Null stays null.
		/// </summary>
		string? Snippet {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']/method[@name='getSnippet' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSnippet", "()Ljava/lang/String;", "GetGetSnippetHandler:Com.Google.Maps.Android.Clustering.IClusterItemInvoker, GoogleMapsUtility.Droid")]
			get;
		}

		/// <summary>
		/// Same conversion as Snippet, for getTitle.
		/// </summary>
		string? Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']/method[@name='getTitle' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler:Com.Google.Maps.Android.Clustering.IClusterItemInvoker, GoogleMapsUtility.Droid")]
			get;
		}

	}
}
