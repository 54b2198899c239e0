/*
 * Lets the user choose a file once storage read permission is held, limiting the choice to file
 * types looked up per platform from short keys. PickFile first awaits RequestPermission, then
 * builds the platform's type list through FileTypes.Get and wraps the chosen FileResult in the
 * nested File type, which exposes its name and a read stream.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public class FilePicker
    {
        private async Task<bool> RequestPermission()
        {
            var status = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Microsoft.Maui.ApplicationModel.Permissions.StorageRead>();

            if (status == PermissionStatus.Granted)
                return true;

            // On iOS a denied permission ends here with false instead of asking again.
            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                return false;

            Microsoft.Maui.ApplicationModel.Permissions.ShouldShowRationale<Microsoft.Maui.ApplicationModel.Permissions.StorageRead>();

            status = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.StorageRead>();

            return status == PermissionStatus.Granted;
        }

        public async Task<File> PickFile(params string[] filter)
        {
            if (!await RequestPermission())
                return null;

            // The type dictionary has one entry, for the running platform. Each filter key, such
            // as FileTypes.Zip, expands to that platform's identifiers, and unknown keys add
            // nothing.
            var result = await Microsoft.Maui.Storage.FilePicker.PickAsync(new PickOptions
            {
                FileTypes = new FilePickerFileType(
                    new System.Collections.Generic.Dictionary<DevicePlatform, System.Collections.Generic.IEnumerable<string>>
                    {
                        { DeviceInfo.Platform, filter.SelectMany(FileTypes.Get) }
                    })
            });

            // PickAsync returns null when the user cancels, so a null result means either no
            // permission or no selection.
            return result == null ? null : new File(result);
        }

        public class File
        {
            private readonly FileResult file;

            public File(FileResult file)
            {
                this.file = file;
            }

            public string FileName => file?.FileName;

            public async Task<Stream> GetStreamAsync()
            {
                return await file?.OpenReadAsync();
            }
        }
    }
}
