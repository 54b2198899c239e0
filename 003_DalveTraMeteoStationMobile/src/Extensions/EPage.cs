/*
 * Page helpers that swap the current page, offer phone and email contact options, and show
 * prompts, alerts and error messages. Inside a navigation stack, replacing uses the
 * telemetry-wrapped navigation calls. Without a stack, it swaps the application's main page with a
 * fade.
 */
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.UI;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Extensions;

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
        // The new page is pushed before the old one is removed, so the stack never becomes empty
        // during the swap.
        await page.Navigation.TPushAsync(newPage);
        page.Navigation.TRemovePage(page);
    }
    public static async Task ReplaceWith<T>(this Page page) where T : Page, new()
    {
        // A last page on the stack means the page sits inside navigation; an empty stack means the
        // main page must be replaced directly.
        if (page.Navigation.NavigationStack.LastOrDefault() is not null)
        {
            var newPage = new T();
            await page.ReplaceWith(newPage);
        }
        else
        {
            // Fades out over 150 ms, waits that long, sets the new main page, then fades it in
            // over 150 ms.
            var fadeLength = 150U;
            
            Application.Current.MainPage.FadeOut(false, 16, fadeLength);
            await Task.Delay((int)fadeLength);

            Application.Current.MainPage = new T();

            Application.Current.MainPage.FadeIn(false, 16, fadeLength);
        }
    }
    public static async Task DisplayContactSheet(this Page page, string phone = null, string email = null, string emailSubject = null, string emailBody = null)
    {
        // Only non-blank phone and email values become action sheet buttons; if both are blank,
        // the office contact URL is opened instead.
        var options = new[] { phone, email }.Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();

        if (options.Any())
        {
            //show action sheet with the available options
            var action = await page.Prompt(AppResources.ContactUsPrompt, AppResources.Cancel, null, options);

            if (action != null && action == phone)
            {
                // Spaces are stripped so the number forms a tel: URI, for example "12 34 56"
                // becomes "123456".
                phone = phone.Replace(" ", "");
                //open phone app
                await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri($"tel:{phone}"));
            }

            if (action != null && action == email)
            {
                //open email app
                var subject = emailSubject != null ? Uri.EscapeUriString(emailSubject) : emailSubject;
                // Subject and body are escaped for the mailto query; a null one leaves that
                // parameter empty.
                var content = emailBody != null ? Uri.EscapeUriString(emailBody) : emailBody;

                //open mail app
                await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri($"mailto:{email}?subject={subject}&body={content}"));
            }
        }
        else
        {
            //fallback - default office contact url ....
            await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri(Localization.Text.Common.ContactOfficeUrl));
        }
    }
    public static Task<string> Prompt(this Page page, string title, string cancel, string destruction, params string[] buttons)
    {
        return page.DisplayActionSheet(title, cancel, destruction, buttons);
    }
    public static Task Alert(this Page page, string title, string message, string cancel)
    {
        return page.DisplayAlert(title, message, null, cancel);
    }
    public static Task<bool> Alert(this Page page, string title, string message, string accept, string cancel)
    {
        return page.DisplayAlert(title, message, accept, cancel);
    }
    public static void HandleError(this Page page, StatusModel result)
    {
        // Only a failed result that carries a message is shown, as an alert with an empty title
        // posted to the main thread.
        if (result.Success == false && !string.IsNullOrEmpty(result.Message))
        {
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
            {
                //inform user that the request couldn't be completed successfully
                await page.DisplayAlert(string.Empty, result.Message, Localization.Text.Common.Ok);
            });
        }
    }
}
