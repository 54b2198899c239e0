/*
 * Reports whether an image with the given name exists in platform resources.
 */
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IResources
    {
        bool DoesImageExist(string name);
    }
}
