// Stand-in for CommunityToolkit.Maui.Views' MediaElement: no picture or sound, it keeps its source, state and position.
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views
{
    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement),
                propertyChanged: (bindable, oldValue, newValue) => ((MediaElement)bindable).OnSourceChanged());

        public static readonly BindableProperty ShouldAutoPlayProperty =
            BindableProperty.Create(nameof(ShouldAutoPlay), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty ShouldKeepScreenOnProperty =
            BindableProperty.Create(nameof(ShouldKeepScreenOn), typeof(bool), typeof(MediaElement), false);

        /// <summary>
        /// These flags only hold values here and nothing reads them, whereas the toolkit's player
        /// loops the media, keeps the screen on or shows controls according to them.
        /// </summary>
        public static readonly BindableProperty ShouldLoopPlaybackProperty =
            BindableProperty.Create(nameof(ShouldLoopPlayback), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty ShouldShowPlaybackControlsProperty =
            BindableProperty.Create(nameof(ShouldShowPlaybackControls), typeof(bool), typeof(MediaElement), true);

        static readonly BindablePropertyKey CurrentStatePropertyKey =
            BindableProperty.CreateReadOnly(nameof(CurrentState), typeof(MediaElementState), typeof(MediaElement), MediaElementState.None);

        public static readonly BindableProperty CurrentStateProperty = CurrentStatePropertyKey.BindableProperty;

        static readonly BindablePropertyKey PositionPropertyKey =
            BindableProperty.CreateReadOnly(nameof(Position), typeof(TimeSpan), typeof(MediaElement), TimeSpan.Zero);

        public static readonly BindableProperty PositionProperty = PositionPropertyKey.BindableProperty;

        public MediaSource Source
        {
            get => (MediaSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool ShouldAutoPlay
        {
            get => (bool)GetValue(ShouldAutoPlayProperty);
            set => SetValue(ShouldAutoPlayProperty, value);
        }

        public bool ShouldKeepScreenOn
        {
            get => (bool)GetValue(ShouldKeepScreenOnProperty);
            set => SetValue(ShouldKeepScreenOnProperty, value);
        }

        public bool ShouldLoopPlayback
        {
            get => (bool)GetValue(ShouldLoopPlaybackProperty);
            set => SetValue(ShouldLoopPlaybackProperty, value);
        }

        public bool ShouldShowPlaybackControls
        {
            get => (bool)GetValue(ShouldShowPlaybackControlsProperty);
            set => SetValue(ShouldShowPlaybackControlsProperty, value);
        }

        public MediaElementState CurrentState
        {
            get => (MediaElementState)GetValue(CurrentStateProperty);
            private set => SetValue(CurrentStatePropertyKey, value);
        }

        public TimeSpan Position
        {
            get => (TimeSpan)GetValue(PositionProperty);
            private set => SetValue(PositionPropertyKey, value);
        }

        /// <summary>Plays the loaded source; without a source nothing happens.</summary>
        public void Play()
        {
            if (Source is not null)
            {
                // The state goes straight to Playing and Position never advances afterwards, while
                // the toolkit's player moves Position forward as the media plays.
                CurrentState = MediaElementState.Playing;
            }
        }

        /// <summary>Stops and goes back to the start.</summary>
        public void Stop()
        {
            Position = TimeSpan.Zero;
            CurrentState = Source is null ? MediaElementState.None : MediaElementState.Stopped;
        }

        public Task SeekTo(TimeSpan position, CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            Position = position < TimeSpan.Zero ? TimeSpan.Zero : position;
            return Task.CompletedTask;
        }

        /// <summary>A new source starts at its beginning, playing when ShouldAutoPlay is set.</summary>
        void OnSourceChanged()
        {
            Position = TimeSpan.Zero;
            if (Source is null)
            {
                CurrentState = MediaElementState.None;
            }
            else
            {
                CurrentState = ShouldAutoPlay ? MediaElementState.Playing : MediaElementState.Stopped;
            }
        }
    }
}
