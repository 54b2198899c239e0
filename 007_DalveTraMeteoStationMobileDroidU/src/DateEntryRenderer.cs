/*
 * Renders a DateEntry as an Android edit text that cannot be typed into and instead opens a
 * DatePickerDialog, showing the model's date formatted with its Format string. Taps, focus gains
 * and the element's PickerRequested event all lead to ShowPickerDialog, which builds a fresh
 * dialog, applies the minimum and maximum dates and shows it. Choosing a date writes it back to
 * the element's Date, and the resulting property change updates the text. All these paths share
 * the single _dialog field, which is cleared on focus loss and on disposal. When AllowEmpty is
 * set, a clear icon at the trailing edge resets Date to null.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Xamarin.Forms;
using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class DateEntryRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<DateEntry, Xamarin.Forms.Platform.Android.FormsEditText>
    {
        /// <summary>
        /// The dialog currently open, or null. Each showing creates a new instance, and the minimum
        /// and maximum updaters only act while this is set.
        /// </summary>
        DatePickerDialog _dialog;
        bool _disposed;
        /// <summary>
        /// The control's text color at creation, captured before any color is applied, so
        /// UpdateTextColor can restore it for a default color or a disabled element.
        /// </summary>
        Android.Graphics.Color _defaultTextColor;
        GradientDrawable _normal;
        /// <summary>
        /// Every += and -= of the orientation and cancel handlers uses this same check, so handlers
        /// are attached and removed only on API 21 and later.
        /// </summary>
        bool IsLollipopOrNewer =>
            Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop;

        public DateEntryRenderer(Android.Content.Context context) : base(context)
        {
            if (IsLollipopOrNewer)
            {
                // Orientation changes are watched so an open dialog can be rebuilt. Dispose
                // removes this handler under the same version check.
                Device.Info.PropertyChanged += DeviceInfoPropertyChanged;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Mobile.UI.DateEntry> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // Only the picker request is unhooked from the old element; the control and its
                // handlers stay in place and are reused.
                e.OldElement.PickerRequested -= Element_PickerRequested;
            }

            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    var entry = new Xamarin.Forms.Platform.Android.FormsEditText(Context);
                    _defaultTextColor = new Android.Graphics.Color(entry.CurrentTextColor);
                    // Input type 0, a hidden cursor and no soft keyboard on focus keep the field
                    // from being edited by typing, so the date changes only through the picker or
                    // the clear icon.
                    entry.InputType = 0;
                    entry.SetCursorVisible(false);
                    entry.ShowSoftInputOnFocus = false;
                    SetNativeControl(entry);

                    UpdateDateFromModel(false);

                    DateEntry dateentry = e.NewElement;

                    Control.Typeface = ETypeface.CreateFromAsset(Context, Element.FontFamily);

                    _normal = new GradientDrawable();
                    _normal.SetColor(dateentry.BackgroundColor.ToAndroid());
                    _normal.SetStroke(dateentry.BorderWidth, dateentry.BorderColor.ToAndroid());
                    // SetCornerRadius takes pixels, so BorderRadius is scaled by
                    // Setup.DisplayDensity; for example, 4 at a density of 2.5 gives a 10 px
                    // radius.
                    _normal.SetCornerRadius(dateentry.BorderRadius * Setup.DisplayDensity);
                    Control.SetBackground(_normal); ;

                    Control.Gravity = Android.Views.GravityFlags.CenterVertical;

                    Control.Click += Control_Click;
                    Control.FocusChange += Control_FocusChange;
                    Control.Touch += Control_Touch;
                }

                // This subscription and the updates below run for every new element, including
                // when an existing control is reused.
                e.NewElement.PickerRequested += Element_PickerRequested;
                UpdateDateFromModel(false);

                UpdateMaximumDate();
                UpdateMinimumDate();
                UpdateFontFace(Element.FontFamily);
                UpdateTextColor();
                OnAllowEmptyChanged();
            }
        }
        void Element_PickerRequested(object sender, EventArgs e)
        {
            ShowPickerDialog();
        }
        void Control_Touch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // A read-only entry consumes every touch, so no click or focus reaches the picker.
            if (Element.IsReadOnly)
            {
                e.Handled = true;
                return;
            }

            if (e.Event.Action == Android.Views.MotionEventActions.Up ||
                e.Event.Action == Android.Views.MotionEventActions.PointerUp)
            {
                if (Element?.AllowEmpty ?? false)
                {
                    float posX = e.Event.GetX();
                    float posY = e.Event.GetY();

                    // With AllowEmpty set, a release inside a square at the trailing edge, as wide
                    // as the view is tall, clears the date. For a width of 300 and a height of 48,
                    // LTR accepts x from 252 to 300 and RTL accepts x from 0 to 48.
                    int minimumX;
                    int maximumX;
                    if (LayoutDirection == Android.Views.LayoutDirection.Rtl)
                    {
                        minimumX = 0;
                        maximumX = Height;
                    }
                    else
                    {
                        minimumX = Width - Height;
                        maximumX = Width;
                    }

                    if (minimumX <= posX && posX <= maximumX)
                    {
                        // The model's date is cleared along with the text.
                        Element.Date = null;
                        Element.Text = string.Empty;
                        Control.Text = Element.Text;
                        e.Handled = true;
                        return;
                    }
                }
            }

            // Any other touch is left unhandled, so the normal click and focus handling can still
            // open the picker.
            e.Handled = false;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Entry.FontFamilyProperty.PropertyName)
            {
                UpdateFontFace((sender as DateEntry).FontFamily);
            }
            else if (e.PropertyName == DateEntry.DateProperty.PropertyName || e.PropertyName == DateEntry.FormatProperty.PropertyName)
            {
                // A new date or a new format re-renders the text, and an open picker is moved to
                // the new date.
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

        void OnAllowEmptyChanged()
        {
            var allowEmpty = Element.AllowEmpty;
            if (allowEmpty)
            {
                // The clear icon sits on the end side (right in LTR, left in RTL), which matches
                // the hit zone checked in Control_Touch.
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.ic_clear_black_24dp, 0);
            }
            else
            {
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
            }
        }

        void OnFocusChangeRequested(bool focus)
        {
            if (focus)
            {
                // A read-only element may take focus, but no dialog opens.
                if (Element.IsReadOnly)
                {
                    return;
                }

                ShowPickerDialog();
            }
            else
            {
                // Losing focus hides the dialog, marks the element unfocused and drops the
                // reference, so the next request builds a new dialog.
                if (_dialog != null)
                {
                    _dialog.Hide();

                    ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);

                    if (IsLollipopOrNewer)
                    {
                        _dialog.CancelEvent -= OnCancelButtonClicked;
                    }

                    _dialog = null;
                }
            }
        }

        /// <summary>
        /// The date-set callback writes the chosen date to the element captured when the dialog was
        /// created and then clears its focus. Subclasses can override this to build a different
        /// dialog.
        /// </summary>
        protected virtual DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
        {
            DateEntry view = Element;
            var dialog = new DatePickerDialog(Context, (o, e) => {
                view.Date = e.Date;
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }, year, month, day);

            return dialog;
        }

        void DeviceInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On an orientation change, an open dialog is dismissed and reopened at the date its
            // picker currently shows, so a choice not yet confirmed survives. The picker's month
            // is already zero-based, so it is passed through unchanged.
            if (e.PropertyName == "CurrentOrientation")
            {
                var dialog = _dialog;
                if (dialog != null && dialog.IsShowing)
                {
                    dialog.Dismiss();

                    if (IsLollipopOrNewer)
                    {
                        dialog.CancelEvent -= OnCancelButtonClicked;
                    }

                    ShowPickerDialog(dialog.DatePicker.Year, dialog.DatePicker.Month, dialog.DatePicker.DayOfMonth);
                }
            }
        }

        void Control_Click(object sender, EventArgs e)
        {
            if (Element.IsReadOnly)
            {
                return;
            }

            // A click while a dialog is showing does nothing, so taps never stack a second dialog.
            if (_dialog != null && _dialog.IsShowing)
            {
                return;
            }

            ShowPickerDialog();
        }

        void Control_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            OnFocusChangeRequested(e.HasFocus);
        }

        void ShowPickerDialog()
        {
            DateEntry view = Element;
            ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);

            // The model's date is used, or today when Date is null. The month is reduced by one
            // because the Android picker counts months from 0; for example, March (3) is passed as
            // 2.
            if (view.Date.HasValue)
            {
                ShowPickerDialog(view.Date.Value.Year, view.Date.Value.Month - 1, view.Date.Value.Day);
            }
            else
            {
                DateTime date = DateTime.Now;
                ShowPickerDialog(date.Year, date.Month - 1, date.Day);
            }
        }

        void ShowPickerDialog(int year, int month, int day)
        {
            // The new dialog replaces _dialog before the limits are applied, because
            // UpdateMinimumDate and UpdateMaximumDate act only while _dialog is set.
            _dialog = CreateDatePickerDialog(year, month, day);

            //apply min and max date if specified
            UpdateMinimumDate();
            UpdateMaximumDate();

            if (IsLollipopOrNewer)
            {
                // Cancelling the dialog unfocuses the element. Every path that releases the dialog
                // removes this handler again.
                _dialog.CancelEvent += OnCancelButtonClicked;
            } 
            _dialog.Show();
        }

        void OnCancelButtonClicked(object sender, EventArgs e)
        {
            Element.Unfocus();
        }

        void UpdateDateFromModel(bool animate)
        {
            var view = Element;
            if (view != null)
            {
                // An open picker is kept in step with the model. It is set only when the day
                // differs, and it is reset to today when Date is null.
                if (_dialog != null)
                {
                    if (view.Date.HasValue)
                    {
                        if (_dialog.DatePicker.DateTime.Date != view.Date.Value.Date)
                        {
                            _dialog.DatePicker.DateTime = view.Date.Value;
                        }
                    }
                    else
                    {
                        _dialog.DatePicker.DateTime = DateTime.Now.Date;
                    }
                }

                // The shown text is the date formatted with Format, or empty when Date is null. It
                // is written to the element first and then copied to the control.
                if (view.Date.HasValue)
                {
                    Element.Text = view.Date.Value.ToString(view.Format);
                }
                else
                {
                    Element.Text = string.Empty;
                }

                Control.Text = Element.Text;
            }

        }

        void UpdateMaximumDate()
        {
            if (_dialog != null)
            {
                var firstOfTheYear = Element.MaximumDate;
                firstOfTheYear = firstOfTheYear.ToUniversalTime();
                // Android's DatePicker limits are milliseconds since the Unix epoch.
                // DateTime.MinValue plus 1969 years is that epoch, so subtracting it from the UTC
                // value gives the count.
                _dialog.DatePicker.MaxDate = (long)firstOfTheYear.Subtract(DateTime.MinValue.AddYears(1969)).TotalMilliseconds;
            }
        }

        void UpdateMinimumDate()
        {
            if (_dialog != null)
            {
                var firstOfTheYear = Element.MinimumDate;
                firstOfTheYear = firstOfTheYear.ToUniversalTime();
                // Uses the same epoch conversion as UpdateMaximumDate, applied to the lower bound.
                _dialog.DatePicker.MinDate = (long)firstOfTheYear.Subtract(DateTime.MinValue.AddYears(1969)).TotalMilliseconds;
            }
        }

        void UpdateFontFace(object fontFamily)
        {
            // The family is converted with Convert.ToString, so a null or empty value leaves the
            // current typeface and size unchanged. Otherwise both are reapplied, with the size in
            // dip.
            string fontfamily = System.Convert.ToString(fontFamily);

            if (!string.IsNullOrEmpty(fontfamily))
            {
                Control.Typeface = ETypeface.CreateFromAsset(Context, fontfamily);
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)Element.FontSize);
            }
        }

        void UpdateTextColor()
        {
            Xamarin.Forms.Color textColor = Element.TextColor;

            // A default color or a disabled element falls back to the color captured when the
            // control was created.
            if (textColor == Xamarin.Forms.Color.Default || !Element.IsEnabled)
            {
                Control.SetTextColor(_defaultTextColor);
            }
            else
            {
                Control.SetTextColor(textColor.ToAndroid());
            }
        }

        protected override void Dispose(bool disposing)
        {
            // After the first call with disposing true, every later call returns here.
            if (_disposed)
                return;

            if (disposing)
            {
                if (IsLollipopOrNewer)
                {
                    Device.Info.PropertyChanged -= DeviceInfoPropertyChanged;
                }

                _disposed = true;

                // The cancel handler is removed under the same version check used to attach it,
                // and then the dialog is hidden and disposed.
                if (_dialog != null)
                {
                    if (IsLollipopOrNewer)
                    {
                        _dialog.CancelEvent -= OnCancelButtonClicked;
                    }

                    _dialog.Hide();
                    _dialog.Dispose();
                    _dialog = null;
                }

                if (Control != null)
                {
                    // These are the three handlers attached when the control was created.
                    Control.Click -= Control_Click;
                    Control.FocusChange -= Control_FocusChange;
                    Control.Touch -= Control_Touch;
                }

                // PickerRequested is subscribed for each new element, and is removed here for the
                // current element.
                Element.PickerRequested -= Element_PickerRequested;
            }

            base.Dispose(disposing);
        }
    }
}
