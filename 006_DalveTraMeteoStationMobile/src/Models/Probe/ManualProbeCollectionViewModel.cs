/*
 * Stands in for a tester collection with one chlorophyll value typed by hand. Chlorophyll drives
 * IsValid and ValidationMessage. Ending the collection reads a single position from the service
 * and replaces the stored list with one valid record built from that position and the value.
 * Starting does nothing and always succeeds, and GetFinalCollection returns a snapshot of the
 * list, which stays empty until an end request has passed validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Nitro.Services.Nitro;
using Text = DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    /// <summary>
    /// A collection with a meter that is read by hand: the reading is typed in, and Next
    /// (RequestCollectionEndCommand) takes it with the last known position as the collection.
    /// </summary>
    public class ManualProbeCollectionViewModel : IProbeCollectionViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds at most one record, because RequestCollectionEnd clears it before adding.
        /// </summary>
        private readonly List<ProbeRecord> readings = new List<ProbeRecord>();
        private double? chlorophyll;
        private bool isCollectionComplete;

        public ManualProbeCollectionViewModel(ManualCollectorService service)
        {
            Service = service;
            // The command always ends as complete, and the bool that RequestCollectionEnd returns
            // is dropped, so an invalid value simply records nothing.
            RequestCollectionEndCommand = new Command(async () => await RequestCollectionEnd(true));
        }

        public ManualCollectorService Service { get; }

        public ICollectorService CollectorService => Service;

        public double? Chlorophyll
        {
            get => chlorophyll;
            set
            {
                if (chlorophyll == value)
                {
                    return;
                }

                chlorophyll = value;
                OnPropertyChanged();
                // IsValid and ValidationMessage are computed from Chlorophyll, so bindings to them
                // must be told as well.
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(ValidationMessage));
            }
        }

        /// <summary>
        /// This is a lifted comparison: null &gt; 0 is false, so an empty entry, 0 and negative
        /// values are all invalid, while 12.5 is valid.
        /// </summary>
        public bool IsValid => Chlorophyll > 0;

        /// <summary>
        /// Shown under the entry when a value is typed that is not a valid reading.
        /// </summary>
        public string ValidationMessage => Chlorophyll == null || IsValid ? null : Text.Nitro.PerformMeasurementLeafInvalid;

        public Command RequestCollectionEndCommand { get; }

        public bool IsCollectionComplete
        {
            get => isCollectionComplete;
            private set
            {
                isCollectionComplete = value;
                OnPropertyChanged();
            }
        }

        public Task<IEnumerable<ProbeRecord>> GetFinalCollection()
            => Task.FromResult<IEnumerable<ProbeRecord>>(readings.ToArray());

        public Task<bool> RequestCollectionStart() => Task.FromResult(true);

        public async Task<bool> RequestCollectionEnd(bool isComplete)
        {
            // An invalid value returns false before any position is read, so the earlier record
            // and the completion state stay as they were.
            if (!IsValid)
            {
                return false;
            }

            var position = await Service.PositionReader.ReadAsync();

            // Clearing first makes a repeated end replace the earlier reading rather than add a
            // second one.
            readings.Clear();
            readings.Add(new ProbeRecord
            {
                IsValid = true,
                Position = position,
                Tester = new TimestampedItem<TesterRecord>
                {
                    TimeStamp = DateTimeOffset.Now,
                    Data = new TesterRecord { Timestamp = DateTime.Now, Spad = Chlorophyll.Value, Device = Service.DeviceName }
                }
            });

            // With isComplete false the record is still stored, but the collection is not marked
            // complete.
            IsCollectionComplete = isComplete;
            return true;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
