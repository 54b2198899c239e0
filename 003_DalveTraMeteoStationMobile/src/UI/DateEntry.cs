using System.Globalization;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A text box that holds a date: it shows <see cref="Date"/> in the short date format (the
/// <see cref="Placeholder"/> while there is none), and a typed date within
/// <see cref="MinimumDate"/>..<see cref="MaximumDate"/> becomes the date. Every change of the date,
/// typed or set, raises <see cref="DateSelected"/>, as a date picker's does. With
/// <see cref="IsTextBound"/> the text is left to its binding; with <see cref="AllowEmpty"/> clearing
/// the text clears the date.
/// </summary>
public class DateEntry : TextEntry
{
    public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DateEntry), null, BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((DateEntry)b).OnDateChanged((DateTime?)o, (DateTime?)n));
    public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DateEntry), new DateTime(1900, 1, 1));
    public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DateEntry), new DateTime(2100, 12, 31));
    public static readonly BindableProperty IsTextBoundProperty = BindableProperty.Create(nameof(IsTextBound), typeof(bool), typeof(DateEntry), false);
    public static readonly BindableProperty AllowEmptyProperty = BindableProperty.Create(nameof(AllowEmpty), typeof(bool), typeof(DateEntry), false);

    public DateTime? Date { get => (DateTime?)GetValue(DateProperty); set => SetValue(DateProperty, value); }
    public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }
    public DateTime MaximumDate { get => (DateTime)GetValue(MaximumDateProperty); set => SetValue(MaximumDateProperty, value); }
    public bool IsTextBound { get => (bool)GetValue(IsTextBoundProperty); set => SetValue(IsTextBoundProperty, value); }
    public bool AllowEmpty { get => (bool)GetValue(AllowEmptyProperty); set => SetValue(AllowEmptyProperty, value); }

    /// <summary>
    /// The date the user chose (null when an empty date is allowed and chosen).
    /// </summary>
    public event EventHandler<DateTime?> DateSelected;

    private bool isUpdatingText;
    private bool isTyping;

    public DateEntry()
    {
        Keyboard = Keyboard.Default;
        TextChanged += DateEntry_TextChanged;
    }

    /// <summary>
    /// Puts the cursor in the box so the date can be typed.
    /// </summary>
    public void ShowPicker()
    {
        Focus();
    }

    private void OnDateChanged(DateTime? oldDate, DateTime? newDate)
    {
        if (!IsTextBound && !isTyping)
        {
            isUpdatingText = true;
            Text = newDate?.ToString("d", CultureInfo.CurrentCulture);
            isUpdatingText = false;
        }
        DateSelected?.Invoke(this, newDate);
    }

    private void DateEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (isUpdatingText)
        {
            return;
        }
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            if (AllowEmpty && Date != null)
            {
                Date = null;
            }
            return;
        }
        if (DateTime.TryParse(e.NewTextValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)
            && date.Date >= MinimumDate.Date && date.Date <= MaximumDate.Date
            && date.Date != Date?.Date)
        {
            isTyping = true;
            Date = date.Date;
            isTyping = false;
        }
    }
}
