using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// Registers a station to the user: the codes of the station are verified first (which gives the
/// station's ID), then it is registered under a name.
/// </summary>
internal class DeviceRegisterWizardService : BaseService
{
    /// <summary>
    /// The station's ID, known once its codes are verified.
    /// </summary>
    public int DeviceID { get; private set; }

    public DeviceRegisterWizardService(string token) : base(token)
    {
    }

    public async Task<StatusModel<int>> Verify(DeviceVerification model)
    {
        var result = await PostAsync<int>(Urls.DeviceSetup_Verify, model);
        if (result.Success)
        {
            DeviceID = result.Data;
        }
        return result;
    }

    public async Task<StatusModel<int>> Register(string name)
    {
        var result = await PostAsync<int>(Urls.DeviceSetup_Register, DeviceID, new DeviceRegisterRequest { Name = name });
        if (result.Success && result.Data != 0)
        {
            DeviceID = result.Data;
        }
        return result;
    }
}

/// <summary>
/// Places a station: its location, the name of the place and the phone's time zone.
/// </summary>
internal class DevicePositionWizardService : BaseService
{
    public int DeviceID { get; }

    public DevicePositionWizardService(string token, int deviceID) : base(token)
    {
        DeviceID = deviceID;
    }

    public async Task<StatusModel<DevicePosition>> Position(Location location, string name)
    {
        var timeZoneService = DependencyService.Get<ITimeZoneService>();
        var request = new DevicePositionRequest
        {
            Location = location,
            Name = name,
            TimeZoneId = (timeZoneService?.GetLocal() ?? TimeZoneInfo.Local).Id,
            TimeZoneSerialized = timeZoneService?.LocalToSerializedString(),
        };
        return await PostAsync<DevicePosition>(Urls.DeviceSetup_Position, DeviceID, request);
    }
}

/// <summary>
/// Renames a station.
/// </summary>
internal class DeviceEditService : BaseService
{
    public int DeviceID { get; }

    public DeviceEditService(string token, int deviceID) : base(token)
    {
        DeviceID = deviceID;
    }

    public async Task<StatusModel> Edit(string name)
        => await PostAsync(Urls.DeviceSetup_Edit, DeviceID, new DeviceRegisterRequest { Name = name });
}

/// <summary>
/// Saves the sensor calibration of a station.
/// </summary>
internal class DeviceCalibrationService : BaseService
{
    public int DeviceID { get; }

    public DeviceCalibrationService(string token, int deviceID) : base(token)
    {
        DeviceID = deviceID;
    }

    public async Task<StatusModel> Calibrate(DeviceCalibration model)
        => await PostAsync(Urls.DeviceSetup_Calibrate, DeviceID, model);
}

/// <summary>
/// Hands a station over to another user, named by e-mail.
/// </summary>
internal class DeviceTransferWizardService : BaseService
{
    public int DeviceID { get; }

    public DeviceTransferWizardService(string token, int deviceID) : base(token)
    {
        DeviceID = deviceID;
    }

    public async Task<StatusModel> Transfer(string email)
        => await PostAsync(Urls.DeviceSetup_Transfer, DeviceID, new DeviceTransferRequest { Email = email });
}
