/*
 * Turns a MAUI entry into a date field backed by a DatePicker dialog. The EditText shows no cursor
 * or soft keyboard, and a click, focus gain or the entry's PickerRequested event opens the picker.
 * A chosen date goes to DateEntry.Date, and both selection and cancel clear IsFocused. With
 * AllowEmpty set, a clear icon appears at the end edge, and a tap there empties Text or Date. The
 * picker is created lazily, reused, and disposed on focus loss or disconnect.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;
using Color = Android.Graphics.Color;
using DatePicker = DalveTra.MeteoStation.Mobile.Droid.Platform.DatePicker;
using Resource = _Microsoft.Android.Resource.Designer.Resource;

namespace DalveTra.MeteoStation.Mobile.Droid.UI;

public class DateEntryHandler : EntryHandler
{
	DatePicker? datePicker;
	Color _defaultTextColor;
	GradientDrawable? _normal;

	private bool IsLollipopOrNewer => Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop;

	public new DateEntry? VirtualView => base.VirtualView as DateEntry;
	public DateEntryHandler() : base(DateEntryMapper)
	{
	}

	public DateEntryHandler(IPropertyMapper mapper, CommandMapper? commandMapper = null) : base(mapper, commandMapper)
	{
	}

	/// <summary>
	/// Extends the stock entry mapper so AllowEmpty, the date limits and Date reach the clear icon
	/// or the picker.
	/// </summary>
	public static IPropertyMapper<DateEntry, EntryHandler> DateEntryMapper = new PropertyMapper<DateEntry, EntryHandler>(EntryHandler.Mapper)
	{
		[DateEntry.AllowEmptyProperty.PropertyName] = MapAllowEmpty,
		[DateEntry.MinimumDateProperty.PropertyName] = MapMinimumDate,
		[DateEntry.MaximumDateProperty.PropertyName] = MapMaximumDate,
		[DateEntry.DateProperty.PropertyName] = MapDate
	};

	/// <summary>
	/// Hides the cursor and blocks the soft keyboard on focus, since the value comes only from the
	/// picker.
	/// </summary>
	protected virtual void Customize(AndroidX.AppCompat.Widget.AppCompatEditText nativeControl)
	{
		nativeControl.SetCursorVisible(false);
		nativeControl.ShowSoftInputOnFocus = false;
		nativeControl.Gravity = GravityFlags.CenterVertical;
	}

	protected override void ConnectHandler(AndroidX.AppCompat.Widget.AppCompatEditText platformView)
	{
		// No input type means the field takes no typed text. Taps and focus drive the picker
		// instead.
		platformView.InputType = InputTypes.Null;

		base.ConnectHandler(platformView);
		Customize(platformView);
		platformView.Click += Control_Click;
		platformView.FocusChange += Control_FocusChange;
		platformView.Touch += Control_Touch;
		VirtualView.PickerRequested += Element_PickerRequested;
    }

	protected override void DisconnectHandler(AndroidX.AppCompat.Widget.AppCompatEditText platformView)
	{
		base.DisconnectHandler(platformView);
		DisposePicker();

		if (platformView != null)
		{
			platformView.Click -= Control_Click;
			platformView.FocusChange -= Control_FocusChange;
			platformView.Touch -= Control_Touch;
		}
        VirtualView.PickerRequested -= Element_PickerRequested;
	}

	private void Element_PickerRequested(object? sender, EventArgs e)
	{
        ShowPickerDialog();
    }

    void Control_Touch(object? sender, Android.Views.View.TouchEventArgs e)
	{
		// A read-only entry consumes the touch, so neither the clear area nor Click reacts.
		if (VirtualView is { IsReadOnly: true })
		{
            e.Handled = true;
            return;
        }

		// Only a finger lift is tested, so each tap clears at most once.
		if (e.Event is { Action: MotionEventActions.Up or MotionEventActions.Pointer1Up })
		{
			if (VirtualView?.AllowEmpty == true)
			{
				float x = e.Event.GetX();
				float y = e.Event.GetY();

				int start, end;

				// The hit area is a square as wide as the view is tall, at the left edge in
				// right-to-left layouts and the right edge otherwise. Example: a 300 by 48 view
				// laid out left to right clears when x is between 252 and 300.
				if (PlatformView.LayoutDirection is Android.Views.LayoutDirection.Rtl)
				{
					start = 0;
					end = PlatformView.Height;
				}
				else
				{
					start = PlatformView.Width - PlatformView.Height;
					end = PlatformView.Width;
				}
				if (start <= x && x <= end)
				{
					// A text-bound entry empties Text and copies it straight to the native view.
					// Otherwise Date becomes null.
					if (VirtualView.IsTextBound)
					{
						VirtualView.Text = String.Empty;
						PlatformView.Text = VirtualView.Text;
					}
					else
					{
						VirtualView.Date = null;
					}
					// Marking the touch handled stops it from also raising Click, which would open
					// the picker.
					e.Handled = true;
					return;
				}
			}
		}
		// Touches outside the clear area fall through, so Click still fires for them.
		e.Handled = false;
	}

	static void MapAllowEmpty(EntryHandler handler, DateEntry element)
	{
		if (element.AllowEmpty)
		{
			// The icon sits in the end slot, which swaps sides with the layout direction just as
			// the hit area in Control_Touch does.
			handler.PlatformView.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.abc_ic_clear_material, 0);
		}
		else
		{
			handler.PlatformView.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
		}
	}

	void OnFocusChangeRequested(bool focus)
	{
		if (focus)
		{
			// Gaining focus acts like a click, so the picker opens unless the entry is read-only
			// or the picker is already shown.
			Control_Click(PlatformView, EventArgs.Empty);
			PlatformView.SetCursorVisible(false);
		}
		else
		{
			// Losing focus closes the picker and reports the entry as unfocused.
			DisposePicker();
			SetFocus(VirtualView, false);
		}
	}

	void DisposePicker()
	{
		if (datePicker != null)
		{
			// Unsubscribing before Dispose stops the old picker from calling back into this
			// handler. A new picker gets fresh subscriptions in ShowPickerDialog.
			datePicker.Cancelled -= DatePicker_Cancelled;
			datePicker.Selected -= DatePicker_Selected;
			datePicker.Dispose();
			datePicker = null;
		}
	}

	void Control_Click(object? sender, EventArgs e)
	{
		if (VirtualView is { IsReadOnly: true })
		{
			return;
		}
		// A click while the dialog is open is ignored instead of opening a second one.
		if (datePicker?.IsShown == true)
		{
			return;
		}
		ShowPickerDialog();
	}

	void Control_FocusChange(object? sender, Android.Views.View.FocusChangeEventArgs e)
	{
		OnFocusChangeRequested(e.HasFocus);
	}

	void SetFocus(IElementController view, bool isFocused)
	{
		// IsFocused has a read-only key, so it is set through the element controller.
		view.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, isFocused);
	}

	void ShowPickerDialog()
	{
		SetFocus(VirtualView, true);

		// A null Date opens the picker on the current local date and time.
		if (VirtualView.Date != null)
		{
			ShowPickerDialog((DateTime)VirtualView.Date);
		}
		else
		{
			DateTime nowDate = DateTime.Now;
			ShowPickerDialog(nowDate);
		}
	}

	void ShowPickerDialog(DateTime value)
	{
		bool mustToAssignEvents = false;

		if (datePicker == null)
		{
			datePicker = new DatePicker(Context);
			mustToAssignEvents = true;
		}

		// Limits are reapplied on every show. The mappers skip their work while no picker exists,
		// so changes made earlier would otherwise be lost.
		MapMinimumDate(this, VirtualView);
		MapMaximumDate(this, VirtualView);

		// Only a newly created picker is subscribed, so a reused picker never gets handlers twice.
		if (mustToAssignEvents)
		{
			datePicker.Cancelled += DatePicker_Cancelled;
			datePicker.Selected += DatePicker_Selected;
		}

		if (!datePicker.IsShown)
		{
			datePicker.Show(value);
		}
	}

	void DatePicker_Selected(object? sender, DateTime e)
	{
		VirtualView.Date = e;
		SetFocus(VirtualView, false);
	}

	/// <summary>
	/// Cancel only ends focus, so Date keeps its previous value.
	/// </summary>
	void DatePicker_Cancelled(object? sender, EventArgs e)
	{
		SetFocus(VirtualView, false);
	}

	static void MapDate(EntryHandler handler, DateEntry element)
	{
		if (element is null)
			return;

		var datePicker = (handler as DateEntryHandler)?.datePicker;
		if (datePicker == null)
			return;
		if (element.Date != null)
		{
			// Only the day is compared, so a difference in time of day alone does not reset the
			// picker.
			if (datePicker.Value.Date != element.Date.Value.Date)
			{
				datePicker.Value = element.Date.Value;
			}
		}
		else
		{
			// A cleared Date moves the picker to today at midnight.
			datePicker.Value = DateTime.Now.Date;
		}
	}

	static void MapMaximumDate(EntryHandler handler, DateEntry element)
	{
		var datePicker = (handler as DateEntryHandler)?.datePicker;
		if (datePicker == null)
			return;
		datePicker.MaximumDate = element.MaximumDate;
	}

	static void MapMinimumDate(EntryHandler handler, DateEntry element)
	{
		var datePicker = (handler as DateEntryHandler)?.datePicker;
		if (datePicker == null)
			return;
		datePicker.MinimumDate = element.MinimumDate;
	}
}
