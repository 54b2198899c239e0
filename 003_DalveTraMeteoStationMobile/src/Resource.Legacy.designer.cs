#pragma warning disable 1591

namespace DalveTra.MeteoStation.Mobile {
	
	
	internal partial class Resource {
	}
}
#pragma warning restore 1591
