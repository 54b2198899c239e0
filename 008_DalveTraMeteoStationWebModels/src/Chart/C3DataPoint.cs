/*
 * Represents one chart data point as a dictionary from property codes to values, plus a time
 * string. GetPropertyCode builds each code from a measure type key, an aggregation method and an
 * optional sensor port and trait. The Add methods store values under these codes. The lookup
 * helpers read them back and return null or false for missing codes instead of throwing.
 */
namespace DalveTra.MeteoStation.Web.Models.Chart {
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using DalveTra.MeteoStation.Web.Models.Enum;

    //  https://c3js.org/reference.html#data-json
    public class C3DataPoint : Dictionary<string, dynamic> {
        private DateTimeOffset? dateTimeOffset;
        public DateTimeOffset? DateTimeOffset => this.dateTimeOffset;
        public string Time { get; set; }

        public C3DataPoint() { }

        public C3DataPoint(DateTimeOffset date) {
            this.dateTimeOffset = date;
            // Formats the offset's clock time as fourteen digits, from year down to second; the
            // string constructor leaves DateTimeOffset null.
            this.Time = date.ToString("yyyyMMddHHmmss");
        }

        public C3DataPoint(string time) {
            this.Time = time;
        }

        public C3DataPoint Add(string webMeasureTypeKey, AggregationMethod aggregationMethod,
                int? sensorPort, string metaTrait, dynamic value) {
            string code = GetPropertyCode(
                webMeasureTypeKey, aggregationMethod, sensorPort, metaTrait);
            // A code that is already present makes the dictionary's Add throw; returning this
            // allows chained calls.
            this.Add(code, value);
            return this;
        }

        public C3DataPoint Add(
                MeasureType webMeasureType,
                AggregationMethod aggregationMethod,
                int? sensorPort,
                string metaTrait,
                dynamic value) {
            string code = GetPropertyCode(
                webMeasureType, aggregationMethod, sensorPort, metaTrait);
            this.Add(code, value);
            return this;
        }

        public bool TryAdd(
                MeasureType webMeasureType,
                AggregationMethod aggregationMethod,
                int? sensorPort,
                string metaTrait,
                dynamic value, out string key) {
            key = GetPropertyCode(
                webMeasureType, aggregationMethod, sensorPort, metaTrait);

            // On a duplicate, the stored value is kept and false is returned, but key still holds
            // the composed code.
            if (this.ContainsKey(key)) return false;

            this.Add(key, value);
            return true;
        }

        public static string GetPropertyCode(
                MeasureType webMeasureType,
                AggregationMethod aggregationMethod,
                int? sensorPort = null,
                string sensorTrait = null) {
            // The key is the enum's numeric value, not its name.
            return GetPropertyCode(((ulong)webMeasureType).ToString(),
                aggregationMethod, sensorPort, sensorTrait);
        }

        public static string GetPropertyCode(
                string webMeasureTypeKey,
                AggregationMethod aggregationMethod,
                int? sensorPort = null,
                string sensorTrait = null) {
            // Example: key 12, a method whose integer value is 2, port 1 and trait 0.5 give
            // 12_2_1_0p5.
            var name = webMeasureTypeKey + "_" + ((int)aggregationMethod).ToString();
            if (sensorPort.HasValue) name += "_" + sensorPort.Value.ToString();
            if (!string.IsNullOrWhiteSpace(sensorTrait)) {
                name += "_" + sensorTrait;
                // The replacement covers the whole code, key included, and happens only when a
                // trait was appended.
                name = name?.Replace('.', 'p');
            }
            return name;
        }

        /// <summary>
        /// Null means either a missing code or a stored null.
        /// </summary>
        public dynamic GetValueOrDefault(string code) {
            if (this.ContainsKey(code)) return this[code];
            return null;
        }

        public string GetValueOrDefaultToString(string code) {
            if (this.ContainsKey(code)) return Convert.ToString(this[code]);
            return null;
        }

        public bool HasValueFor(string code) =>
            this.ContainsKey(code) && this[code] != null;
    }
}
