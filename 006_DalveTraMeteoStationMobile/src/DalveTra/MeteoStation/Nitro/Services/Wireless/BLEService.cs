/*
 * Wraps the cross-platform BLE adapter: it scans for advertisements, keeps only those carrying
 * service data, and raises DeviceFound on the main thread. A scan started with a
 * TaskCompletionSource also completes it with the first result. The constructor subscribes to
 * adapter status changes. isScanningExpected records whether a scan was requested, so when the
 * adapter returns to PoweredOn the scan is restarted. Dispose releases both the scan and the
 * status subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.Logging;
using DalveTra.MeteoStation.Mobile.Services;
using Plugin.BluetoothLE;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Nitro.Services.Wireless
{
    class BLEService : IObserver<AdapterStatus>, IDisposable

    {
        /// <summary>
        /// The active scan subscription; it is disposed before each new scan so that at most one is
        /// live.
        /// </summary>
        IDisposable scanSubscriber;
        IDisposable adapterStatusChangedSubscriber;
        /// <summary>
        /// Set by StartScan even when no scan could begin, so a later PoweredOn status starts one.
        /// </summary>
        bool isScanningExpected = false;

		public event EventHandler<IScanResult> DeviceFound;
		public event EventHandler<AdapterStatus> AdapterStatusChanged;

		public bool IsScanning
		{
			get
			{
				return CrossBleAdapter.Current.IsScanning;
			}
		}

        public bool IsEnabled
        {
            get
            {
                return CrossBleAdapter.Current.Status == AdapterStatus.PoweredOn;
            }
        }

	    
        /// <summary>
        /// Applied as a scan filter only on iOS.
        /// </summary>
        private Guid serviceUuid = Guid.Parse(BLEServiceConstants.UUID);

        public BLEService()
        {
			// Sets the static log level shared by the whole library.
			Log.MinLogLevel = LogLevel.Err;
	        
            // Binds the AdapterStatus overload of OnNext; OnError and OnCompleted are not wired to
            // this subscription.
            adapterStatusChangedSubscriber = CrossBleAdapter.Current.WhenStatusChanged().Subscribe(this.OnNext);
        }

        /// <summary>
        /// Subscribes only when the adapter is PoweredOn, otherwise it leaves no scan running. Off
        /// iOS the scan is unfiltered, and OnNext drops results that lack service data.
        /// </summary>
        void ResetScan(TaskCompletionSource<IScanResult> completion = null)
        {
            DisposeScanSubscriber();

		    var config = new ScanConfig { ScanType = BleScanType.LowLatency };
            if (Device.RuntimePlatform == Device.iOS)
            { 
			    config.ServiceUuids = new List<Guid> { serviceUuid };
            }
		    Trace.WriteLine("BLEService ResetScan");
		    if (CrossBleAdapter.Current != null && CrossBleAdapter.Current.Status == AdapterStatus.PoweredOn)
		    {				
                Trace.WriteLine($"{nameof(BLEService)} Status: {CrossBleAdapter.Current.Status}");
			    scanSubscriber = CrossBleAdapter.Current
					.Scan(config)
					.Subscribe(result => this.OnNext(result, completion), async e => await TelemetryServiceHelper.Error(e));
		    }
        }

        /// <summary>
        /// Does nothing while the adapter status is Unknown.
        /// </summary>
        public void ToggleScan()
        {
            if (CrossBleAdapter.Current.Status != AdapterStatus.Unknown)
            {
                if (CrossBleAdapter.Current.IsScanning)
                {
                    this.StopScan();
                }
                else
			{
                    this.StartScan();
                }
            }
        }
        /// <summary>
        /// The flag is set after the StopScan call, which clears it, so it ends true even if no
        /// scan could start yet.
        /// </summary>
        public void StartScan(TaskCompletionSource<IScanResult> completion = null)
        {
            if (CrossBleAdapter.Current.Status != AdapterStatus.Unknown)
            {
                // To be sure we aren't already scanning
                if (CrossBleAdapter.Current.IsScanning)
                {
                    this.StopScan();
                }
                ResetScan(completion);
            }
            isScanningExpected = true;
        }

		/// <summary>
		/// Clearing the flag first stops a later PoweredOn status from restarting the scan.
		/// </summary>
		public void StopScan()
		{
			isScanningExpected = false;
			if (CrossBleAdapter.Current.Status != AdapterStatus.Unknown)
			{
                DisposeScanSubscriber();
                CrossBleAdapter.Current.StopScan();
			}
		}

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        /// <summary>
        /// Exceptions while reading service data are logged and the result is dropped. TrySetResult
        /// lets the first result complete the task, and later results leave it unchanged.
        /// </summary>
        public void OnNext(IScanResult value, TaskCompletionSource<IScanResult> completion = null)
        {
            try
            {
                if (value.AdvertisementData.ServiceData == null || !value.AdvertisementData.ServiceData.Any())
                {
	                return;
				}
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Error reading service data: {e}");
                return;
            }

            string d = "BLEService OnNext " + DateTime.Now.ToString("o") + " " + value.AdvertisementData.LocalName;
            System.Console.WriteLine(d);
            Trace.WriteLine(d);
            Device.BeginInvokeOnMainThread(() => {
                DeviceFound?.Invoke(this, value);
                completion?.TrySetResult(value);
            });
        }

        /// <summary>
        /// A restart triggered here passes no completion, so any task handed to an earlier
        /// StartScan is not completed by it.
        /// </summary>
        public void OnNext(AdapterStatus value)
        {
            Trace.WriteLine(value);
            if (isScanningExpected && value == AdapterStatus.PoweredOn)
            {
                this.ResetScan(null);
            }

            Device.BeginInvokeOnMainThread(() => {
                AdapterStatusChanged?.Invoke(this, value);
            });
        }
        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// disposedValue makes second and later calls do nothing.
        /// </summary>
        virtual protected void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
	                this.DisposeScanSubscriber();
                    adapterStatusChangedSubscriber.Dispose();
	                adapterStatusChangedSubscriber = null;
				}

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// The null check allows repeated calls, and any exception thrown by Dispose is swallowed.
        /// </summary>
        private void DisposeScanSubscriber()
        {
	        Trace.WriteLine("BLEService DisposeScanSubscriber");
            try
            {
                if (scanSubscriber != null)
                {
                    scanSubscriber.Dispose();
                    scanSubscriber = null;
                }
            }
            catch { }
        }
    }
}
