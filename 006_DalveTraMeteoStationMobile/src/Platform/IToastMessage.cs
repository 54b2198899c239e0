/*
 * Shows a short text message as a platform toast.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IToastMessage
    {
        void ShowToast(string message);
    }
}
