/*
 * A map page step lets the user choose where a device will go, using GPS updates, a
 * current-location button, tapping or dragging the marker, or an autocomplete place search. Every
 * path ends in SetSelectedLocation, which stores the choice and picks the prompt message from its
 * source. Most paths then call UpdateFromSelectedLocation, which redraws the single marker and
 * moves the camera. InitializeOnAppearing creates a fresh location service, subscribes to its
 * events and builds the place services, and CleanUpOnDisappearing unsubscribes and disposes them.
 * Automatic updates never overwrite a manually chosen location.
 */
using System;
using System.Linq;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Position;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CurrentLocationPage : StepView
{
	private ILocationService locationService;

	private IPlaceService placeService;

	private IPlaceService backupPlaceService;

	private SelectedLocationModel selectedLocation;

	/// <summary>
	/// Set on the first appearance, so later appearances skip the delayed zoom and stop the
	/// activity indicator at once.
	/// </summary>
	private bool isInitialized;

	/// <summary>
	/// Android uses the dependency-service place service, and every other platform uses the backup
	/// built in InitializeOnAppearing; both are null until that runs.
	/// </summary>
	private IPlaceService GetPlaceService()
	{
		if (DeviceInfo.Platform == DevicePlatform.Android)
		{
			return placeService;
		}
		return backupPlaceService;
	}

	public IPlaceService PlaceService => placeService;

	public SelectedLocationModel SelectedLocation => selectedLocation;

	public CurrentLocationPage()
		: base(expandContent: false, hasManualProgress: false)
	{
		InitializeComponent();
	}

	private void mapView_LocationTap(object sender, LocationTapEventArgs e)
	{
		// UpdateFromSelectedLocation clears the markers before adding one, so the first marker is
		// the only one.
		if (mapView.Markers.FirstOrDefault() is IMapMarker mapMarker)
		{
			((CurrentLocationMarker)mapMarker).Name = AppResources.DeviceWillGoHere;
		}
		SetSelectedLocation(SelectedLocationModel.Source.MapManipulation, e.Location);
		UpdateFromSelectedLocation();
	}

	private void mapView_MarkerDrag(object sender, MarkerDragEventArgs e)
	{
		IMapMarker mapMarker = e.Markers.FirstOrDefault();
		if (mapMarker != null)
		{
			((CurrentLocationMarker)mapMarker).Name = AppResources.DeviceWillGoHere;
			// The selection is stored without a redraw or camera move, because the marker already
			// sits where it was dropped.
			SetSelectedLocation(SelectedLocationModel.Source.MapManipulation, mapMarker.Location);
		}
	}

	private async void autoCompleteView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	{
		StartActivity();
		PlaceModel place = e.SelectedItem as PlaceModel;
		// When the lookup returns null, the activity indicator is stopped here directly.
		Location location = await GetPlaceService().GetLocation(place.ID);
		if (location is not null)
		{
			SetSelectedLocation(SelectedLocationModel.Source.Search, location, place.PrimaryText);
			UpdateFromSelectedLocation();
		}
		else
		{
			StopActivity();
		}
	}

	private void btnCurrentLocation_Clicked(object sender, EventArgs e)
	{
		// The LocationRequest source, unlike Automatic, can replace a manual selection.
		Location lastKnownLocation = locationService.GetLastKnownLocation();
		UpdateFromCurrentLocation(lastKnownLocation, SelectedLocationModel.Source.LocationRequest);
	}

	private void LocationService_LocationChanged(object sender, EventArgs e)
	{
		if (locationService != null)
		{
			Location location = locationService.GetLastKnownLocation();
			// The location is read on the event's thread, and the map update is marshalled to the
			// main thread.
			MainThread.BeginInvokeOnMainThread(delegate
			{
				UpdateFromCurrentLocation(location, SelectedLocationModel.Source.Automatic);
			});
		}
	}

	private void UpdateFromCurrentLocation(Location location, SelectedLocationModel.Source source)
	{
		if (location == null)
		{
			return;
		}
		// Rounding to six decimals makes tiny GPS jitter compare equal below, e.g. 45.1234567
		// becomes 45.123457. The passed Location object is modified in place.
		location.Latitude = Math.Round(location.Latitude, 6, MidpointRounding.AwayFromZero);
		location.Longitude = Math.Round(location.Longitude, 6, MidpointRounding.AwayFromZero);
		// An identical, non-manual selection returns early and avoids a redundant marker redraw.
		if (SelectedLocation != null && SelectedLocation.Location != null && SelectedLocation.Location.Latitude == location.Latitude && SelectedLocation.Location.Longitude == location.Longitude && !(SelectedLocation?.IsManuallySelected ?? false))
		{
			return;
		}
		// Once the selection is manual, only non-Automatic sources can replace it.
		if (SelectedLocation?.IsManuallySelected ?? false)
		{
			if (source == SelectedLocationModel.Source.Automatic)
			{
				return;
			}
		}
		SetSelectedLocation(source, location);
		UpdateFromSelectedLocation();
	}

	private void UpdateFromSelectedLocation()
	{
		if (mapView.Markers.Any())
		{
			mapView.Markers.Clear();
		}
		// The marker is draggable, so fine-tuning it raises MarkerDrag.
		CurrentLocationMarker item = new CurrentLocationMarker
		{
			Name = ((!SelectedLocation.IsManuallySelected) ? AppResources.YouAreHere : AppResources.DeviceWillGoHere),
			Location = SelectedLocation.Location,
			Snippet = "+",
			AllowDrag = true
		};
		mapView.Markers.Add(item);
		mapView.MoveCamera(SelectedLocation.Location);
		// Ends the indicator started on appearing or by a search.
		StopActivity();
	}

	public void SetSelectedLocation(SelectedLocationModel.Source selectionSource, Location location, string name = null)
	{
		SetSelectedLocation(new SelectedLocationModel(selectionSource, location, name));
	}

	public void SetSelectedLocation(SelectedLocationModel model)
	{
		selectedLocation = model;
		// Automatic and LocationRequest both fall to the default current-location prompt.
		switch (model.SelectionSource)
		{
		case SelectedLocationModel.Source.MapManipulation:
			Message = AppResources.PositionPromptUseMarkedLocation;
			break;
		case SelectedLocationModel.Source.Search:
			Message = AppResources.PositionPromptUseTypedLocation;
			break;
		default:
			Message = AppResources.PositionPromptUseCurrentLocation;
			break;
		}
	}

	public override void InitializeOnAppearing()
	{
		base.InitializeOnAppearing();
		StartActivity();
		IsMessageError = false;
		// NewInstance gives each appearance its own service, which CleanUpOnDisappearing disposes.
		// The handlers are attached before Initialize, so any event it raises reaches this page.
		locationService = DependencyService.Get<ILocationService>(DependencyFetchTarget.NewInstance);
		locationService.LocationChanged += LocationService_LocationChanged;
		locationService.PermissionGranted += LocationService_PermissionGranted;
		locationService.Initialize();
		if (!isInitialized)
		{
			isInitialized = true;
			// On the first appearance the zoom waits 2000 ms, and the indicator keeps running
			// until UpdateFromSelectedLocation stops it.
			ETask.Run(async delegate
			{
				await Task.Delay(2000);
				MainThread.BeginInvokeOnMainThread(ZoomToSelectedOrLastLocation);
			});
		}
		else
		{
			StopActivity();
		}
		// The autocomplete source is assigned only after both place services exist; the backup one
		// uses the session token.
		ETask.Run(delegate
		{
			MainThread.BeginInvokeOnMainThread(delegate
			{
				placeService = DependencyService.Get<IPlaceService>();
				placeService.Initialize();
				backupPlaceService = new GooglePlacesService(TokenServiceHelper.SessionToken);
				backupPlaceService.Initialize();
				autoCompleteView.AutoCompleteSource = GetPlaceService();
			});
		});
	}

	private void LocationService_PermissionGranted(object sender, EventArgs e)
	{
		// Once permission is granted, the map jumps to the last known position.
		MainThread.BeginInvokeOnMainThread(ZoomToLastKnownLocation);
	}

	private void ZoomToSelectedOrLastLocation()
	{
		if (selectedLocation != null)
		{
			Location location = selectedLocation?.Location;
			// The MapManipulation source lets a restored manual selection pass the Automatic guard
			// and be redrawn.
			UpdateFromCurrentLocation(location, SelectedLocationModel.Source.MapManipulation);
		}
		else if (locationService != null)
		{
			ZoomToLastKnownLocation();
		}
	}

	private void ZoomToLastKnownLocation()
	{
		Location lastKnownLocation = locationService.GetLastKnownLocation();
		UpdateFromCurrentLocation(lastKnownLocation, SelectedLocationModel.Source.Automatic);
	}

	public override void CleanUpOnDisappearing()
	{
		base.CleanUpOnDisappearing();
		ETask.Run(delegate
		{
			placeService?.Dispose();
			placeService = null;
		});
		// A service that is already disposed does not abort cleanup, and StopActivity still runs.
		try
		{
			if (locationService != null)
			{
				locationService.LocationChanged -= LocationService_LocationChanged;
				locationService.PermissionGranted -= LocationService_PermissionGranted;
				locationService.Dispose();
				locationService = null;
			}
		}
		catch (ObjectDisposedException)
		{
		}
		StopActivity();
	}

	public void CleanUp()
	{
		CleanUpOnDisappearing();
		// Beyond the appear/disappear cleanup, this also detaches the native map handler.
		mapView.Handler?.DisconnectHandler();
	}
}
