/*
 * Replaces the current page, either by pushing a new one and removing the old or, with an empty
 * stack, by swapping the application's main page with a fade. Also shows a contact action sheet.
 * Every push and removal goes through the telemetry-recording navigation wrappers.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EPage
    {
        public static async Task ReplaceWithMainPage(this Page page)
        {
            await page.ReplaceWith<MainPage>();
        }

        public static async Task ReplaceWithStartUpPage(this Page page)
        {
            await page.ReplaceWith<StartUpPage>();
        }

        public static async Task ReplaceWith(this Page page, Page newPage)
        {
            // The new page is pushed before the old one is removed, so the stack is not emptied
            // between the two steps.
            await page.Navigation.TPushAsync(newPage);
            page.Navigation.TRemovePage(page);
        }

        public static async Task ReplaceWith<T>(this Page page) where T : Page, new ()
        {
            // With an empty stack nothing is pushed; the application's main page is swapped
            // instead.
            var last = page.Navigation.NavigationStack.LastOrDefault();
            if (last != null)
            {
                var relatedPage = new T();
                await page.ReplaceWith(relatedPage);
            }
            else
            {
                // ! Important - make sure to fade out main page before setting it as new
                var animationLength = 150U;
                Application.Current.MainPage.FadeOut(false, 16, animationLength);
                // The wait matches the 150 ms fade, so the old page has faded out before it is
                // replaced; the new page then fades in.
                await Task.Delay((int)animationLength);
                Application.Current.MainPage = new T();
                Application.Current.MainPage.FadeIn(false, 16, animationLength);
            }
        }

        public static async Task DisplayContactSheet(this Page page, string phone = null, string email = null, string emailSubject = null, string emailBody = null)
        {
            // Blank phone or email entries are left out of the sheet; if both are blank, the
            // office contact URL is opened directly.
            var buttons = new string[] { phone, email }.Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
            if (buttons.Any())
            {
                var answer = await page.DisplayActionSheet(AppResources.ContactUsPrompt, AppResources.Cancel, null, buttons);

                if (answer != null && answer == phone)
                {
                    Device.OpenUri(new System.Uri("tel:" + phone));
                }

                if (answer != null && answer == email)
                {
                    // Subject and body are escaped for the mailto query, with null becoming an
                    // empty string.
                    var subject = System.Uri.EscapeUriString(emailSubject ?? string.Empty);
                    var body = System.Uri.EscapeUriString(emailBody ?? string.Empty);
                    Device.OpenUri(new System.Uri($"mailto:{email}?subject={subject}&body={body}"));
                }
            }
            else
            {
                Device.OpenUri(new System.Uri(Common.ContactOfficeUrl));
            }
        }
    }
}
