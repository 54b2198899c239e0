/*
 * Shows a notification overlay for the page that contains this layout. Once the layout gets a
 * parent, it finds the enclosing CommonContentPage, subscribes to its notification event and wires
 * taps on the learn-more text. Each notification fills the overlay and keeps the notification and
 * its URL in fields. The OK handler later uses these fields to hide the overlay and mark that
 * notification as read.
 */
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using System;
using DalveTra.MeteoStation.Web.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonContentPageLayout : AbsoluteLayout
    {
        /// <summary>
        /// Set only when a notification carries a non-blank URL; the OK handler clears it.
        /// </summary>
        String infoUrl;
        Notification currentNotification;

        public CommonContentPageLayout()
        {
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            var page = GetPage(this);
            // If no enclosing CommonContentPage is found, nothing is subscribed or wired.
            if (page != null)
            {
                page.NotificationReceived += Page_NotificationReceived;
                txtLearnMore.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(txtLearnMore_Clicked) });
            }
        }

        protected void Secret_Clicked(object sender, EventArgs e)
        {
            GetPage(sender)?.InvokeSecret();
        }

        CommonContentPage GetPage(Object element)
        {
            // The cast to CommonContentPage gives null for other page types, so callers must check
            // for null.
            return (element as Element).GetPage() as CommonContentPage;
        }

        void Page_NotificationReceived(object sender, NotificationEventArgs e)
        {
            currentNotification = e.Notification;
            txtNotificationTitle.Text = e.Notification.Title;
            // The content goes to a different control on each platform, and other platforms leave
            // it unset.
            if (Device.RuntimePlatform == "Android")
            {
                lblNotificationContent.Text = e.Notification.Content;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                txtNotificationContent.Text = e.Notification.Content;
            }

            if (string.IsNullOrWhiteSpace(e.Notification.Url))
            {
                txtLearnMore.IsVisible = false;
            }
            else
            {
                infoUrl = e.Notification.Url;
                txtLearnMore.IsVisible = true;
            }

            // A blank link title falls back to the localized learn-more text.
            if (string.IsNullOrWhiteSpace(e.Notification.UrlTitle))
            {
                txtLearnMore.Text = AppResources.LearnMore;
            }
            else
            {
                txtLearnMore.Text = e.Notification.UrlTitle;
            }

            notificationOverlay.IsVisible = true;
        }

        protected void txtLearnMore_Clicked()
        {
            if (!string.IsNullOrWhiteSpace(infoUrl))
            {
                Device.OpenUri(new Uri(infoUrl));
            }
        }

        protected async void btnOk_Clicked(object sender, EventArgs e)
        {
            infoUrl = "";
            notificationOverlay.IsVisible = false;

            // The service is disposed only after MarkAsRead finishes. The list it gets holds just
            // the last shown notification.
            using (var service = new NotificationService(TokenServiceHelper.SessionToken))
            {
                await service.MarkAsRead(new System.Collections.Generic.List<Web.Models.Notification> { currentNotification });
            }
        }
    }
}
