// Stand-in for Plugin.BluetoothLE's platform Adapter: no radio; its status and the devices it finds are handed to it.
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Plugin.BluetoothLE
{
    public class Adapter : IAdapter
    {
        /// <summary>
        /// The environment variable that gives the adapter's status at start (an AdapterStatus name);
        /// PoweredOn when unset.
        /// </summary>
        public const string StatusSetting = "METEOBOT_BLE_STATUS";

        readonly BehaviorSubject<AdapterStatus> status;
        readonly Subject<IScanResult> scanResults = new Subject<IScanResult>();
        readonly Subject<Unit> scanStopped = new Subject<Unit>();
        readonly object gate = new object();
        bool isScanning;

        /// <summary>
        /// In this stub the start status comes from the StatusSetting variable and changes only
        /// through SetStatus, unlike the library's Adapter, which reads it from the device's
        /// Bluetooth radio.
        /// </summary>
        public Adapter()
            : this(GetStatusSetting())
        {
        }

        public Adapter(AdapterStatus initialStatus)
        {
            status = new BehaviorSubject<AdapterStatus>(initialStatus);
        }

        public AdapterStatus Status => status.Value;

        public bool IsScanning
        {
            get
            {
                lock (gate)
                {
                    return isScanning;
                }
            }
        }

        public IObservable<AdapterStatus> WhenStatusChanged()
        {
            return status.DistinctUntilChanged();
        }

        /// <summary>
        /// The config is ignored here, so no service filter or scan type applies. Only results
        /// passed to ReportScanResult arrive, unlike the library, which scans with the platform
        /// radio.
        /// </summary>
        public IObservable<IScanResult> Scan(ScanConfig config = null)
        {
            return Observable.Create<IScanResult>(observer =>
            {
                lock (gate)
                {
                    if (Status != AdapterStatus.PoweredOn)
                    {
                        observer.OnError(new InvalidOperationException($"The adapter is {Status}"));
                        return () => { };
                    }
                    if (isScanning)
                    {
                        observer.OnError(new InvalidOperationException("A scan is already running"));
                        return () => { };
                    }
                    isScanning = true;
                }

                var subscription = scanResults
                    .TakeUntil(scanStopped)
                    .Subscribe(observer);

                return () =>
                {
                    subscription.Dispose();
                    lock (gate)
                    {
                        isScanning = false;
                    }
                };
            });
        }

        public void StopScan()
        {
            lock (gate)
            {
                isScanning = false;
            }
            scanStopped.OnNext(Unit.Default);
        }

        /// <summary>The adapter's status changes (powered on or off, ...); subscribers of WhenStatusChanged hear it.</summary>
        public void SetStatus(AdapterStatus value)
        {
            status.OnNext(value);
        }

        /// <summary>A device was heard: running scans report it.</summary>
        public void ReportScanResult(IScanResult result)
        {
            scanResults.OnNext(result);
        }

        static AdapterStatus GetStatusSetting()
        {
            var value = Environment.GetEnvironmentVariable(StatusSetting);
            return Enum.TryParse(value, true, out AdapterStatus parsed) ? parsed : AdapterStatus.PoweredOn;
        }
    }
}
