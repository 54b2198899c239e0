/*
 * Declares a single method that shows a short text message.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IToastMessage
    {
        void ShowToast(string message);
    }
}
