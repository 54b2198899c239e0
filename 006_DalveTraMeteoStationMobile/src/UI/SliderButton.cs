/*
 * Implements a slide-to-confirm control drawn with SkiaSharp: the user drags a handle along a
 * rounded channel, and holding it at the far end for ConfirmationDuration raises Confirmed and
 * runs Command. Pointer input flows through OnPointer into UpdateFromPointerEvent, which turns the
 * touch offset into SliderPosition (0 to 1) and starts, cancels or finishes the hold countdown
 * held in ProgressPosition. Layout values are computed once per size change in OnSizesChanged, in
 * layout units, and every Draw helper multiplies them by Density to reach surface pixels. State is
 * shared through flags (isDragged, isMiss, isConfirmed and the two animation flags) that pointer
 * handling, animation callbacks and drawing all read. Releasing the pointer animates the handle
 * back to 0, and a confirmed state lasts until the next release.
 */
using System;
using System.Runtime.CompilerServices;
using SkiaSharp;
using DalveTra.MeteoStation.Mobile.Events;
using PointerEventArgs = DalveTra.MeteoStation.Mobile.Events.PointerEventArgs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Mobile.Extensions;
using Command = Microsoft.Maui.Controls.Command;
using System.Diagnostics;

namespace DalveTra.MeteoStation.Mobile.UI
{
	public class SliderButton : SkiaView
	{
		#region Constants

		/// <summary>
		/// Used as the ConfirmationDuration default: 3000 ms of holding at the end before
		/// confirmation.
		/// </summary>
		private const int DefaultConfirmationDuration = 3000;
		/// <summary>
		/// Length in milliseconds of the eased return animation in AnimateSliderPosition.
		/// </summary>
		private const int SliderReturnDuration = 250;

		#endregion

		#region Bindable Properties

		#region ConfirmationDuration

		public static BindableProperty ConfirmationDurationProperty =
			BindableProperty.Create(
				propertyName: nameof(ConfirmationDuration),
				returnType: typeof(TimeSpan),
				declaringType: typeof(SliderButton),
				defaultValue: TimeSpan.FromMilliseconds(DefaultConfirmationDuration),
				defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Raised by InvokeConfirmed, just before Command is executed.
		/// </summary>
		public event EventHandler Confirmed;

		/// <summary>
		/// How long the handle must stay at the end before confirming; zero or negative confirms as
		/// soon as the handle reaches 1.0, and a positive value also becomes the progress animation
		/// length in whole milliseconds.
		/// </summary>
		public TimeSpan ConfirmationDuration {
			get { return (TimeSpan)GetValue(ConfirmationDurationProperty); }
			set { SetValue(ConfirmationDurationProperty, value); }
		}

		#endregion

		#region Text

		public static BindableProperty TextProperty =
			BindableProperty.Create(
				propertyName: nameof(Text),
				returnType: typeof(string),
				declaringType: typeof(SliderButton),
				propertyChanged: OnTextPropertyChanged);

		public string Text {
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		#endregion

		#region ConfirmText

		public static BindableProperty ConfirmTextProperty =
			BindableProperty.Create(
				propertyName: nameof(ConfirmText),
				returnType: typeof(string),
				declaringType: typeof(SliderButton),
				propertyChanged: OnConfirmTextPropertyChanged);

		public string ConfirmText {
			get { return (string)GetValue(ConfirmTextProperty); }
			set { SetValue(ConfirmTextProperty, value); }
		}

		#endregion

		#region Command

		public static BindableProperty CommandProperty =
			BindableProperty.Create(
				propertyName: nameof(Command),
				returnType: typeof(Command),
				declaringType: typeof(SliderButton));

		public Command Command {
			get { return (Command)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public static BindableProperty CommandParameterProperty =
			BindableProperty.Create(
				propertyName: nameof(CommandParameter),
				returnType: typeof(object),
				declaringType: typeof(SliderButton));

		public object CommandParameter {
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		#endregion

		#region ProgressPosition

		/// <summary>
		/// Private so only AnimateProgressPosition drives it; it runs from 1.0 down to 0.0 during
		/// the hold and DrawProgress reads it.
		/// </summary>
		static BindableProperty ProgressPositionProperty =
			BindableProperty.Create(
				propertyName: nameof(ProgressPosition),
				returnType: typeof(double),
				declaringType: typeof(SliderButton),
				defaultValue: 0.0,
				propertyChanged: OnProgressPositionPropertyChanged);

		double ProgressPosition {
			get { return (double)GetValue(ProgressPositionProperty); }
			set { SetValue(ProgressPositionProperty, value); }
		}

		#endregion

		#region SliderPosition

		public static BindableProperty SliderPositionProperty =
			BindableProperty.Create(
				propertyName: nameof(SliderPosition),
				returnType: typeof(double),
				declaringType: typeof(SliderButton),
				defaultValue: 0.0,
				propertyChanged: OnSliderPositionPropertyChanged);

		/// <summary>
		/// Logical position from 0 (start) to 1 (end); with IsDirectionInverted the start is the
		/// far physical end, so Draw and the pointer code convert with 1 - value.
		/// </summary>
		public double SliderPosition {
			get { return (double)GetValue(SliderPositionProperty); }
			set { SetValue(SliderPositionProperty, value); }
		}

		#endregion

		#region IsDirectionInverted

		public static BindableProperty IsDirectionInvertedProperty =
			BindableProperty.Create(
				propertyName: nameof(IsDirectionInverted),
				returnType: typeof(bool),
				declaringType: typeof(SliderButton),
				defaultValue: false,
				propertyChanged: OnIsDirectionInvertedPropertyChanged);

		public bool IsDirectionInverted {
			get { return (bool)GetValue(IsDirectionInvertedProperty); }
			set { SetValue(IsDirectionInvertedProperty, value); }
		}

		#endregion

		#region Density

		public static BindableProperty DensityProperty =
			BindableProperty.Create(
				propertyName: nameof(Density),
				returnType: typeof(double),
				declaringType: typeof(SliderButton),
				defaultValue: 1.0,
				propertyChanged: OnDensityPropertyChanged);

		/// <summary>
		/// Multiplier from layout units to surface pixels, applied in every drawing helper and to
		/// the font size.
		/// </summary>
		public double Density {
			get { return (double)GetValue(DensityProperty); }
			set { SetValue(DensityProperty, value); }
		}

		#endregion

		#region BorderWidth

		public static BindableProperty BorderWidthProperty =
			BindableProperty.Create(
				propertyName: nameof(BorderWidth),
				returnType: typeof(float),
				declaringType: typeof(SliderButton),
				defaultValue: 1f,
				propertyChanged: OnBorderWidthPropertyChanged);

		public float BorderWidth {
			get { return (float)GetValue(BorderWidthProperty); }
			set { SetValue(BorderWidthProperty, value); }
		}

		#endregion

		#region HandlePadding

		public static BindableProperty HandlePaddingProperty =
			BindableProperty.Create(
				propertyName: nameof(HandlePadding),
				returnType: typeof(float),
				declaringType: typeof(SliderButton),
				defaultValue: 1f,
				propertyChanged: OnHandlePaddingPropertyChanged);

		/// <summary>
		/// Gap in layout units between the inner fill edge and the handle; it shrinks handleRadius
		/// and shifts handleBaseOffset.
		/// </summary>
		public float HandlePadding {
			get { return (float)GetValue(HandlePaddingProperty); }
			set { SetValue(HandlePaddingProperty, value); }
		}

		#endregion

		#region BorderColor

		public static BindableProperty BorderColorProperty =
			BindableProperty.Create(
				propertyName: nameof(BorderColor),
				returnType: typeof(Microsoft.Maui.Graphics.Color),
				declaringType: typeof(SliderButton),
				defaultValue: Colors.White,
				propertyChanged: OnBorderColorPropertyChanged);

		public Color BorderColor {
			get { return (Color)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}

		/// <summary>
		/// Skia copies of the colors are cached here so Draw doesn't convert and allocate paints on
		/// every frame.
		/// </summary>
		SKColor BorderColorSK;
		SKPaint BorderColorPaint;
		SKPaint TextPaint;
		SKFont TextFont;
		internal static readonly SKTypeface DefaultTypeface = DefaultTypeface ?? GetDefaultTypeface();

		/// <summary>
		/// Besides caching the border paint it rebuilds the text paint, because label text is drawn
		/// in the border color.
		/// </summary>
		void CacheBorderColor(Color color)
		{
			var skColor = color.ToSkia();
			var skPaint = new SKPaint {
				IsAntialias = true,
				Color = skColor
			};

			BorderColorSK = skColor;
			BorderColorPaint = skPaint;
			UpdateTextPaint();
		}

		/// <summary>
		/// The font size is fontSize times Density, so it must be rebuilt whenever fontSize
		/// changes; before the first size allocation fontSize is 0 and the font has size 0.
		/// </summary>
		private void UpdateTextPaint()
		{
			TextPaint = new SKPaint
			{
				Color = BorderColorSK,
				IsAntialias = true,
			};
			TextFont = new SKFont(DefaultTypeface, fontSize * (float)Density);
		}

		#endregion

		#region ConfirmColor

		public static BindableProperty ConfirmColorProperty =
			BindableProperty.Create(
				propertyName: nameof(ConfirmColor),
				returnType: typeof(Microsoft.Maui.Graphics.Color),
				declaringType: typeof(SliderButton),
				defaultValue: Colors.Green,
				propertyChanged: OnConfirmColorPropertyChanged);

		public Color ConfirmColor {
			get { return (Color)GetValue(ConfirmColorProperty); }
			set { SetValue(ConfirmColorProperty, value); }
		}

		SKColor ConfirmColorSK;
		SKPaint ConfirmColorPaint;

		void CacheConfirmColor(Color color)
		{
			var skColor = color.ToSkia();
			var skPaint = new SKPaint {
				IsAntialias = true,
				Color = skColor
			};

			ConfirmColorSK = skColor;
			ConfirmColorPaint = skPaint;
		}

		#endregion

		#region FillColor

		public static BindableProperty FillColorProperty =
			BindableProperty.Create(
				propertyName: nameof(FillColor),
				returnType: typeof(Microsoft.Maui.Graphics.Color),
				declaringType: typeof(SliderButton),
				defaultValue: Colors.Black,
				propertyChanged: OnFillColorPropertyChanged);

		public Color FillColor {
			get { return (Color)GetValue(FillColorProperty); }
			set { SetValue(FillColorProperty, value); }
		}

		SKColor FillColorSK;
		SKPaint FillColorPaint;

		void CacheFillColor(Color color)
		{
			var skColor = color.ToSkia();
			var skPaint = new SKPaint {
				IsAntialias = true,
				Color = skColor
			};

			FillColorSK = skColor;
			FillColorPaint = skPaint;
		}

		#endregion

		#region HandleColor

		public static BindableProperty HandleColorProperty =
			BindableProperty.Create(
				propertyName: nameof(HandleColor),
				returnType: typeof(Microsoft.Maui.Graphics.Color),
				declaringType: typeof(SliderButton),
				defaultValue: Colors.White,
				propertyChanged: OnHandleColorPropertyChanged);

		public Color HandleColor {
			get { return (Color)GetValue(HandleColorProperty); }
			set { SetValue(HandleColorProperty, value); }
		}

		SKColor HandleColorSK;
		SKPaint HandleColorPaint;

		void CacheHandleColor(Color color)
		{
			var skColor = color.ToSkia();
			var skPaint = new SKPaint {
				IsAntialias = true,
				Color = skColor
			};

			HandleColorSK = skColor;
			HandleColorPaint = skPaint;
		}

		#endregion

		#region ProgressColor

		public static BindableProperty ProgressColorProperty =
			BindableProperty.Create(
				propertyName: nameof(ProgressColor),
				returnType: typeof(Microsoft.Maui.Graphics.Color),
				declaringType: typeof(SliderButton),
				defaultValue: Colors.Red,
				propertyChanged: OnProgressColorPropertyChanged);

		public Color ProgressColor {
			get { return (Color)GetValue(ProgressColorProperty); }
			set { SetValue(ProgressColorProperty, value); }
		}

		SKColor ProgressColorSK;
		SKPaint ProgressColorPaint;

		void CacheProgressColor(Color color)
		{
			var skColor = color.ToSkia();
			var skPaint = new SKPaint {
				IsAntialias = true,
				Color = skColor
			};

			ProgressColorSK = skColor;
			ProgressColorPaint = skPaint;
		}

		#endregion

		/// <summary>
		/// Each property-changed callback below redraws through Refresh(bindable); the color
		/// callbacks first rebuild their cached paint so the redraw uses the new color.
		/// </summary>
		private static void OnTextPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		private static void OnConfirmTextPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		static void OnProgressPositionPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		static void OnSliderPositionPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		static void OnIsDirectionInvertedPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		private static void OnDensityPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		static void OnBorderWidthPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		static void OnHandlePaddingPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			Refresh(bindable);
		}

		static void OnBorderColorPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			(bindable as SliderButton).CacheBorderColor((Color)newValue);
			Refresh(bindable);
		}

		static void OnConfirmColorPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			(bindable as SliderButton).CacheConfirmColor((Color)newValue);
			Refresh(bindable);
		}

		static void OnFillColorPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			(bindable as SliderButton).CacheFillColor((Color)newValue);
			Refresh(bindable);
		}

		static void OnHandleColorPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			(bindable as SliderButton).CacheHandleColor((Color)newValue);
			Refresh(bindable);
		}

		static void OnProgressColorPropertyChanged(
			BindableObject bindable,
			object oldValue,
			object newValue)
		{
			(bindable as SliderButton).CacheProgressColor((Color)newValue);
			Refresh(bindable);
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Each property is assigned its default and the color caches are filled explicitly,
		/// because setting a bindable property to the value it already holds doesn't raise its
		/// changed callback, so the Cache methods would otherwise never run and the paints would
		/// stay null.
		/// </summary>
		public SliderButton()
		{
			ConfirmationDuration = (TimeSpan)ConfirmationDurationProperty.DefaultValue;
			ProgressPosition = (double)ProgressPositionProperty.DefaultValue;
			SliderPosition = (double)SliderPositionProperty.DefaultValue;
			IsDirectionInverted = (bool)IsDirectionInvertedProperty.DefaultValue;
			Density = GetScalingFactor();
			BorderWidth = (float)BorderWidthProperty.DefaultValue;
			HandlePadding = (float)HandlePaddingProperty.DefaultValue;
			BorderColor = (Color)BorderColorProperty.DefaultValue;
			CacheBorderColor(BorderColor);
			ConfirmColor = (Color)ConfirmColorProperty.DefaultValue;
			CacheConfirmColor(ConfirmColor);
			FillColor = (Color)FillColorProperty.DefaultValue;
			CacheFillColor(FillColor);
			HandleColor = (Color)HandleColorProperty.DefaultValue;
			CacheHandleColor(HandleColor);
			ProgressColor = (Color)ProgressColorProperty.DefaultValue;
			CacheProgressColor(ProgressColor);
		}

		/// <summary>
		/// Last allocated size in layout units; comparing against it lets OnSizeAllocated skip
		/// recomputation when the size is unchanged.
		/// </summary>
		private double width;
		private double height;
		float sizeLesser;
		float sizeGreater;
		float fillWidth;
		float fillHeight;
		float borderRadius;
		float fillRadius;
		float handleRadius;
		/// <summary>
		/// Distance from the channel start to the handle center at position 0: BorderWidth +
		/// HandlePadding + handleRadius.
		/// </summary>
		float handleBaseOffset;
		/// <summary>
		/// Length of the zone at the start end where a press begins a drag; presses outside it
		/// count as a miss.
		/// </summary>
		float handleTriggerLength;
		/// <summary>
		/// Travel of the handle center between position 0 and 1.
		/// </summary>
		float handleRangeLength;
		float fontSize;
		bool isInitialized;
		/// <summary>
		/// Set on the first press outside the trigger zone so the call-to-action plays once per
		/// gesture; cleared on release.
		/// </summary>
		bool isMiss;
		/// <summary>
		/// True from InvokeConfirmed until the next release; while set, Draw adds the confirmation
		/// overlay and pointer input only waits for the release.
		/// </summary>
		bool isConfirmed;
		bool isDragged;
		bool isAnimatingSlider;
		bool isAnimatingProgress;
		bool allowAnimation = true;
		/// <summary>
		/// Runs only while the progress animation is active so DrawProgress can show the remaining
		/// hold time.
		/// </summary>
		Stopwatch stopwatch = new Stopwatch();
		/// <summary>
		/// Reused path; ApplyClip appends a rounded rect to it and UnapplyClip empties it again.
		/// </summary>
		SKPath mainClip = new SKPath();

		/// <summary>
		/// Geometry is recomputed only when either dimension actually changes, then bindings are
		/// reapplied.
		/// </summary>
		protected override void OnSizeAllocated(
			double width,
			double height)
		{
			base.OnSizeAllocated(width, height);

			if (this.width != width
				|| this.height != height)
			{
				this.width = width;
				this.height = height;

				OnSizesChanged();
				ApplyBindings();

				if (!isInitialized) {
					isInitialized = true;
				}
			}
		}

		/// <summary>
		/// Showing the control plays the call-to-action nudge; hiding it clears the gesture flags
		/// and stops both animations so it comes back in a neutral state.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == IsVisibleProperty.PropertyName) {
				if (IsVisible) {
					PerformCallToAction();
				} else {
					isConfirmed = false;
					isDragged = false;
					isMiss = false;
					CancelSliderPositionAnimation();
					CancelProgressPositionAnimation();
				}
			}
		}

		/// <summary>
		/// Nudges the handle by animating from the given position back to 0; with no argument it
		/// runs the full 1.0 to 0 sweep, and a position of 0 or less does nothing.
		/// </summary>
		public void PerformCallToAction(double? position = null)
		{
			if (position != null) {
				if (position.Value > 0) {
					AnimateSliderPosition(position.Value, 0);
				}
			} else {
				AnimateSliderPosition(1.0, 0);
			}
		}

		/// <summary>
		/// Example with width 200, height 50 and BorderWidth and HandlePadding of 1: fill is 198 by
		/// 48, fillRadius 24, handleRadius 23, handleBaseOffset 25, handleTriggerLength 48 plus 23
		/// for the ratio of 4, giving 71, and handleRangeLength 200 - 50 = 150.
		/// </summary>
		private void OnSizesChanged()
		{
			fillWidth = (float)width - BorderWidth * 2;
			fillHeight = (float)height - BorderWidth * 2;
			sizeLesser = (float)Math.Min(width, height);
			sizeGreater = (float)Math.Max(width, height);
			borderRadius = (float)Math.Min(width, height) / 2;
			fillRadius = (float)Math.Min(fillWidth, fillHeight) / 2;
			handleRadius = fillRadius - HandlePadding;
			handleBaseOffset = BorderWidth + HandlePadding + handleRadius;
			handleTriggerLength = BorderWidth + HandlePadding + handleRadius * 2;
			// The trigger zone grows with elongation: ratio 4 or more adds a full handle radius,
			// ratios from 3 to 4 add a proportional part (3.5 adds half a radius), and below 3 it
			// stays the handle's own length.
			var ratio = sizeGreater / sizeLesser;
			if (ratio >= 4) {
				handleTriggerLength += handleRadius;
			} else if (ratio >= 3) {
				handleTriggerLength += handleRadius * (ratio - 3);
			}
			// Handle center travels between handleBaseOffset from each end, so the range is the
			// long side minus twice that offset.
			handleRangeLength = (float)Math.Max(width, height) - 2 * handleBaseOffset;
			// Label height is a third of the short side; UpdateTextPaint must follow so the font
			// matches.
			fontSize = sizeLesser / 3;
			UpdateTextPaint();
		}

		/// <summary>
		/// Input is ignored entirely while the slider is animating, so a return or nudge animation
		/// can't be interrupted by a drag.
		/// </summary>
		public override void OnPointer(PointerEventArgs e)
		{
			if (isAnimatingSlider) {
				return;
			}

			if (e.IsPressed) {
				UpdateFromPointerEvent(e.X, e.Y, e.IsDown, e.IsUp);
			}
		}

		/// <summary>
		/// Converts one pointer sample into slider state: starts a drag only on a press inside the
		/// trigger zone, maps the offset to a clamped 0..1 position, starts or cancels the hold
		/// countdown, and on release sends the handle back to 0.
		/// </summary>
		private void UpdateFromPointerEvent(double x, double y, bool isStarting, bool isEnding)
		{
			// After confirmation the gesture is finished; only the release matters, clearing the
			// state and animating the handle home.
			if (isConfirmed) {
				if (isEnding) {
					isConfirmed = false;
					AnimateSliderPosition(SliderPosition, 0.0);
				}
				return;
			}

			// A square control is neither horizontal nor vertical, so it falls back to the height
			// and the y offset.
			var length = IsHorizontal == true ? width : height;
			var offset = IsHorizontal == true ? x : y;

			// The drag decision is taken only on the down event; later moves can't start a drag.
			if (!isDragged) {
				if (isStarting) {
					if (IsDirectionInverted == true) {
						if (offset >= length - handleTriggerLength) {
							isDragged = true;
						}
					} else {
						if (offset <= handleTriggerLength) {
							isDragged = true;
						}
					}
				}
			}

			// With the geometry traced in OnSizesChanged, offset 100 gives (100 - 25) / 150 = 0.5
			// and offset 175 or more clamps to 1.0.
			var position = (offset - handleBaseOffset) / handleRangeLength;
			position = Math.Max(0, position);
			position = Math.Min(1, position);
			position = IsDirectionInverted ? 1 - position : position;

			if (isDragged) {
				SliderPosition = position;
				// Only the exact clamped value 1.0 counts as reaching the end; moving away from it
				// cancels any running countdown.
				if (SliderPosition == 1.0) {
					if (ConfirmationDuration > TimeSpan.Zero) {
						if (!isAnimatingProgress) {
							AnimateProgressPosition(1.0, 0.0);
						}
					} else {
						InvokeConfirmed();
					}
				} else {
					CancelProgressPositionAnimation();
				}
			} else if (!isMiss) {
				isMiss = true;
				PerformCallToAction(position / 2.0);
			}

			// Release resets the gesture; a handle away from 0 stops the countdown and animates
			// back.
			if (isEnding) {
				isMiss = false;
				isDragged = false;
				if (SliderPosition != 0.0) {
					CancelProgressPositionAnimation();
					AnimateSliderPosition(SliderPosition, 0.0);
				}
			}

			Refresh();
		}

		/// <summary>
		/// Starts an eased return of SliderPosition at a 16 ms frame rate; a second call while one
		/// runs is ignored, and the finished callback clears isAnimatingSlider to unblock pointer
		/// input.
		/// </summary>
		private void AnimateSliderPosition(double start, double end)
		{
			if (isAnimatingSlider) {
				return;
			}

			isAnimatingSlider = true;

			// When animation is disabled the handle jumps straight to the end value.
			if (allowAnimation) {
				var animation = new Animation(
					callback: (x) => {
						SliderPosition = x;
					},
					start: start,
					end: end,
					easing: Easing.CubicOut);

				animation.Commit(
					owner: this,
					name: nameof(SliderPosition),
					length: SliderReturnDuration,
					rate: 16,
					finished: (x, b) => {
						isAnimatingSlider = false;
					});
			}
			else {
				SliderPosition = end;
				isAnimatingSlider = false;
			}
		}

		/// <summary>
		/// Clears the flag before aborting so the control accepts input again at once.
		/// </summary>
		private void CancelSliderPositionAnimation()
		{
			if (isAnimatingSlider) {
				isAnimatingSlider = false;
				this.AbortAnimation(nameof(SliderPosition));
			}
		}

		/// <summary>
		/// Runs the hold countdown, animating ProgressPosition from start to end over
		/// ConfirmationDuration; confirmation fires from the finished callback only when the
		/// animation wasn't cancelled.
		/// </summary>
		private void AnimateProgressPosition(double start, double end)
		{
			if (isAnimatingProgress) {
				return;
			}

			isAnimatingProgress = true;

			if (allowAnimation) {
				var animation = new Animation(
					callback: (x) => {
						ProgressPosition = x;
					},
					start: start,
					end: end,
					easing: Easing.CubicOut);

				animation.Commit(
					owner: this,
					name: nameof(ProgressPosition),
					length: (uint)ConfirmationDuration.TotalMilliseconds,
					rate: 16,
					finished: (x, cancelled) => {
						// The stopwatch is stopped and zeroed here so the next countdown starts
						// from zero elapsed time.
						isAnimatingProgress = false;
						stopwatch.Stop();
						stopwatch.Reset();
						if (!cancelled) {
							InvokeConfirmed();
						}
					});

				// Started after Commit so the remaining-time text is measured from the animation
				// start.
				stopwatch.Start();
			}
			else {
				ProgressPosition = end;
				isAnimatingProgress = false;
			}
		}

		/// <summary>
		/// Marks the control confirmed and ends the drag, redraws with the overlay, then raises
		/// Confirmed followed by the bound Command with CommandParameter.
		/// </summary>
		public void InvokeConfirmed()
		{
			isConfirmed = true;
			isDragged = false;

			Refresh();
			Confirmed?.Invoke(this, EventArgs.Empty);
			Command?.Execute(CommandParameter);
		}

		private void CancelProgressPositionAnimation()
		{
			if (isAnimatingProgress) {
				isAnimatingProgress = false;
				this.AbortAnimation(nameof(ProgressPosition));
			}
		}

		/// <summary>
		/// Shared by the property-changed callbacks; ignores bindables that aren't a SliderButton.
		/// </summary>
		private static void Refresh(BindableObject bindable)
		{
			if (bindable is SliderButton control) {
				control.Refresh();
			}
		}

		/// <summary>
		/// Layers are painted back to front: channel, label, handle, countdown while the hold runs,
		/// and the confirmation overlay last so it covers everything.
		/// </summary>
		public override void Draw(
			SKSurface surface,
			SKImageInfo info)
		{
			surface.Canvas.Clear();

			DrawChannelBackground(surface);

			// Converts the logical position back to a physical one; a square control gets zero
			// offset on both axes.
			var sliderPosition =
				IsDirectionInverted ? 1 - SliderPosition : SliderPosition;
			var handleOffset =
				handleRangeLength * (float)sliderPosition;
			var handleHOffset =
				IsHorizontal ? handleOffset : 0;
			var handleVOffset =
				IsVertical ? handleOffset : 0;

			DrawText(surface, handleOffset);

			DrawHandle(surface, handleHOffset, handleVOffset);

			if (isAnimatingProgress) {
				DrawProgress(surface, handleHOffset, handleVOffset);
			}

			if (isConfirmed) {
				DrawConfirmation(surface);
			}
		}

		/// <summary>
		/// Clips to the channel's rounded outline inset by one pixel so text can't spill past the
		/// border.
		/// </summary>
		private void ApplyClip(SKSurface surface)
		{
			var rect = new SKRect(
				(float)(0 * Density + 1),
				(float)(0 * Density + 1),
				(float)(width * Density - 1),
				(float)(height * Density - 1));
			mainClip.AddRoundRect(rect,
									(float)(borderRadius * Density),
									(float)(borderRadius * Density),
									SKPathDirection.CounterClockwise);
			surface.Canvas.ClipPath(mainClip, SKClipOperation.Intersect, true);
		}

		/// <summary>
		/// Emptying the path keeps the next ApplyClip from adding a second rounded rect to the old
		/// one.
		/// </summary>
		private void UnapplyClip()
		{
			mainClip.Reset();
		}

		/// <summary>
		/// Draws the label beside the handle, then lays a gradient in the fill color over the end
		/// slot so text fades out before reaching the end.
		/// </summary>
		private void DrawText(SKSurface surface, float handleOffset)
		{
			if (fontSize > 0) {
				if (!string.IsNullOrEmpty(Text)) {
					ApplyClip(surface);

					var point = GetTextLocation(Text, handleOffset, TextPaint, IsDirectionInverted);
					surface.Canvas.DrawText(Text, point.X, point.Y, TextFont, TextPaint);

					UnapplyClip();

					// The end slot is physical position 1, or 0 when inverted, measured without
					// padding so it covers the handle and its surrounding gap.
					var handlePosition = IsDirectionInverted ? 0 : 1;
					var handleRect = GetRectForPosition(handlePosition, false);
					var handleFade = IsHorizontal
						? (IsDirectionInverted ? handleRect.Right : handleRect.Left)
						: (IsDirectionInverted ? handleRect.Bottom : handleRect.Top);
					// The fade spans one padded handle length from the slot's leading edge toward
					// the end; with the earlier example and Density 1 it runs from 151 to 199,
					// transparent up to about 183 and opaque from about 194.
					var endFade = IsDirectionInverted ? -1f : 1f;
					endFade *= (handleRadius + HandlePadding) * 2 * (float)Density;
					endFade += handleFade;
					var handleFadeY = IsHorizontal ? handleRect.MidY : handleRect.MidX;
					var fadePaint = new SKPaint
					{
						IsAntialias = true,
						Shader = SKShader.CreateLinearGradient(
							IsHorizontal
								? new SKPoint(handleFade, handleFadeY)
								: new SKPoint(handleFadeY, handleFade),
							IsHorizontal
								? new SKPoint(endFade, handleFadeY)
								: new SKPoint(handleFadeY, endFade),
							new SKColor[]
							{
								FillColorSK.WithAlpha(0x00),
								FillColorSK,
							},
							new float[]
							{
								0.67f,
								0.90f,
							},
							SKShaderTileMode.Clamp)
					};

					surface.Canvas.DrawRoundRect(
						handleRect,
						(float)(handleRadius * Density),
						(float)(handleRadius * Density),
						fadePaint);
				}
			}
		}

		/// <summary>
		/// Places text a gap of fontSize beyond the handle's far edge, or fontSize before the
		/// handle minus the text width when inverted, and centers it across the channel.
		/// </summary>
		private SKPoint GetTextLocation(string text, float handleOffset, SKPaint textPaint, bool isDirectionInverted = false)
		{
			var textBounds = new SKRect();
			TextFont.MeasureText(text, out textBounds);

			var textOffset = handleOffset + handleRadius * 2 + fontSize;
			if (isDirectionInverted)
			{
				textOffset = handleOffset - fontSize - textBounds.Width / (float)Density;
			}

			// Equals (sizeLesser + text height) / 2, the baseline that centers the text across the
			// short side; measured bounds are in pixels, so they are divided by Density first.
			var textLocation = sizeLesser - (sizeLesser - textBounds.Height / (float)Density) / 2.0f;
			var textHOffset = IsHorizontal ? textOffset : textLocation;
			var textVOffset = IsVertical ? textOffset : textLocation;
			return new SKPoint(textHOffset * (float)Density, textVOffset * (float)Density);
		}

		/// <summary>
		/// Covers the inner channel with the confirm color and centers ConfirmText on it in pixel
		/// space.
		/// </summary>
		private void DrawConfirmation(SKSurface surface)
		{
			var rect = new SKRect(
				(float)((BorderWidth + HandlePadding) * Density),
				(float)((BorderWidth + HandlePadding) * Density),
				(float)((width - BorderWidth - HandlePadding) * Density),
				(float)((height - BorderWidth - HandlePadding) * Density));
			surface.Canvas.DrawRoundRect(
				rect,
				(float)(handleRadius * Density),
				(float)(handleRadius * Density),
				ConfirmColorPaint);

			if (fontSize > 0) {
				if (!string.IsNullOrEmpty(ConfirmText)) {
					var textBounds = new SKRect();
					TextFont.MeasureText(ConfirmText, out textBounds);
					var textPoint = new SKPoint(
						((float)(width * Density) - textBounds.Width) / 2.0f,
						((float)(height * Density) + textBounds.Height) / 2.0f);

					surface.Canvas.DrawText(ConfirmText, textPoint.X, textPoint.Y, TextFont, TextPaint);
				}
			}
		}

		/// <summary>
		/// Draws the countdown: a bar from the handle back toward the start that lengthens as
		/// ProgressPosition falls, a pie showing the remaining share, and the remaining time as
		/// text.
		/// </summary>
		private void DrawProgress(SKSurface surface, float handleHOffset, float handleVOffset)
		{
			var progressPosition =
				IsDirectionInverted ? 1 - ProgressPosition : ProgressPosition;
			var progressOffset =
				handleRangeLength * (float)progressPosition;
			var progressHOffset =
				IsHorizontal ? progressOffset : 0;
			var progressVOffset =
				IsVertical ? progressOffset : 0;

			SKRect rect;
			// Left and right edges swap with direction so the bar always reaches from the handle
			// toward the start end.
			if (IsDirectionInverted) {
				rect = new SKRect(
					(float)((BorderWidth + HandlePadding + handleHOffset) * Density),
					(float)((BorderWidth + HandlePadding + handleVOffset) * Density),
					(float)((BorderWidth + HandlePadding + progressHOffset + handleRadius * 2) * Density),
					(float)((BorderWidth + HandlePadding + progressVOffset + handleRadius * 2) * Density));
			} else {
				rect = new SKRect(
					(float)((BorderWidth + HandlePadding + progressHOffset) * Density),
					(float)((BorderWidth + HandlePadding + progressVOffset) * Density),
					(float)((BorderWidth + HandlePadding + handleHOffset + handleRadius * 2) * Density),
					(float)((BorderWidth + HandlePadding + handleVOffset + handleRadius * 2) * Density));
			}
			surface.Canvas.DrawRoundRect(
				rect,
				(float)(handleRadius * Density),
				(float)(handleRadius * Density),
				ProgressColorPaint);

			// Remaining time comes from the stopwatch, not from ProgressPosition, and is clamped
			// at 0.
			var progressMilliseconds = ConfirmationDuration.TotalMilliseconds - stopwatch.Elapsed.TotalMilliseconds;
			progressMilliseconds = Math.Max(0, progressMilliseconds);
			DrawProgressOval(surface, progressPosition, progressMilliseconds);
			if (fontSize > 0) {
				if (!string.IsNullOrEmpty(Text)) {
					ApplyClip(surface);

					var confirmationDuration = TimeSpan.FromMilliseconds(progressMilliseconds);
					// Formats as minutes, two-digit seconds and tenths, so 2350 ms reads "0:02.3".
					var confirmationText =
						string.Format("{0}:{1:00}.{2}",
									  confirmationDuration.Minutes,
									  confirmationDuration.Seconds,
									  confirmationDuration.Milliseconds / 100);

					// Position is measured with a fixed template so it doesn't depend on the
					// digits currently shown.
					var textPoint = GetTextLocation("0:00.0", progressOffset, TextPaint, IsDirectionInverted);
					surface.Canvas.DrawText(confirmationText, textPoint.X, textPoint.Y, TextFont, TextPaint);

					UnapplyClip();
				}
			}
		}

		/// <summary>
		/// Returns the handle rectangle in pixels: with padding it is the 2 * handleRadius square
		/// inset by HandlePadding, without padding it starts at BorderWidth and grows by the
		/// padding on each side.
		/// </summary>
		private SKRect GetRectForOffset(float horizontalOffset, float verticalOffset, bool withPadding = true)
		{
			var left =
				(float)((BorderWidth +
						(withPadding ? HandlePadding : 0) +
						horizontalOffset) * Density);
			var top =
				(float)((BorderWidth +
						(withPadding ? HandlePadding : 0) +
						verticalOffset) * Density);
			var right =
				(float)(left + (handleRadius + (withPadding ? 0 : HandlePadding)) * 2 * Density);
			var bottom =
				(float)(top + (handleRadius + (withPadding ? 0 : HandlePadding)) * 2 * Density);

			return new SKRect(left, top, right, bottom);
		}

		/// <summary>
		/// Same rectangle for a physical 0..1 position instead of a raw offset.
		/// </summary>
		private SKRect GetRectForPosition(double position, bool withPadding = true)
		{
			var handleOffset =
				(float)(handleRangeLength * position);
			var handleHOffset =
				IsHorizontal ? handleOffset : 0;
			var handleVOffset =
				IsVertical ? handleOffset : 0;

			return GetRectForOffset(handleHOffset, handleVOffset, withPadding:withPadding);
		}

		/// <summary>
		/// Draws the handle and a two-stroke chevron in the fill color pointing along the slide
		/// direction.
		/// </summary>
		private void DrawHandle(SKSurface surface, float handleHOffset, float handleVOffset)
		{
			var rect = GetRectForOffset(handleHOffset, handleVOffset);
			surface.Canvas.DrawRoundRect(
				rect,
				(float)(handleRadius * Density),
				(float)(handleRadius * Density),
				HandleColorPaint);

			// Chevron arms start 0.8333 of the radius in along the slide axis and 0.6667 of the
			// radius in across it, and meet at the center line near the far side, forming a ">"
			// for horizontal and a "v" for vertical.
			var strokeHOffset = (float)(handleRadius * 0.8333 * Density);
			var strokeVOffset = (float)(handleRadius * 0.6667 * Density);
			var x1 = IsHorizontal ? strokeHOffset : strokeVOffset;
			var y1 = IsVertical ? strokeHOffset : strokeVOffset;
			var p1 = new SKPoint((float)(rect.Left + x1), (float)(rect.Top + y1));
			var p2 = new SKPoint(IsHorizontal ? p1.X : rect.Right - x1, IsHorizontal ? rect.Bottom - y1 : p1.Y);
			var p3 = new SKPoint(
				IsHorizontal ? rect.Right - x1 : (float)(rect.Left + handleRadius * Density),
				IsHorizontal ? (float)(rect.Top + handleRadius * Density) : rect.Bottom - y1);

			// Inverting swaps the axis coordinates of the tip and the arm ends, so the chevron
			// points the other way.
			if (IsDirectionInverted) {
				if (IsHorizontal) {
					p1.X = p3.X;
					p3.X = p2.X;
					p2.X = p1.X;
				}
				if (IsVertical) {
					p1.Y = p3.Y;
					p3.Y = p2.Y;
					p2.Y = p1.Y;
				}
			}

			// Stroke width follows BorderWidth, falling back to a third of the font size when
			// there is no border.
			var linePaint = new SKPaint
			{
				Color = FillColorPaint.Color,
				IsStroke = true,
				StrokeWidth = (BorderWidth > 0 ? BorderWidth : fontSize / 3f) * (float)(Density),
				StrokeCap = SKStrokeCap.Round
			};
			surface.Canvas.DrawLine(
				p1.X,
				p1.Y,
				p3.X,
				p3.Y,
				linePaint);
			surface.Canvas.DrawLine(
				p2.X,
				p2.Y,
				p3.X,
				p3.Y,
				linePaint);
		}

		/// <summary>
		/// Draws the border as a full-size pill, then the fill inset by BorderWidth with its radius
		/// reduced by the same amount, leaving a ring of border color.
		/// </summary>
		private void DrawChannelBackground(SKSurface surface)
		{
			if (BorderWidth > 0) {
				var borderRect = new SKRect(
					(float)(0 * Density),
					(float)(0 * Density),
					(float)(width * Density),
					(float)(height * Density));
				surface.Canvas.DrawRoundRect(
					borderRect,
					(float)(borderRadius * Density),
					(float)(borderRadius * Density),
					BorderColorPaint);
			}

			var rect = new SKRect(
				(float)(BorderWidth * Density),
				(float)(BorderWidth * Density),
				(float)((BorderWidth + fillWidth) * Density),
				(float)((BorderWidth + fillHeight) * Density));
			surface.Canvas.DrawRoundRect(
				rect,
				(float)((borderRadius - BorderWidth) * Density),
				(float)((borderRadius - BorderWidth) * Density),
				FillColorPaint);
		}

		/// <summary>
		/// A square control is neither horizontal nor vertical.
		/// </summary>
		bool IsHorizontal {
			get { return width > height; }
		}

		bool IsVertical {
			get { return width < height; }
		}

		/// <summary>
		/// Draws a pie starting at the top (-90 degrees) that sweeps the remaining share of the
		/// duration; it is reached only while the countdown runs, which UpdateFromPointerEvent
		/// starts only for a positive ConfirmationDuration.
		/// </summary>
		void DrawProgressOval(SKSurface surface, double progressPosition, double millisecondsRemaining)
		{
			var percentage = millisecondsRemaining / ConfirmationDuration.TotalMilliseconds;
			surface.Canvas.DrawArc(GetRectForPosition(progressPosition), -90, (float)percentage * 360, true, BorderColorPaint);
		}
		#endregion
	}
}
