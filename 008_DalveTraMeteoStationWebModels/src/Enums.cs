/*
 * Enumerations for the web models, split over two namespaces: features, subscription tiers,
 * substances, concentrations, lengths and units of measure, network and guard kinds, and grant
 * rights and types. Most are plain numbered lists, while NetworkConnectionType, GuardType and
 * GrantRight are [Flags] sets that combine with bitwise OR.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models
{
	/// <summary>
	/// Values are explicit and grouped into number ranges with gaps between groups, so each
	/// member's stored number does not depend on declaration order.
	/// </summary>
	public enum Feature
	{
		None = 0,

		Fields = 1,
		Devices = 2,
		MapDeviceMeasurementSelector = 3,
		MapDeviceMeasurementSelectorFull = 4,
		ExportDeviceMeasurements = 5,
		DeviceAccessGrants = 6,
		Alarms = 7,
		ImportFieldsShape = 8,
		FieldAccess = 9,

		NitrogenUptakeObservationWithoutFertilizing = 97,
		NitrogenUptakeObservations = 98,
		NitrogenUptakeConditions = 99,
		NitrogenRecommendation = 101,
		NitrogenRecommendationNegative = 102,
		NitrogenRecommendationYield = 103,
		NitrogenRecommendationAccess = 104,
		NitrogenRecommendationDemo = 105,
		NitrogenRecommendationSupervision = 106,

		ChlorophyllSourceOther = 110,
		SpadUnitAccess = 111,
		
		ProbeStationAssociation = 120,
		
		Fertilizing = 130,
	}

	/// <summary>
	/// Values rise from None to Master in the order declared, so a numeric comparison ranks levels
	/// as they are listed.
	/// </summary>
	public enum SubscriptionLevel
	{
		None = 0,
		Demo = 10,
		Subscriber = 20,
		Owner = 40,
		Distributor = 60,
		Internal = 80,
		Master = 100,
	}

	public enum ChemicalSubstrance	// ISO 6976
	{
		/// <summary> Cálculo del CO2 de combustión producido por el quemado de 1 metro cúbico de cada substancia</summary>
		CO2 = 1,
		NO2 = 2,
		SO2 = 3,
		O2 = 4,
		O3 = 5,
		CO = 6,
		CL2 = 7,
		NH3 = 8,
		H2S = 9,
		HF = 10,
		PH = 11
	}

	public enum DimensionlessConcentration	// Adimensional
	{
		PartsPerMillion = 1 // ppm
	}

	public enum ParticulatesConcentration
	{
		/// <summary> mg/m3 </summary>
		Mass = 1,
		/// <summary> 1/cm3 </summary>
		Number = 2
	}

	/// <summary>
	/// Each value is the power of ten of the unit in metres. Centimetre is -2, that is 10^-2 m, and
	/// Kilometre is 3, that is 10^3 m.
	/// </summary>
	public enum Length
	{
		Nanometre = -9,
		Micrometre = -6,
		Millimetre = -3,
		Centimetre = -2,
		Decimetre = -1,
		Metre = 0,
		Decametre = 1,
		Hectometre = 2,
		Kilometre = 3
	}

	public enum EnvironmentType
	{
		Unspecified = 0,
		Sun = 1,
		Shade = 2,
		Temperature = 3
	}
}

namespace DalveTra.MeteoStation.Web.Models.Enum
{
	public enum PrecipitationUnit
	{
		LitersPerMeterSquared = 1,
		MilimetersPerMeterSquared = 2
	}

	public enum VolumetricContentUnit
	{
		LitersPerMeterSquared = 1,
		MilimetersPerMeterSquared = 2,
		Percent = 3,
		RatioWithPrecipitation = 4,
		MilimeterOverHectare = 5
	}

	public enum WindDirectionUnit
	{
		CardinalArrow = 1,
		Cardinal = 2,
		Degrees = 3,
		Vectorq = 4
	}

	public enum SpeedUnit
	{
		KilometersPerHour = 1,
		MetersPerSecond = 2
	}

	public enum HydrostaticLevelUnit
	{
		HeightMetre = 1,
		HeightDecimetre = 2,
		HeightCentimetre = 3,
		HeightMillimetre = 4,
		VolumeMetreCubic = 5,
		NN = 6,
		BuildingColumn = 7
	}

	public enum AreaUnit
	{
		SquareMeter = 1,
		Are = 2,
		Decare = 3,
		Hectare = 4
	}

	public enum TemperatureUnit
	{
		Celsius = 1,
		Fahrenheit = 2
	}

	public enum DurationUnit
	{
		Second = 1,
		Minute = 2,
		Hour = 3,
		IdleTime = 4,
		Consecutive = 5
	}

	/// <summary>
	/// Each member is its own bit, so WiFi | Ethernet is 10.
	/// </summary>
	[Flags]
	public enum NetworkConnectionType
	{
		Cellular = 1,
		WiFi = 2,
		Bluetooth = 4,
		Ethernet = 8
	}

	public enum TimeZoneOption
	{
		Local = 0,
		Universal = 1,
		Client = 2
	}

	/// <summary>
	/// Tamper | Motion gives 3, and None is the empty set.
	/// </summary>
	[Flags]
	public enum GuardType
	{
		None = 0,
		Tamper = 1,
		Motion = 2,
	}

	/// <summary>
	/// Bits start at 2, so bit 0 carries no right. Default is List | Export = 6, and All is List |
	/// Export | ExactLocation = 14, which does not include Alarm or RemoteControl.
	/// </summary>
	[Flags]
	public enum GrantRight : uint
	{
        None = 0,
        List = 2,
        Export = 4,
        ExactLocation = 8,
        Alarm = 16,
        RemoteControl = 32,
		Default = List | Export,
		All = List | Export | ExactLocation
	}

	public enum GrantType
	{
		None = 0,
		Subscription = 1,
		Shared = 2,
		Demo = 3,
		Supervision = 4,
		Gratis = 5,
		LimitedRead = 6,
		Administrate = 7
	}
}
