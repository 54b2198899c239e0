/*
 * Shows a notification overlay over a page's content whenever the hosting CommonContentPage raises
 * NotificationReceived. The handler is hooked up in OnParentSet, once the layout sits under such a
 * page. It fills in the title, text, optional image, link and button labels, then shows the
 * overlay. Tapping the link opens the stored URL, and OK hides the overlay and marks the shown
 * notification as read.
 */
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class CommonContentPageLayout : AbsoluteLayout
{
    private string infoUrl;
    private Notification currentNotification;

    public CommonContentPageLayout()
    {
        InitializeComponent();
    }

    private void header_BindingContextChanged(object sender, EventArgs e)
    {
    }

    private void header_ChildAdded(object sender, ElementEventArgs e)
    {
        // Each new header child gets the header's binding context, so its bindings resolve against
        // the same object.
        e.Element.BindingContext = header.BindingContext;
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        // Returns null when the parent chain holds no CommonContentPage, and then nothing is
        // subscribed.
        var page = GetPage(this);

        if (page != null)
        {
            page.NotificationReceived += Page_NotificationReceived;
            txtLearnMore.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(txtLearnMore_Clicked) });
        }
    }
    CommonContentPage GetPage(object element)
    {
        return (element as Element).GetPage() as CommonContentPage;
    }

    private void Page_NotificationReceived(object sender, NotificationEventArgs e)
    {
        if (e.Notification is not null)
        {
            // Kept so that OK marks this exact notification as read.
            currentNotification = e.Notification;
            txtNotificationTitle.Text = e.Notification.Title;
            lblNotificationContent.Text = e.Notification.Content;

            if (String.IsNullOrWhiteSpace(e.Notification.Image))
                image.IsVisible = false;
            else
            {
                image.IsVisible = true;
                image.Source = e.Notification.Image;
            }

            if (String.IsNullOrWhiteSpace(e.Notification.Url))
                txtLearnMore.IsVisible = false;
            else
            {
                txtLearnMore.IsVisible = true;
                infoUrl = e.Notification.Url;
            }

            // An empty link title falls back to the localized resource text, and the button label
            // below follows the same rule.
            if (String.IsNullOrWhiteSpace(e.Notification.UrlTitle))
                txtLearnMore.Text = AppResources.LearnMore;
            else
                txtLearnMore.Text = e.Notification.UrlTitle;

            if (String.IsNullOrWhiteSpace(e.Notification.Button))
                btnOk.Text = AppResources.OK;
            else
                btnOk.Text = e.Notification.Button;

            notificationOverlay.IsVisible = true;
        }
    }

    protected void txtLearnMore_Clicked()
    {
        if (!string.IsNullOrWhiteSpace(infoUrl))
        {
            Launcher.OpenAsync(new Uri(infoUrl));
        }
    }

    protected async void btnOk_Clicked(System.Object sender, System.EventArgs e)
    {
        // Once the URL is cleared, tapping the link does nothing until a new notification supplies
        // one.
        infoUrl = String.Empty;

        notificationOverlay.IsVisible = false;

        // The service is disposed when the method ends, after MarkAsRead completes.
        using var service = new NotificationService(TokenServiceHelper.SessionToken);

        await service.MarkAsRead(new List<Notification> { currentNotification! });
    }
}
