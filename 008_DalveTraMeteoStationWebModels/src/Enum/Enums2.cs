using System;

namespace DalveTra.MeteoStation.Web.Models.Enum
{
	/// <summary>
	/// Each measure has its own bit, so any set of measures fits into a single ulong mask.
	/// </summary>
	[Flags]
	public enum MeasureType : ulong
	{
		BatteryVoltage = 1 << 0,
		SolarPanelVoltage = 1 << 1,

		WindDirection = 1 << 2,
		/// <summary>
		/// A combined mask: WindSpeed (256) | WindDirection (4) = 260. Its ToString gives "Wind".
		/// </summary>
		Wind = WindSpeed | WindDirection,

		LeafWetness = 1 << 3,
		AirHumidity = 1 << 4,
		AirPressure = 1 << 5,
		AirTemperature = 1 << 6,
		Precipitation = 1 << 7,
		WindSpeed = 1 << 8,

		EarthHumidity = 1 << 9,
		EarthTemperature = 1 << 10,

		Lightness = 1 << 11,	// from white noise to 100000 lm/m2
		WeatherCondition = 1 << 12,	// dawn, foggy, haze, cloudy, sunny, clear, starry
		SolarRadiation = 1 << 13,	// MJ/m2/d, 0 - 50
		Evapotranspiration = 1 << 14,	// mm
		SolarEnergy = 1 << 15,	// kWh/m2
		SoilWaterContent = 1 << 16,	// % volumetric
		SoilSalinity = 1 << 17,

		DewPoint = 1 << 18,	// ºC
		PrecipitationIntensity = 1 << 19,	// mm/h
		
		ParticulateMatterConcentration = 1 << 20,	// MP2.5: 0 - 1000 µg/m3
		ParticulateMatterSize = 1 << 21,	// diameter: 0.3 - 25 µm
		ChemicalSubstranceConcentration = 1 << 22,	// CO2
		
		WetBulb = 1 << 23,	// ºC
		/// <summary>
		/// The values are explicit, so declaring bit 25 before bit 24 changes nothing.
		/// </summary>
		WetBulbDepression = 1 << 25,	// Depresión de temperatura del termómetro húmedo
		HydrostaticLevel = 1 << 24,

		WaterTemperature = 1 << 26,

		PrecipitationProbability = 1 << 27,	// Probability of precipitation. Whether it is raining, highly likely to rain or not at all

		SunshineDuration = 1 << 28,
		RadiantTemperature = 1 << 29,
		HeatIndex = 1 << 30,
		WindChill = 1ul << 31,

		/// <summary>
		/// Bits 0 - 31 are taken above, so the members below live in the high half and never touch a
		/// low bit; masks such as Wind stay what they were. Measures that a station reports in its
		/// mask (and HasFlag tests) get one bit each, 32 - 59; bits 60 - 62 are free. Derived, combined
		/// and forecast-only types are not mask bits: they set bit 63, which no mask member uses,
		/// plus an ordinal from bit 32 up, so each value is distinct and no mask HasFlag()s them.
		/// </summary>
		AlarmState = 1ul << 32,
		EnvironmentTemperature = 1ul << 33,
		EnvironmentHumidity = 1ul << 34,
		Duration = 1ul << 35,
		DrainageLevel = 1ul << 36,
		IrrigationSystem = 1ul << 37,
		WaterSalinity = 1ul << 38,
		FirmwareUpdate = 1ul << 39,
		ObservationText = 1ul << 40,
		OED = 1ul << 41,
		DropSpectrumPlot = 1ul << 42,
		SupplyValue = 1ul << 43,
		SolarPanelPower = 1ul << 44,
		LeafTemperature = 1ul << 45,
		Irrigation = 1ul << 46,
		FlowRate = 1ul << 47,
		Flow = 1ul << 48,
		SoilMedSuction = 1ul << 49,
		WaterContent = 1ul << 50,
		SoilConductivity = 1ul << 51,
		UvIndex = 1ul << 52,
		Rilevo_CO2 = 1ul << 53,
		Rilevo_Temperatura_Profondita_Aria = 1ul << 54,
		Rilevo_Umidita_Profondita_Aria = 1ul << 55,
		XNitroGranarTemperature = 1ul << 56,
		CTDValue = 1ul << 57,
		ChlorophyllValue = 1ul << 58,
		NDVIValue = 1ul << 59,

		PredictionCode = (1ul << 63) | (1ul << 32),
		PredictionDayCode = (1ul << 63) | (2ul << 32),
		PredictionNightCode = (1ul << 63) | (3ul << 32),
		ForecastTemperatura_2m = (1ul << 63) | (4ul << 32),
		ForecastRugiada_2m = (1ul << 63) | (5ul << 32),
		RainfallRate = (1ul << 63) | (6ul << 32),
		SoilPercipitation = (1ul << 63) | (7ul << 32),
		MinimumAirTemperature = (1ul << 63) | (8ul << 32),
		MaximumAirTemperature = (1ul << 63) | (9ul << 32),
		RelativeHumidityMin = (1ul << 63) | (10ul << 32),
		RelativeHumidityMax = (1ul << 63) | (11ul << 32),
		TemperatureMixed = (1ul << 63) | (12ul << 32),
		SoilTemperatureMixed = (1ul << 63) | (13ul << 32),
		CloudCoverPercents = (1ul << 63) | (14ul << 32),
		// Map marker categories (with Wind): compared by equality, never part of a mask.
		Air = (1ul << 63) | (15ul << 32),
		Rain = (1ul << 63) | (16ul << 32),
		Soil = (1ul << 63) | (17ul << 32),
	}

	public enum ChlorophyllDeviceManufacturer
	{
		Meteobot = 1,
		Yara = 2,
		SpadReference = 3,
		Dualex = 4,
	}

	/// <summary>
	/// Stored as a byte, so values must stay within 0 to 255.
	/// </summary>
	public enum FertilizerType : byte
	{
		Other = 0,
		Nitrogen = 1,
		AmmoniumNitrate = 2,
		AmmoniumSulphate = 3,
		Urea = 4,
		UreaAmmoniumNitrate = 5,
		DiammoniumPhosphate = 6,
		NPK = 7,
		CalciumAmmoniumNitrate = 8,
		UreaAmmoniumNitrateSulphur = 9,
	}

	public enum CropType
	{
		None = 0,
		Wheat = 1,
		Barley = 2,
		Maize = 3,
		Sunflower = 4,
		Rapeseed = 5,
		Triticale = 6,
		Sorgo = 7,
		Rye = 8,
		Oats = 9,

		Soya = 10,
		Peas = 11,
		Beans = 12,
		Chickpeas = 13,

		Potatoes = 14,
		Rice = 15,
		Beet = 16,
		Cotton = 17,
		Tobacco = 18,
		
		Vineyards = 19,

		Apples = 20,
		Pears = 21,
		Plums = 22,
		PeachesNectarines = 23,
		Apricots = 24,
		Cherries = 25,
		SourCherries = 26,
		Walnuts = 27,
		Almonds = 28,
		Hazelnuts = 29,

		Strawberries = 30,
		Raspberries = 31,
		Blackberries = 32,

		Citrus = 33,

		GRASS = 34,
	}

	/// <summary>
	/// Values after Unspecified are implicit, from 1 upward in declaration order; adding a member
	/// anywhere but the end renumbers the ones after it.
	/// </summary>
	public enum CropVariety
	{
		Unspecified = 0,
		Avenue,
		Alcantara,
		Alhambra,
		Anapurna,
		Apilco,
		Basmati,
		Enola,
		Airbus,
		Lazuli,
		Modern,
		Moisson,
		Silverio,
		Solehio,
		Sorrial,
		Sofru,
		Stromboli,
		Falado,
		Forcali,
		Apolon,
		Gabrio,
		Extreme,
		Eternel,
		Zebrets,
		Zemela,
		Ingenio,
		Lazur,
		Passion,
		Pibrac,
		Porticcio,
		Starlord,
		Teres,
		Thracian,
		Ultim,
		Exaltation,
		Filante,
		Flavor,
		Funky,
		KR395,
		Rocinante,
		Sobbel,
		Sosthene,
		Custom,
	}

	public enum NitrogenObservationSource
	{
		Satellite = 0,
		Estimate = 1,
	}

	public enum NitrogenObservationType
	{
		NitrogenNeed = 0,	// Last seeding to first *bbch* register, i.e. 13
		NitrogenApplied = 1,	// Last Nitrogen Fertilization
		NitrogenUptake = 2,
		NitrogenRemaining = 3,
		PlantGrowthCondition = 4,
	}

	/// <summary>
	/// Ignore = -1 is kept separate from None = 0.
	/// </summary>
	public enum AggregationMethod
	{
		Ignore = -1,

		None = 0,
		Min = 1,
		Max = 2,
		Sum = 3,
		Average = 4,

		CardinalWindDirection = 5,
		ChangeMaximum = 6,
		ChangeMaximumMedian = 7,
		EtoHour = 8,
		EtoTotal = 9,
		LastValue = 10,
	}

	/// <summary>
	/// Implicit values from 0, so ThirtyMinutes is 5 despite being the shortest interval; new
	/// members must be appended to keep stored values valid.
	/// </summary>
	public enum AggregationInterval
	{
		None,
		Hour,
		Day,
		Week,
		Month,
		ThirtyMinutes,
		Auto,
		Quarter
	}

	public enum AggregationTimeSpan
	{
		Last3Hours = 1,
		Today = 2,
		Yesterday = 3,
		SinceSeeding = 4,
		SinceYearStart = 5,
		LastHour = 6,
		LatestRecord = 7,	// TimeSpan starts on the latest record
	}

	/// <summary>
	/// Ignore shares value 32 with Continue, so the two cannot be told apart after conversion.
	/// </summary>
	[Flags]
	public enum PromptOption
	{
		None = 0,
		Ok = 1,
		Cancel = 2,
		OkCancel = Ok | Cancel,
		Yes = 4,
		No = 8,
		YesNo = Yes | No,
		Wait = 16,
		Continue = 32,
		Ignore = Continue,
		Retry = 64,
		Abort = 128,
		Error = 256,
		All = Ok | Cancel | Yes | No | Wait | Continue | Retry | Abort | Error
	}

	/// <summary>
	/// Levels rise in severity, so they can be compared numerically.
	/// </summary>
	public enum AlertLevel
	{
		None = 0,
		Normal = 1,
		Warning = 2,
		Critical = 3
	}
}
