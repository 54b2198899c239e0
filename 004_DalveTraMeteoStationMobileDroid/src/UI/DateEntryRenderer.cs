/*
 * Android renderer for DateEntry that shows a nullable date in a display-only edit text and picks
 * it through a DatePickerDialog. Taps, focus gain and the element's PickerRequested event all lead
 * to ShowPickerDialog, which builds a fresh dialog, applies the element's date limits and shows
 * it. The dialog's callback writes the chosen date back to the element. The _dialog field is the
 * shared state: date, limit and rotation updates only touch it while it exists. When AllowEmpty is
 * set, a delete icon at the trailing edge clears the date on touch.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using ETypeface = DalveTra.MeteoStation.Mobile.Droid.Extensions.ETypeface;
using ComponentModel = System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class DateEntryRenderer : ViewRenderer<DateEntry, FormsEditText>
    {
        /// <summary>
        /// Most recently created picker dialog; null before the first show and after focus loss or
        /// disposal.
        /// </summary>
        private DatePickerDialog _dialog;
        private bool _disposed;
        /// <summary>
        /// Native text colour captured at creation, used when the element has no text colour or is
        /// disabled.
        /// </summary>
        private Android.Graphics.Color _defaultTextColor;
        private GradientDrawable _normal;

        /// <summary>
        /// The dismiss listener and the orientation handler are only wired on Lollipop (API 21) and
        /// later.
        /// </summary>
        private bool IsLollipopOrNewer => Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop;

        public DateEntryRenderer(Context context) : base(context)
        {
            if (IsLollipopOrNewer)
            {
                // Paired with the removal in Dispose; the handler reopens a showing dialog after
                // rotation.
                Device.Info.PropertyChanged += DeviceInfoPropertyChanged;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DateEntry> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                // Without this, a replaced element could still open a picker on this renderer.
                e.OldElement.PickerRequested -= Element_PickerRequested;
            }
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    var entry = new FormsEditText(Context);
                    // Null input type, hidden cursor and no soft keyboard leave the field
                    // display-only, so every edit goes through the dialog.
                    entry.InputType = Android.Text.InputTypes.Null;
                    entry.SetCursorVisible(false);
                    entry.ShowSoftInputOnFocus = false;
                    SetNativeControl(entry);
                    // Captured before any element colour is applied, so it holds the platform
                    // default.
                    _defaultTextColor = new Android.Graphics.Color(entry.CurrentTextColor);

                    // _dialog is still null here, so only the text is written; the same call runs
                    // again below for every new element.
                    UpdateDateFromModel(false);

                    var view = e.NewElement;

                    Control.Typeface = ETypeface.CreateFromAsset(Context, Element.FontFamily);


                    _normal = new GradientDrawable();

                    _normal.SetColor(view.BackgroundColor.ToAndroid());
                    _normal.SetStroke(view.BorderWidth, view.BorderColor.ToAndroid());
                    // The radius is scaled from device-independent units to pixels by display
                    // density.
                    _normal.SetCornerRadius(view.BorderRadius * Setup.DisplayDensity);

                    Control.SetBackground(_normal);


                    Control.Gravity = GravityFlags.CenterVertical;
                    // With focus disabled, a tap opens the picker through Click rather than
                    // through focus gain.
                    Control.Focusable = false;
                    Control.FocusableInTouchMode = false;

                    // These handlers are attached only when the control is first created and are
                    // detached in Dispose.
                    Control.Click += Control_Click;
                    Control.FocusChange += Control_FocusChange;
                    Control.Touch += Control_Touch;
                }

                e.NewElement.PickerRequested += Element_PickerRequested;
                UpdateDateFromModel(false);

                // The limit updates only act on an existing dialog; ShowPickerDialog applies them
                // again to each new one.
                UpdateMaximumDate();
                UpdateMinimumDate();
                UpdateFontFace(Element.FontFamily);
                UpdateTextColor();
                OnAllowEmptyChanged();
            }
        }

        private void Element_PickerRequested(object sender, EventArgs e)
        {
            ShowPickerDialog();
        }

        private void Control_Touch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // A read-only field consumes every touch, so no click follows and the picker cannot
            // open.
            if (Element.IsReadOnly)
            {
                e.Handled = true;
                return;
            }
            if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.PointerUp)
            {
                if (Element?.AllowEmpty ?? false)
                {
                    var x = e.Event.GetX();
                    var y = e.Event.GetY();

                    int minX;
                    int maxX;

                    // The clear icon's hit area is a square as wide as the control is tall, at the
                    // trailing edge: the left end in right-to-left layouts, otherwise the right
                    // end.
                    if (LayoutDirection == LayoutDirection.Rtl)
                    {
                        minX = 0;
                        maxX = Height;
                    }
                    else
                    {
                        // For example, a 300×48 px control in left-to-right layout treats a
                        // release with x from 252 to 300 as a tap on the clear icon.
                        minX = Width - Height;
                        maxX = Width;
                    }

                    var isClearButton = minX <= x && x <= maxX;

                    if (isClearButton)
                    {
                        // The model's date is cleared along with the text.
                        Element.Date = null;
                        Element.Text = string.Empty;
                        Control.Text = Element.Text;
                        // Consuming the release keeps the same tap from also opening the picker.
                        e.Handled = true;
                        return;
                    }
                }
            }
            // Unhandled touches continue through the control's normal processing, which is what
            // raises Click.
            e.Handled = false;
        }

        protected override void OnElementPropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.FontFamilyProperty.PropertyName)
            {
                UpdateFontFace((sender as DateEntry).FontFamily);
            }
            else if (e.PropertyName == DateEntry.DateProperty.PropertyName || e.PropertyName == DateEntry.FormatProperty.PropertyName)
            {
                UpdateDateFromModel(true);
            }
            else if (e.PropertyName == DateEntry.MinimumDateProperty.PropertyName)
            {
                UpdateMinimumDate();
            }
            else if (e.PropertyName == DateEntry.MaximumDateProperty.PropertyName)
            {
                UpdateMaximumDate();
            }
            else if (e.PropertyName == DateEntry.AllowEmptyProperty.PropertyName)
            {
                OnAllowEmptyChanged();
            }
        }

        private void OnAllowEmptyChanged()
        {
            // The icon goes in the trailing compound-drawable slot, matching the hit area computed
            // in Control_Touch.
            if (Element.AllowEmpty)
            {
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.ic_delete, 0);
            }
            else
            {
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Gaining focus opens the picker as a tap would. Losing it closes any dialog, clears
        /// IsFocused on the element and drops the dialog reference.
        /// </summary>
        private void OnFocusChangeRequested(bool focus)
        {
            if (focus)
            {
                Control_Click(Control, EventArgs.Empty);
            }
            else if (_dialog != null)
            {
                _dialog.Dismiss();
                ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                if (IsLollipopOrNewer)
                {
                    // Detaching keeps the dropped dialog from calling Unfocus on the element
                    // later.
                    _dialog.DismissEvent -= OnDismissEvent;
                }
                _dialog = null;
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply another dialog. The month is zero-based, as Android's
        /// picker expects. The callback sets the element's Date, which re-renders the text through
        /// OnElementPropertyChanged, then clears IsFocused.
        /// </summary>
        protected virtual DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
        {
            // Captured so the callback updates the element the dialog was opened for.
            var view = Element;
            DatePickerDialog dialog;

            dialog = new DatePickerDialog(Context, delegate (object o, DatePickerDialog.DateSetEventArgs e)
            {
                view.Date = e.Date;
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }, year, month, day);

            return dialog;
        }

        void DeviceInfoPropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            // After a rotation, a showing dialog is dismissed and rebuilt at the date its picker
            // currently shows, so an unconfirmed choice is kept.
            if (e.PropertyName == nameof(Xamarin.Forms.Device.Info.CurrentOrientation))
            {
                var dialog = _dialog;
                if (dialog != null && dialog.IsShowing)
                {
                    dialog.Dismiss();
                    if (IsLollipopOrNewer)
                    {
                        dialog.DismissEvent -= OnDismissEvent;
                    }
                    // The picker's Month is already zero-based, which is what the three-argument
                    // overload expects.
                    ShowPickerDialog(dialog.DatePicker.Year, dialog.DatePicker.Month, dialog.DatePicker.DayOfMonth);
                }
            }
        }

        private void Control_Click(object sender, EventArgs e)
        {
            if (Element.IsReadOnly)
            {
                return;
            }
            // A tap while a dialog is showing does not stack a second dialog.
            if (_dialog != null && _dialog.IsShowing)
            {
                return;
            }
            ShowPickerDialog();
        }

        private void Control_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            OnFocusChangeRequested(e.HasFocus);
        }

        private void ShowPickerDialog()
        {
            var dateEntry = Element;
            ((IElementController)dateEntry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);

            if (dateEntry.Date != null)
            {
                // The month is shifted to Android's zero-based range, so March (3) is passed as 2.
                ShowPickerDialog(dateEntry.Date.Value.Year, dateEntry.Date.Value.Month - 1, dateEntry.Date.Value.Day);
            }
            else
            {
                // With no date set, the picker opens on today's local date.
                var today = DateTime.Now;
                ShowPickerDialog(today.Year, today.Month - 1, today.Day);
            }
        }

        private void ShowPickerDialog(in int year, in int month, in int day)
        {
            // Each call builds a new dialog and replaces the field. The limits are applied
            // afterwards because the update methods do nothing while _dialog is null.
            _dialog = CreateDatePickerDialog(year, month, day);

            UpdateMinimumDate();
            UpdateMaximumDate();

            if (IsLollipopOrNewer)
            {
                _dialog.DismissEvent += OnDismissEvent;
            }

            _dialog.Show();
        }

        private void OnDismissEvent(object sender, EventArgs e)
        {
            Element.Unfocus();
        }

        /// <summary>
        /// Brings an open picker in line with the element, then formats the date with Format into
        /// Element.Text and mirrors that on the control. A null date gives empty text and resets an
        /// open picker to today.
        /// </summary>
        private void UpdateDateFromModel(in bool animate)
        {
            var element = Element;
            if (element != null)
            {
                if (_dialog != null)
                {
                    if (element.Date != null)
                    {
                        // Compared by day only, so a difference in time of day does not reset the
                        // picker.
                        if (_dialog.DatePicker.DateTime.Date != element.Date.Value.Date)
                            _dialog.DatePicker.DateTime = element.Date.Value;
                    }
                    else
                    {
                        _dialog.DatePicker.DateTime = DateTime.Now.Date;
                    }
                }

                if (element.Date != null)
                {
                    Element.Text = element.Date.Value.ToString(element.Format);
                }
                else
                {
                    Element.Text = string.Empty;
                }
                

                Control.Text = Element.Text;
            }
        }

        private void UpdateMaximumDate()
        {
            if (_dialog != null)
            {
                var datePicker = _dialog.DatePicker;

                var value = Element.MaximumDate;
                value = value.ToUniversalTime();
                // DateTime.MinValue plus 1969 years is the Unix epoch, so this yields UTC
                // milliseconds since the epoch, the unit Android's picker limits use. The long
                // cast drops any fractional millisecond.
                var totalMilliseconds = value.Subtract(DateTime.MinValue.AddYears(1969)).TotalMilliseconds;

                datePicker.MaxDate = (long)totalMilliseconds;
            }
        }

        private void UpdateMinimumDate()
        {
            if (_dialog != null)
            {
                var datePicker = _dialog.DatePicker;

                var value = Element.MinimumDate;
                value = value.ToUniversalTime();
                // Same epoch conversion as UpdateMaximumDate, applied to the lower bound.
                var totalMilliseconds = value.Subtract(DateTime.MinValue.AddYears(1969)).TotalMilliseconds;

                datePicker.MinDate = (long)totalMilliseconds;
            }
        }

        private void UpdateFontFace(object fontFamily)
        {
            string font = Convert.ToString(fontFamily);
            if (!string.IsNullOrEmpty(font))
            {
                Control.Typeface = ETypeface.CreateFromAsset(Context, font);
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)Element.FontSize);
            }
        }

        private void UpdateTextColor()
        {
            var textColor = Element.TextColor;
            // A disabled element also shows the default colour, whatever TextColor holds.
            if (textColor == Xamarin.Forms.Color.Default || !Element.IsEnabled)
            {
                Control.SetTextColor(_defaultTextColor);
            }
            else
            {
                Control.SetTextColor(textColor.ToAndroid());
            }
        }

        /// <summary>
        /// Runs its clean-up once: it unhooks the device-info handler, dismisses and releases any
        /// dialog, and detaches the control and element handlers before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (IsLollipopOrNewer)
                {
                    Device.Info.PropertyChanged -= DeviceInfoPropertyChanged;
                }
                _disposed = true;
                if (_dialog != null)
                {
                    if (IsLollipopOrNewer)
                    {
                        _dialog.DismissEvent -= OnDismissEvent;
                    }
                    _dialog.Dismiss();
                    _dialog.Dispose();
                    _dialog = null;
                }
                if (Control != null)
                {
                    Control.Click -= Control_Click;
                    Control.FocusChange -= Control_FocusChange;
                    Control.Touch -= Control_Touch;
                }
                Element.PickerRequested -= Element_PickerRequested;
            }

            base.Dispose(disposing);
        }
    }
}
