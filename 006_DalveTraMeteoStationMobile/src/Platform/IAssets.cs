/*
 * Reads bundled assets by relative path as text or as a stream, and gives their base URL.
 */
using System.IO;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IAssets
    {
        string GetBaseUrl();
        string GetTextContent(string relativePath);
        Stream GetContentStream(string relativePath);
    }
}
