/*
 * Draws an animated alert stripe on a list item when the bound measure model has a stripe color.
 * When the binding context changes, it builds a radial gradient: one transparent stop, then four
 * bands of three stops each. Each stop's offset, and the color of the first and last band centers,
 * are bound to this item's Delta and DeltaDecimated properties. A repeating animation drives Delta
 * from 0 to 1, so those bindings update on every tick. CleanUp stops the animation and clears the
 * started flag.
 */
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public partial class SensorDataListItemTemplate : GestureListItem
{   
   public static readonly BindableProperty DeltaProperty = BindableProperty.Create(nameof(Delta), typeof(float), typeof(GestureListItem), default(float));

   public float Delta
   {
      get => (float)GetValue(DeltaProperty);
      set => SetValue(DeltaProperty, value);
   }

   public static readonly BindableProperty DeltaDecimatedProperty = BindableProperty.Create(nameof(DeltaDecimated), typeof(float), typeof(GestureListItem), default(float));

   public float DeltaDecimated
   {
      get => (float)GetValue(DeltaDecimatedProperty);
      set => SetValue(DeltaDecimatedProperty, value);
   }

   private static readonly IValueConverter addFloatConverter = new Converters.AddFloatConverter();
   private static readonly IValueConverter positiveAlphaChannelConverter = new Converters.SetAlphaChannelConverter(1);
   private static readonly IValueConverter negaitveAlphaChannelConverter = new Converters.SetAlphaChannelConverter(-1);

   private bool animationStarted = false;
   private const float waveDelta = 0.08f;
   private int animationRepetitions = 24;

   public SensorDataListItemTemplate()
   {    
      InitializeComponent();
      Initialize();
   }

   protected override void OnBindingContextChanged()
   {
      base.OnBindingContextChanged();

      // Runs only once per started animation, so rebinding the same item does not stack brushes or
      // animations.
      if (BindingContext is MeasureModel measureModel
         && measureModel.AlertStripeColor != null
         && !animationStarted) {
         animationStarted = true;
         var stripesGradientStops = new GradientStopCollection
         {
            new GradientStop(Colors.Transparent, 0)
         };
         // With step 0.55 and waveDelta 0.08, the band centers fall at 0.55, 0.63, 0.71 and 0.79.
         var step = 0.55f;
         foreach (var phase in Enumerable.Range(0, 4)) {
            var position = step + phase * waveDelta;
            var sign = 0;
            // The first band gets sign 1 and the last gets -1, so their centers follow Delta
            // through the alpha converters; the middle bands keep sign 0.
            if (phase == 0) {
               sign = 1;
            } else if (phase == 3) {
               sign = -1;
            }
            foreach (var stop in CreateStops(position, sign).ToArray()) {
               stripesGradientStops.Add(stop);
            }
         }

         stripesBox.Background = new RadialGradientBrush(stripesGradientStops, new Point(0.1, 0.5), 1.25);
         // x runs from 0 to 1 over 1000 ms at a 16 ms rate; at x = 0.5, DeltaDecimated is 0.04,
         // half a band spacing.
         stripesBox.Animate(nameof(stripesBox), (x) => {
            Delta = (float)x;
            DeltaDecimated = Delta * waveDelta;
         }, 0, 1, 16, 1000, Easing.Linear, repeat: () => {
            // Starting from 24, the counter reaches 0 on the 24th cycle, which returns false and
            // ends the repeats.
            animationRepetitions--;
            return animationRepetitions > 0;
         });
      }
   }

   private IEnumerable<GradientStop> CreateStops(float center, int sign = 0)
   {
      // Every band is a colored center with transparent edges 0.025 away; center 0.55 gives stops
      // at 0.525, 0.55 and 0.575.
      var off = 0.025f;
      var position = center - off;

      yield return CreateStop(position);

      yield return CreateStop(center, color: (BindingContext as MeasureModel)?.AlertStripeColor, sign: sign);

      position = center + off;

      yield return CreateStop(position);
   }

   private GradientStop CreateStop(float initialOffset, Color? color = null, int sign = 0)
   {
      GradientStop stop = new GradientStop();
      BindColor(stop, color, sign);
      BindOffset(stop, initialOffset);
      return stop;
   }

   private GradientStop BindColor(GradientStop stop, Color? color = null, int sign = 0)
   {
      // Edge stops get no color, so they take a fixed transparent value and no binding.
      if (color is null) {
         stop.Color = Colors.Transparent;
         return stop;
      }

      Binding colorBinding;
      // The color is passed as the converter parameter, and the bound Delta value picks the
      // resulting alpha.
      if (sign != 0) {
         colorBinding = new Binding("Delta");
         colorBinding.Source = this;
         colorBinding.Converter = sign < 0 ? negaitveAlphaChannelConverter : positiveAlphaChannelConverter;
         colorBinding.ConverterParameter = color;
      } else {
         colorBinding = new Binding("AlertStripeColor");
         colorBinding.Source = BindingContext;
      }

      // Transparent is used when the binding fails or yields null.
      colorBinding.FallbackValue = Colors.Transparent;
      colorBinding.TargetNullValue = Colors.Transparent;
      stop.SetBinding(GradientStop.ColorProperty, colorBinding);
      return stop;
   }

   private GradientStop BindOffset(GradientStop stop, float initialOffset)
   {
      // Each offset comes from DeltaDecimated run through the converter, with the stop's starting
      // offset as the parameter.
      var binding = new Binding("DeltaDecimated");
      binding.Source = this;
      binding.Converter = addFloatConverter;
      binding.ConverterParameter = initialOffset;
      binding.FallbackValue = 0f;
      binding.TargetNullValue = 0f;
      stop.SetBinding(GradientStop.OffsetProperty, binding);
      return stop;
   }

   protected override void CleanUp()
   {
      if (animationStarted) {
         // Stops the named animation so its callbacks no longer update this item once it is
         // cleaned up.
         stripesBox.AbortAnimation(nameof(stripesBox));
         animationStarted = false;
      }

      base.CleanUp();
   }
}
