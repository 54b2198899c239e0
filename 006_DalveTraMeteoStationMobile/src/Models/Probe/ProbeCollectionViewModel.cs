/*
 * Collects tester readings between a start and an end request. Start and Stop on the service
 * switch isCollecting, and each RecordReceived event taken while collecting is paired with the
 * position reader's latest item, appended to Items and reported through ReadingsReceived. The
 * progress properties are all derived from the count of valid items against the service's
 * CurrentMaxMeasurementCount, so every change to Items goes through OnReadingsChanged to refresh
 * them. Subscribe must be called for records and tester state to arrive, and Unsubscribe detaches
 * both handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Nitro.Services.Nitro;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    /// <summary>
    /// A collection with the Bluetooth tester: each tester record is paired with the last known
    /// position and kept in Items; the collection is complete once the service's maximum count of
    /// valid readings is reached.
    /// </summary>
    public class ProbeCollectionViewModel : IProbeCollectionViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the readings added by one tester record.
        /// </summary>
        public event EventHandler<IEnumerable<ProbeRecord>> ReadingsReceived;

        /// <summary>
        /// Gate for incoming records: set by RequestCollectionStart and cleared by
        /// RequestCollectionEnd.
        /// </summary>
        private bool isCollecting;
        /// <summary>
        /// Null until Subscribe first reads the tester connection.
        /// </summary>
        private TesterReaderState? testerState;

        public ProbeCollectionViewModel(CollectorService service)
        {
            Service = service;

            UndoCommand = new Command(() =>
            {
                // Checked again here because the command can run regardless of CanUndo; the check
                // prevents RemoveAt(-1) on an empty list and stops undo once the collection is
                // complete.
                if (CanUndo)
                {
                    Items.RemoveAt(Items.Count - 1);
                    OnReadingsChanged();
                }
            });
            ResetCommand = new Command(() =>
            {
                Items.Clear();
                OnReadingsChanged();
            });
        }

        public CollectorService Service { get; }

        public ICollectorService CollectorService => Service;

        public ObservableCollection<ProbeRecord> Items { get; } = new ObservableCollection<ProbeRecord>();

        /// <summary>
        /// The tester's records carry no calibration state, so a connected tester counts as
        /// calibrated and a lost connection as lost.
        /// </summary>
        public TesterReaderState? TesterState
        {
            get => testerState;
            private set
            {
                if (testerState == value)
                {
                    return;
                }

                testerState = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCalibrationReady));
            }
        }

        /// <summary>
        /// Null while the tester state is unknown.
        /// </summary>
        public bool? IsCalibrationReady => TesterState == null ? (bool?)null : TesterState == TesterReaderState.Calibrated;

        /// <summary>
        /// Only valid records count toward progress; invalid ones stay in Items. For example, three
        /// items, one of them without a position, with a maximum of 5 give a count of 2 and the
        /// text "2/5".
        /// </summary>
        public int AccumulatedRecordsCount => Items.Count(x => x.IsValid);

        public bool IsCollectionComplete => AccumulatedRecordsCount >= Service.CurrentMaxMeasurementCount;

        /// <summary>
        /// True when one more valid reading completes the collection.
        /// </summary>
        public bool IsCollectionAlmostComplete => AccumulatedRecordsCount >= Service.CurrentMaxMeasurementCount - 1;

        public string CurrentStepText => $"{AccumulatedRecordsCount}/{Service.CurrentMaxMeasurementCount}";

        /// <summary>
        /// Undo and reset are offered only while some record exists and the collection is not yet
        /// complete.
        /// </summary>
        public bool CanUndo => Items.Count > 0 && !IsCollectionComplete;

        public bool CanReset => Items.Count > 0 && !IsCollectionComplete;

        public Command UndoCommand { get; }

        public Command ResetCommand { get; }

        /// <summary>
        /// Reads the tester state at once, so TesterState is set before any StateChanged event
        /// arrives.
        /// </summary>
        public void Subscribe()
        {
            Service.RecordReceived += Service_RecordReceived;
            Service.TesterReader.StateChanged += TesterReader_StateChanged;
            UpdateTesterState();
        }

        public void Unsubscribe()
        {
            Service.RecordReceived -= Service_RecordReceived;
            Service.TesterReader.StateChanged -= TesterReader_StateChanged;
        }

        public Task<IEnumerable<ProbeRecord>> GetFinalCollection()
            => Task.FromResult<IEnumerable<ProbeRecord>>(Items.ToArray());

        public Task<bool> RequestCollectionStart()
        {
            isCollecting = true;
            Service.Start();
            return Task.FromResult(true);
        }

        /// <summary>
        /// isComplete is not used here; completion follows only from the valid count.
        /// </summary>
        public Task<bool> RequestCollectionEnd(bool isComplete)
        {
            isCollecting = false;
            Service.Stop();
            return Task.FromResult(true);
        }

        private void TesterReader_StateChanged(object sender, EventArgs e) => UpdateTesterState();

        private void UpdateTesterState()
        {
            // An IsConnected of null or false both map to Lost.
            TesterState = Service.TesterReader.IsConnected == true ? TesterReaderState.Calibrated : TesterReaderState.Lost;
        }

        private void Service_RecordReceived(object sender, TimestampedItem<TesterRecord> e)
        {
            // Records that arrive before the start, after the end or after completion are dropped,
            // so the valid count stops at the maximum.
            if (!isCollecting || IsCollectionComplete)
            {
                return;
            }

            // A reading counts only with a position and a positive value.
            var position = Service.PositionReader.Items.LastOrDefault();
            // A missing Spad lifts to null > 0, which is false, so such a record is still added
            // but marked invalid.
            var record = new ProbeRecord
            {
                Tester = e,
                Position = position,
                IsValid = position?.Data != null && e.Data?.Spad > 0
            };

            // Listeners of ReadingsReceived see Items and the derived properties already updated.
            Items.Add(record);
            OnReadingsChanged();

            ReadingsReceived?.Invoke(this, new[] { record });
        }

        private void OnReadingsChanged()
        {
            // Every property derived from Items is refreshed together, since each one depends on
            // the count.
            OnPropertyChanged(nameof(AccumulatedRecordsCount));
            OnPropertyChanged(nameof(CurrentStepText));
            OnPropertyChanged(nameof(CanUndo));
            OnPropertyChanged(nameof(CanReset));
            OnPropertyChanged(nameof(IsCollectionAlmostComplete));
            OnPropertyChanged(nameof(IsCollectionComplete));
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
