/*
 * Draws a horizontal SkiaSharp scale from AbsoluteLow to AbsoluteHigh, split into colored bands by
 * up to four thresholds (critical low, warning low, warning high, critical high), with round
 * draggable handles in a warning row above the band and a critical row below it. Pointer and touch
 * input go through UpdateFromPointerEvent: on press GetUpdateId picks a handle by row and nearest
 * threshold and stores it in markerId, and each later event turns x into a value and passes it to
 * that handle's Update method. Release clears markerId and raises SliderMoved. The Update methods
 * can push neighbouring thresholds so their order stays intact. Draw maps values to pixels through
 * GetOffset, and every bindable property change calls Refresh.
 */
using System.Windows.Input;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using PointerEventArgs = DalveTra.MeteoStation.Mobile.Events.PointerEventArgs;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace DalveTra.MeteoStation.Mobile.UI;

internal class MultiSliderView : SkiaView
{
    /// <summary>
    /// Size in layout units as last given to OnSizeAllocated; ScaledWidth and ScaledHeight multiply
    /// it by Density to get pixels.
    /// </summary>
    private double width = 0;
    private double height = 0;
    /// <summary>
    /// Id of the handle being dragged, or -1 when none; set on press, cleared on release, and read
    /// by Draw and DrawHandle to paint that handle as pressed and on top.
    /// </summary>
    private int markerId = -1;

    delegate void DrawHandleDelegate(SKSurface surface);

    /// <summary>
    /// Handle ids, numbered from the lowest threshold to the highest; they key
    /// handleDrawingActions, GetUpdateAction and GetValue(int).
    /// </summary>
    private const int IDCriticalLow = 1;
    private const int IDWarningLow = 2;
    private const int IDWarningHigh = 3;
    private const int IDCriticalHigh = 4;

    /// <summary>
    /// Filled once in the constructor; Draw sorts these entries on each frame to decide which
    /// handle is painted over which.
    /// </summary>
    private Dictionary<int, DrawHandleDelegate> handleDrawingActions;

    #region Properties

    /// <summary>
    /// Every bindable property shares ThresholdPropertyChanged, so setting any of them, including
    /// from the Update methods while dragging, redraws the view.
    /// </summary>
    public static BindableProperty AbsoluteHighProperty = BindableProperty.Create(
        nameof(AbsoluteHigh), typeof(decimal), typeof(MultiSliderView), null, BindingMode.OneWay, null, ThresholdPropertyChanged, null, null, null);

    public static BindableProperty AbsoluteLowProperty = BindableProperty.Create(
        nameof(AbsoluteLow), typeof(decimal), typeof(MultiSliderView), null, BindingMode.OneWay, null, ThresholdPropertyChanged, null, null, null);

    public static BindableProperty CriticalHighProperty = BindableProperty.Create(
        nameof(CriticalHigh), typeof(decimal?), typeof(MultiSliderView), null, BindingMode.OneWay, null, ThresholdPropertyChanged, null, null, null);

    public static BindableProperty CriticalLowProperty = BindableProperty.Create(
        nameof(CriticalLow), typeof(decimal?), typeof(MultiSliderView), null, BindingMode.OneWay, null, ThresholdPropertyChanged, null, null, null);

    public static BindableProperty WarningHighProperty = BindableProperty.Create(
        nameof(WarningHigh), typeof(decimal?), typeof(MultiSliderView), null, BindingMode.OneWay, null, ThresholdPropertyChanged, null, null, null);

    public static BindableProperty WarningLowProperty = BindableProperty.Create(
        nameof(WarningLow), typeof(decimal?), typeof(MultiSliderView), null, BindingMode.OneWay, null, ThresholdPropertyChanged, null, null, null);

    public static BindableProperty MeasureUnitProperty = BindableProperty.Create(
        nameof(MeasureUnit), typeof(string), typeof(MultiSliderView), null, BindingMode.OneWay, null, ThresholdPropertyChanged, null, null, null);

    private static void ThresholdPropertyChanged(BindableObject sender, object oldValue, object newValue)
    {
        MultiSliderView view = sender as MultiSliderView;

        if (view != null && oldValue != newValue)
        {
            view.Refresh();
        }
    }

    public decimal AbsoluteHigh 
    {
        get { return (decimal)GetValue(AbsoluteHighProperty); }
        set { SetValue(AbsoluteHighProperty, value); }
    }

    public decimal AbsoluteLow 
    { 
        get { return (decimal)GetValue(AbsoluteLowProperty); }
        set { SetValue(AbsoluteLowProperty, value); } 
    }

    public decimal? CriticalHigh 
    { 
        get { return (decimal?)GetValue(CriticalHighProperty); }
        set { SetValue(CriticalHighProperty, value); } 
    }

    public decimal? CriticalLow 
    { 
        get { return (decimal?)GetValue(CriticalLowProperty); }
        set { SetValue(CriticalLowProperty, value); } 
    }

    public decimal? WarningHigh 
    { 
        get { return (decimal?)GetValue(WarningHighProperty); }
        set { SetValue(WarningHighProperty, value); } 
    }

    public decimal? WarningLow 
    { 
        get { return (decimal?)GetValue(WarningLowProperty); }
        set { SetValue(WarningLowProperty, value); } 
    }

    public string MeasureUnit
    {
        get { return (string)GetValue(MeasureUnitProperty); }
        set { SetValue(MeasureUnitProperty, value); }
    }

    /// <summary>
    /// Each flag shows or hides a whole row of handles; besides input, the layout reads them in
    /// TotalHeight, DrawHandle, DrawBand and the text placement.
    /// </summary>
    public bool AllowWarningEdit { get; set; } = true;

    public bool AllowCriticalEdit { get; set; } = true;

    public int HandleRowCount => (AllowWarningEdit ? 1 : 0) + (AllowCriticalEdit ? 1 : 0);

    public bool AutoAdjustMarkers { get; set; } = true;

    /// <summary>
    /// Unscaled height of both handle rows plus the band, e.g. with defaults and both rows: (48 +
    /// 12) * 2 + 50 = 170; with one row 110, with none 50.
    /// </summary>
    public decimal TotalHeight
    {
        get
        {
            int markerRows = HandleRowCount;
            return (HandleWidth + BandFromHandleDistance) * markerRows + BandHeight;
        }
    }

    /// <summary>
    /// Digits kept by GetValue when turning a drag position into a value, and by DrawValueText when
    /// labelling a handle.
    /// </summary>
    public int RoundingDigits { get; set; } = 1;

    /// <summary>
    /// Multiplier from layout units to canvas pixels; every Scaled* value applies it.
    /// </summary>
    public decimal Density { get; set; } = 1;

    public decimal BandHeight { get; set; } = 50;

    public decimal BandFromHandleDistance { get; set; } = 12;
    
    public decimal HandleWidth { get; set; } = 48;

    public decimal ScaledBandHeight => BandHeight * Density;

    public decimal ScaledBandFromHandleDistance => BandFromHandleDistance * Density;
    
    public decimal ScaledHandleWidth => HandleWidth * Density;

    public decimal ScaledStrokeWidth => StrokeWidth * Density;

    public decimal ScaledTotalHeight => TotalHeight * Density;

    /// <summary>
    /// Two handle widths in pixels; half of it is left as an empty margin on each side so a handle
    /// at either end of the scale still fits, e.g. 96 total, 48 per side at Density 1.
    /// </summary>
    public decimal ScaledSideOffset => 2 * HandleWidth * Density;

    public decimal ScaledWidth => (decimal)width * Density;
    
    public decimal ScaledHeight => (decimal)height * Density;

    public decimal StrokeWidth { get; set; } = 1;

    public SKColor CriticalHighColor { get; set; } = SKColors.Red;

    public SKColor CriticalLowColor { get; set; } = SKColors.Red;

    public SKColor WarningHighColor { get; set; } = SKColors.Yellow;

    public SKColor WarningLowColor { get; set; } = SKColors.Yellow;

    public SKColor RegularColor { get; set; } = SKColors.Green;

    public SKColor StrokeColor { get; set; } = SKColors.Black;

    public SKColor FontColor { get; set; } = SKColors.Black;

    public SKTypeface Typeface { get; set; }

    /// <summary>
    /// Raised only when a drag ends, not on each move, after markerId has been cleared.
    /// </summary>
    public event EventHandler SliderMoved;

    #endregion

    public MultiSliderView()
    {
        EnableTouchEvents = true;

        handleDrawingActions = new Dictionary<int, DrawHandleDelegate>
        {
            { IDCriticalLow, DrawHandleCriticalLow },
            { IDWarningLow, DrawHandleWarningLow },
            { IDWarningHigh, DrawHandleWarningHigh },
            { IDCriticalHigh, DrawHandleCriticalHigh },
        };
    }

    #region Overrides

    /// <summary>
    /// Stores the size and calls ApplyBindings only when it actually changed, so repeated layout
    /// passes with the same size do nothing.
    /// </summary>
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        if (this.width != width || this.height != height)
        {
            this.width = width;
            this.height = height;

            ApplyBindings();
        }
    }

    /// <summary>
    /// Only events with the pointer pressed are used; their coordinates are passed as they come,
    /// while OnTouch first divides by Density, because GetValue multiplies x by Density again.
    /// </summary>
    public override void OnPointer(PointerEventArgs e)
    {
        if (e.IsPressed)
        {
            UpdateFromPointerEvent((decimal)e.X, (decimal)e.Y, e.IsDown, e.IsUp);
        }
    }

    protected override void OnTouch(SKTouchEventArgs e)
    {
        // Contact moves and the final release are processed so the release can end the drag; every
        // touch is marked handled, including ones ignored here.
        if (e.InContact || e.ActionType == SKTouchAction.Released)
        {
            UpdateFromPointerEvent((decimal)e.Location.X / Density, (decimal)e.Location.Y / Density, e.ActionType == SKTouchAction.Pressed, e.ActionType == SKTouchAction.Released);
        }

        e.Handled = true;
    }

    /// <summary>
    /// Returns null for -1, so the ?.Invoke in UpdateFromPointerEvent does nothing when no handle
    /// was picked.
    /// </summary>
    private Action<decimal> GetUpdateAction(int markerId) => markerId switch
            {
                IDCriticalLow => UpdateCriticalLow,
                IDWarningLow => UpdateWarningLow,
                IDWarningHigh => UpdateWarningHigh,
                IDCriticalHigh => UpdateCriticalHigh,
                _ => null
            };

    /// <summary>
    /// This int overload reads a handle's current threshold; the decimal overload further down
    /// converts a pointer x into a scale value instead.
    /// </summary>
    private decimal? GetValue(int markerId) => markerId switch
        {
            IDCriticalLow => CriticalLow,
            IDWarningLow => WarningLow,
            IDWarningHigh => WarningHigh,
            IDCriticalHigh => CriticalHigh,
            _ => null
        };

    /// <summary>
    /// Picks the handle to drag and returns the value under x. The upper half of TotalHeight
    /// (unscaled, like y) selects the warning row, the lower half the critical row. Inside a row, a
    /// value at or beyond a threshold picks that threshold; lifted comparisons with a null
    /// threshold are false. Between them the nearer one wins, with null thresholds measured as the
    /// absolute ends and ties going to the high handle, e.g. WarningLow 10, WarningHigh 30, value
    /// 18: 8 &lt; 12 gives IDWarningLow.
    /// </summary>
    private int GetUpdateId(decimal x, decimal y, out decimal value)
    {
        value = GetValue(x);

        int result;

        if (y < TotalHeight / 2)
        {
            if (value <= WarningLow)
            {
                result = IDWarningLow;
            }
            else if (value >= WarningHigh)
            {
                result = IDWarningHigh;
            }
            else
            {
                result = Math.Abs(value - (WarningLow ?? AbsoluteLow)) < Math.Abs(value - (WarningHigh ?? AbsoluteHigh)) ? IDWarningLow : IDWarningHigh; 
            }
        }
        else
        {
            if (value <= CriticalLow)
            {
                result = IDCriticalLow;
            }
            else if (value >= CriticalHigh)
            {
                result = IDCriticalHigh;
            }
            else
            {
                result = Math.Abs(value - (CriticalLow ?? AbsoluteLow)) < Math.Abs(value - (CriticalHigh ?? AbsoluteHigh)) ? IDCriticalLow : IDCriticalHigh;
            }
        }

        // The picked handle is kept only when its row is editable; otherwise -1 is returned and
        // the gesture moves nothing.
        if (AllowCriticalEdit || AllowWarningEdit)
        {
            if (AllowCriticalEdit)
            {
                if (result == IDCriticalLow || result == IDCriticalHigh)
                {
                    return result;
                }
            }

            if (AllowWarningEdit)
            {
                if (result == IDWarningLow || result == IDWarningHigh)
                {
                    return result;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// The handle is chosen only on a press with nothing held; later events reuse markerId, so a
    /// drag stays on one handle even when it crosses another.
    /// </summary>
    private void UpdateFromPointerEvent(decimal x, decimal y, bool isStarting, bool isEnding)
    {
        decimal value;

        if (isStarting && markerId == -1)
        {
            markerId = GetUpdateId(x, y, out value);
        }
        else
        {
            value = GetValue(x);
        }

        // The new value is applied before the release handling, so the release position also sets
        // the threshold.
        GetUpdateAction(markerId)?.Invoke(value);

        if (isEnding)
        {
            // Cleared before Refresh so the final redraw shows no pressed handle.
            markerId = -1;
            SliderMoved?.Invoke(this, EventArgs.Empty);
        }

        Refresh();
    }

    /// <summary>
    /// With AutoAdjustMarkers, any higher threshold below the new value is raised to it, e.g.
    /// moving CriticalLow to 25 with WarningLow 20 and WarningHigh 30 sets WarningLow to 25 and
    /// leaves WarningHigh; null thresholds compare false and stay null.
    /// </summary>
    private void UpdateCriticalLow(decimal value)
    {
        CriticalLow = value;

        if (AutoAdjustMarkers)
        {
            if (WarningLow < value)
            {
                WarningLow = value;
            }

            if (WarningHigh < value)
            {
                WarningHigh = value;
            }

            if (CriticalHigh < value)
            {
                CriticalHigh = value;
            }
        }
    }

    /// <summary>
    /// Lower neighbours are pulled down before the threshold is set and higher ones pushed up after
    /// it; each assignment triggers its own Refresh through the bindable property.
    /// </summary>
    private void UpdateWarningLow(decimal value)
    {
        if (AutoAdjustMarkers)
        {
            if (CriticalLow > value)
            {
                CriticalLow = value;
            }
        }

        WarningLow = value;

        if (AutoAdjustMarkers)
        {
            if (WarningHigh < value)
            {
                WarningHigh = value;
            }

            if (CriticalHigh < value)
            {
                CriticalHigh = value;
            }
        }
    }

    private void UpdateWarningHigh(decimal value)
    {
        if (AutoAdjustMarkers)
        {
            if (CriticalLow > value)
            {
                CriticalLow = value;
            }

            if (WarningLow > value)
            {
                WarningLow = value;
            }
        }

        WarningHigh = value;

        if (AutoAdjustMarkers)
        {
            if (CriticalHigh < value)
            {
                CriticalHigh = value;
            }
        }
    }

    /// <summary>
    /// Mirror of UpdateCriticalLow: any lower threshold above the new value is lowered to it before
    /// CriticalHigh is set.
    /// </summary>
    private void UpdateCriticalHigh(decimal value)
    {
        if (AutoAdjustMarkers)
        {
            if (CriticalLow > value)
            {
                CriticalLow = value;
            }

            if (WarningLow > value)
            {
                WarningLow = value;
            }

            if (WarningHigh > value)
            {
                WarningHigh = value;
            }
        }

        CriticalHigh = value;
    }

    /// <summary>
    /// Maps a value to a pixel x: the left margin plus its fraction of the inner width, e.g. range
    /// 0..100, ScaledWidth 400, ScaledSideOffset 96: value 50 gives 48 + 0.5 * 304 = 200.
    /// AbsoluteHigh must differ from AbsoluteLow, as decimal division by zero throws.
    /// </summary>
    private float GetOffset(decimal value)
    {
        decimal range = AbsoluteHigh - AbsoluteLow;
        decimal normalized = (value - AbsoluteLow) / range;

        return (float)(ScaledSideOffset / 2) + (float)(normalized * (ScaledWidth - ScaledSideOffset));
    }

    /// <summary>
    /// Inverse of GetOffset for a pointer x in layout units: positions inside either side margin
    /// clamp to the absolute ends, others are scaled and rounded, e.g. x 200 at Density 1 with the
    /// numbers above gives (200 - 48) / 304 = 0.5, so 50.
    /// </summary>
    private decimal GetValue(decimal offset)
    {
        decimal value = offset * Density;

        if (value < ScaledSideOffset / 2)
        {
            return AbsoluteLow;
        }
        if (value > ScaledWidth - ScaledSideOffset / 2)
        {
            return AbsoluteHigh;
        }

        decimal range = AbsoluteHigh - AbsoluteLow;
        decimal position = (value - ScaledSideOffset / 2) / (ScaledWidth - ScaledSideOffset);
        return (AbsoluteLow + position * range).Round(RoundingDigits);
    }

    /// <summary>
    /// Each band runs from the nearest set threshold below it to its own threshold, with missing
    /// ones falling back to the absolute ends; the green middle band spans whatever remains between
    /// the innermost set thresholds.
    /// </summary>
    public override void Draw(SKSurface surface, SKImageInfo info)
    {
        surface.Canvas.Clear();

        if (CriticalLow != null)
        {
            DrawBand(surface, AbsoluteLow, CriticalLow.Value, CriticalLowColor);
        }

        if(WarningLow != null)
        {
            DrawBand(surface, CriticalLow ?? AbsoluteLow, WarningLow.Value, WarningLowColor); 
        }

        DrawBand(surface, WarningLow ?? CriticalLow ?? AbsoluteLow, WarningHigh ?? CriticalHigh ?? AbsoluteHigh, RegularColor);
        
        if (WarningHigh != null)
        {
            DrawBand(surface, WarningHigh.Value, CriticalHigh ?? AbsoluteHigh, WarningHighColor);
        }

        if (CriticalHigh != null)
        {
            DrawBand(surface, CriticalHigh.Value, AbsoluteHigh, CriticalHighColor);
        }

        // Handles are sorted by a score of one for being pressed plus one for having a value;
        // OrderBy is stable, so ties keep dictionary order, unset handles come first and the
        // pressed handle is painted last, on top.
        var drawingActions = handleDrawingActions.OrderBy(x => (x.Key == markerId ? 1 : 0) + (GetValue(x.Key) != null ? 1 : 0));
        foreach (var action in drawingActions)
        {
            action.Value(surface);
        }

        if (!string.IsNullOrWhiteSpace(MeasureUnit))
        {
            DrawMeasureUnitText(surface);
        }

        DrawScaleBoundariesText(surface);
    }

    private void DrawHandleCriticalLow(SKSurface surface)
    {
        if (AllowCriticalEdit)
        {
            DrawHandle(surface, CriticalLow, CriticalLowColor, markerId: IDCriticalLow);
        }
    }

    private void DrawHandleWarningLow(SKSurface surface)
    {
        if (AllowWarningEdit)
        {
            DrawHandle(surface, WarningLow, WarningLowColor, markerId: IDWarningLow);
        }
    }

    private void DrawHandleWarningHigh(SKSurface surface)
    {
        if (AllowWarningEdit)
        {
            DrawHandle(surface, WarningHigh, WarningHighColor, markerId: IDWarningHigh);
        }
    }

    private void DrawHandleCriticalHigh(SKSurface surface)
    {
        if (AllowCriticalEdit)
        {
            DrawHandle(surface, CriticalHigh, CriticalHighColor, markerId: IDCriticalHigh);
        }
    }

    /// <summary>
    /// Draws one handle: a vertical line at the threshold's x reaching across the band, a circle in
    /// its row, and the value text. A null threshold places the handle at the margin edge of its
    /// side; null or an absolute end value counts as out of range, which fades the fill and hides
    /// the text.
    /// </summary>
    private void DrawHandle(SKSurface surface, decimal? value, SKColor color, int markerId)
    {
        bool isTopRow = markerId == IDWarningLow || markerId == IDWarningHigh;
        bool isPressed = markerId == this.markerId;
        bool isLowSide = markerId == IDCriticalLow || markerId == IDWarningLow;

        bool isOutOfRange = value == null || value == AbsoluteLow || value == AbsoluteHigh;
        float x = value != null ? GetOffset(value.Value) : (float)(isLowSide ? ScaledSideOffset / 2 : ScaledWidth - ScaledSideOffset / 2);

        float start;

        // Top-row lines start below the handle circle and end at the bottom of the band, e.g. 48
        // to 110 with defaults; bottom-row lines run from the band's top to the top of the lower
        // circle, 60 to 170 - 48 = 122.
        if (isTopRow)
        {
            start = (float)ScaledHandleWidth;
        }
        else
        {
            if (AllowWarningEdit)
            {
                start = (float)(ScaledHandleWidth + ScaledBandFromHandleDistance);
            }
            else
            {
                start = 0;
            }
        }

        float end;

        if (isTopRow)
        {
            end = (float)(ScaledHandleWidth + ScaledBandFromHandleDistance + ScaledBandHeight);
        }
        else
        {
            if (AllowWarningEdit)
            {
                end = (float)(ScaledHandleWidth + ScaledBandFromHandleDistance + ScaledBandHeight + ScaledBandFromHandleDistance);
            }
            else
            {
                end = (float)(ScaledBandHeight + ScaledBandFromHandleDistance);
            }
        }

        // Circle centres sit half a handle width inside the top edge for the warning row and
        // inside the bottom edge of TotalHeight for the critical row.
        float y = (float)(isTopRow ? ScaledHandleWidth / 2 : ScaledTotalHeight - ScaledHandleWidth / 2);

        surface.Canvas.DrawLine(x, start, x, end, new SKPaint { Color = isPressed ? color : StrokeColor, StrokeWidth = (float)ScaledStrokeWidth });
        DrawStrokedCirlceHandle(surface, new SKPoint(x, y), ScaledHandleWidth, color, isPressed, isOutOfRange);

        if (!isOutOfRange)
        {
            DrawValueText(surface, new SKPoint(x, y), value.Value);
        }
    }

    /// <summary>
    /// Text is one third of a handle width and centred on the circle using its measured bounds,
    /// then shifted by one Density unit on both axes.
    /// </summary>
    private void DrawValueText(SKSurface surface, SKPoint point, decimal value)
    {
        string text = value.Round(RoundingDigits).ToString();
        SKPaint paint = new SKPaint
        {
            Color = FontColor,
            TextSize = (float)(ScaledHandleWidth * 0.33m),
            Typeface = Typeface,
            IsAntialias = true
        };

        var bounds = new SKRect();

        paint.MeasureText(text, ref bounds);

        surface.Canvas.DrawText(text, point.X - bounds.Width / 2 - (float)Density, point.Y + bounds.Height / 2 - (float)Density, paint);
    }

    /// <summary>
    /// The unit label is twice the value text size, centred horizontally and vertically in the
    /// view, and moved up by one row height when the warning row is absent.
    /// </summary>
    private void DrawMeasureUnitText(SKSurface surface)
    {
        SKPaint paint = new SKPaint
        {
            Color = FontColor,
            TextSize = (float)(ScaledHandleWidth * 0.67m),
            Typeface = Typeface,
            IsAntialias = true
        };

        var bounds = new SKRect();

        paint.MeasureText(MeasureUnit, ref bounds);

        var offset = AllowWarningEdit ? 0 : (float)-(ScaledHandleWidth + ScaledBandFromHandleDistance);

        surface.Canvas.DrawText(MeasureUnit, ((float)ScaledWidth - bounds.Width) / 2 - (float)Density, ((float)ScaledHeight + bounds.Height + offset) / 2 - (float)Density, paint);
    }

    private void DrawScaleBoundariesText(SKSurface surface)
    {
        SKPaint paint = new SKPaint
        {
            Color = FontColor,
            TextSize = (float)(ScaledHandleWidth * 0.33m),
            Typeface = Typeface,
            IsAntialias = true
        };

        DrawScaleBoundaryText(surface, paint, AbsoluteLow);
        DrawScaleBoundaryText(surface, paint, AbsoluteHigh);
    }

    /// <summary>
    /// GetOffset at either end returns the edge of the side margin; halving it at the low end, or
    /// adding half the remaining width at the high end, centres the label in the margin, e.g. width
    /// 400: 48 / 2 = 24 and 352 + 24 = 376.
    /// </summary>
    private void DrawScaleBoundaryText(SKSurface surface, SKPaint paint, decimal value)
    {
        string text = value.ToString();
        float offset = GetOffset(value);

        if (value <= AbsoluteLow)
        {
            offset /= 2;
        }
        else if (value >= AbsoluteHigh)
        {
            offset += ((float)ScaledWidth - offset) / 2;
        }

        var bounds = new SKRect();
        paint.MeasureText(text, ref bounds);

        var bottomOffset = AllowWarningEdit ? 0 : (float)-(ScaledHandleWidth + ScaledBandFromHandleDistance);

        surface.Canvas.DrawText(text, offset - bounds.Width / 2 - (float)Density, ((float)ScaledHeight + bounds.Height + bottomOffset) / 2 - (float)Density, paint);
    }

    /// <summary>
    /// The radius subtracts the stroke width so the outline stays within the given width; the fill
    /// is drawn first and the stroke over it at the same radius.
    /// </summary>
    private void DrawStrokedCirlceHandle(SKSurface surface, SKPoint point, decimal width, SKColor fillColor, bool isPressed, bool isOutOfRange)
    {
        var strokeColor = isPressed ? fillColor : StrokeColor;
        fillColor = isOutOfRange ? fillColor.WithAlpha(128) : fillColor;
        float halfSize = (float)((width - ScaledStrokeWidth) / 2);
        surface.Canvas.DrawCircle(point.X, point.Y, halfSize, new SKPaint { Color = fillColor, IsAntialias = false });
        surface.Canvas.DrawCircle(point.X, point.Y, halfSize, new SKPaint { Color = strokeColor, IsStroke = true, StrokeWidth = (float)ScaledStrokeWidth, IsAntialias = true });
    }

    /// <summary>
    /// Equal start and end draw nothing. The band's width is its share of the inner width from
    /// GetOffset(start); vertically it starts below the warning row when that row is shown,
    /// otherwise at the top, and stops above the critical row when that row is shown, e.g. 60 to
    /// 110 with defaults.
    /// </summary>
    private void DrawBand(SKSurface surface, decimal start, decimal end, SKColor color)
    {
        if (start != end)
        {
            decimal absoluteRange = AbsoluteHigh - AbsoluteLow;

            decimal range = end - start;

            decimal relativeRange = range / absoluteRange;

            float relativeScaleWidth = (float)((ScaledWidth - ScaledSideOffset) * relativeRange);

            float x = GetOffset(start);

            float startY = (float)(ScaledHandleWidth + ScaledBandFromHandleDistance);

            float marginY = 0;

            if (AllowWarningEdit)
            {
                marginY = startY;
            }

            float x2 = x + relativeScaleWidth;

            float y2 = (float)ScaledTotalHeight;

            if (AllowCriticalEdit)
            {
                y2 -= startY;
            }

            surface.Canvas.DrawRect(new SKRect(x, marginY, x2, y2), new SKPaint { Color = color });
        }
    }

    #endregion
}
