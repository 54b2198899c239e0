#pragma warning disable 1591

namespace DalveTra.MeteoStation.Mobile {
	
	
	public partial class Resource {
	}
}
#pragma warning restore 1591
