/*
 * Turns a five-byte reading into a bindable record of spad, number, battery and temperature
 * values. ParseAll hands the buffer to Raw.TryParse, which copies the bytes at fixed offsets into
 * a Raw instance. ToTesterRecord then converts each raw field to its scaled value and builds the
 * TesterRecord. A buffer of any other length yields an empty sequence rather than an error.
 */
using DalveTra.MeteoStation.Conversion.Utility;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.Models.NitroTester
{
    public class TesterRecord : INotifyPropertyChanged
    {
        /// <summary>
        /// Timestamp and Device are plain properties with no change notification, and
        /// ToTesterRecord leaves both at their defaults.
        /// </summary>
        public DateTime Timestamp { get; set; }

        public int Number { get; set; }

        public double battery;
        /// <summary>
        /// This setter and the ones below skip both the store and the change event when the value
        /// is equal; NaN never compares equal, so assigning NaN always raises PropertyChanged.
        /// </summary>
        public double Battery
        {
            get => battery;
            set
            {
                if (battery == value)
                {
                    return;
                }

                battery = value;
                OnPropertyChanged();
            }
        }

        public double temperature;
        public double Temperature
        {
            get => temperature;
            set
            {
                if (temperature == value)
                {
                    return;
                }

                temperature = value;
                OnPropertyChanged();
            }
        }

        public double spad;
        public double Spad
        {
            get => spad;
            set
            {
                if (spad == value)
                {
                    return;
                }

                spad = value;
                OnPropertyChanged();
            }
        }

        public string Device { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns at most one record. A null array converts to an empty span and, like any length
        /// other than DataLength, makes TryParse fail, which gives an empty sequence.
        /// </summary>
        public static IEnumerable<TesterRecord> ParseAll(byte[] buffer)
        {
            if (Raw.TryParse(buffer, out var record))
            {
                return Enumerable.Repeat(record.ToTesterRecord(), 1);
            }

            return Enumerable.Empty<TesterRecord>();
        }

        internal class Raw
        {
            internal class Constants
            {
                /// <summary>
                /// Layout: bytes 0–1 hold spad, byte 2 the number, byte 3 the battery and byte 4
                /// the temperature. TryParse reads the bytes at these offsets.
                /// </summary>
                internal const int DataLength = 5;

                internal const int SpadIndex = 0;
                internal const int NumberIndex = 2;
                internal const int BatteryIndex = 3;
                internal const int TemperatureIndex = 4;

                /// <summary>
                /// GetBatteryVoltage computes Intercept * raw^Slope and rounds to two decimals; for
                /// a raw byte of 200 this is about 0.017447 * 215.97, which gives 3.77.
                /// </summary>
                internal const double BatteryRegressionSlope = 1.01449819596687;
                internal const double BatteryRegressionIntercept = 0.017447057384081;
            }

            public byte[] Spad { get; set; }
            public byte Number { get; set; }
            public byte Battery { get; set; }
            public byte Temperature { get; set; }

            public static bool TryParse(Span<byte> buffer, out Raw @record)
            {
                if (buffer != null && buffer.Length == Constants.DataLength)
                {
                    // Spad is copied into its own two-byte array, so the Raw keeps no reference to
                    // the caller's buffer.
                    @record = new Raw()
                    {
                        Spad = buffer.Slice(Constants.SpadIndex, 2).ToArray(),
                        Number = buffer[Constants.NumberIndex],
                        Battery = buffer[Constants.BatteryIndex],
                        Temperature = buffer[Constants.TemperatureIndex]
                    };

                    return true;
                }
                else
                {
                    @record = null;
                    return false;
                }
            }

            public TesterRecord ToTesterRecord()
            {
                return new TesterRecord()
                {
                    Spad = GetSpad(Spad),
                    Number = Number,
                    Battery = GetBatteryVoltage(Battery),
                    Temperature = GetTemperature(Temperature)
                };
            }

            private static double GetBatteryVoltage(byte raw)
            {
                return Math.Round(Constants.BatteryRegressionIntercept * Math.Pow(raw, Constants.BatteryRegressionSlope), 2, MidpointRounding.AwayFromZero);
            }

            private static double GetTemperature(byte raw)
            {
                // The raw byte is scaled linearly into a voltage, converted with the default NTC
                // thermistor specification, and rounded to one decimal with halves rounded away
                // from zero.
                var voltage = 0.011764705882352941 * raw;
                var temp = Thermistor.GetNTC(voltage, Thermistor.Specification.DefaultNTC);

                return Math.Round(temp, 1, MidpointRounding.AwayFromZero);
            }

            private static double GetSpad(byte[] bytes)
            {
                // Byte 0 is the high-order byte. On little-endian hosts the pair is reversed
                // before ToInt16, so 0x01 0x2C reads as 300 and returns 30.0, and a value with the
                // top bit set comes out negative.
                if (BitConverter.IsLittleEndian)
                    bytes = bytes.Reverse().ToArray();

                return BitConverter.ToInt16(bytes, 0) * 0.1;
            }
        }
    }
}
