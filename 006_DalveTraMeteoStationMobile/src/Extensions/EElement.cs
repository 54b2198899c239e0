/*
 * Walks up the Parent chain to the first Page, starting with the element itself, and returns null
 * if no Page is found.
 */
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EElement
    {
        /// <summary>
        /// Gets the element page
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static Page GetPage(this Element element)
        {
            if (element == null)
                return null;

            if (element is Page page)
                return page;

            return GetPage(element.Parent);
        }
    }
}
