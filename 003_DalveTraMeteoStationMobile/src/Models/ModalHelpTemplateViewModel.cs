/*
 * Holds the image, texts and media source for a help modal. Its default control template hosts a
 * toolkit MediaElement that binds to this model's MediaSource. When the template's binding context
 * changes, OneWayToSource bindings write the template's play and stop commands into
 * RestartMediaCommand and StopMediaCommand. This lets the view model restart or hide playback
 * without a direct reference to the view. If the media element is not supported, the template
 * stays empty and the commands are never supplied.
 */
using CommunityToolkit.Maui.Views;
using DalveTra.MeteoStation.Mobile.UI;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class ModalHelpTemplateViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Public backing fields: writing them directly bypasses the change events raised by the
        /// matching properties.
        /// </summary>
        public string image;
        public string description;
        public string helpDescription;

        public string Image 
        { 
            get => image;
            set
            {
                image = value;
                OnPropertyChanged();
            } 
        }

        public string Description 
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged();
            }
        }

        public string HelpDescription 
        {

            get => helpDescription;
            set
            {
                helpDescription = value;
                OnPropertyChanged();
            }
        }

        MediaSource mediaSource;
        public MediaSource MediaSource
        {
            get => mediaSource;
            set
            {
                mediaSource = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each control built from this template makes its own MediaElementTemplate, and with it a
        /// new media element.
        /// </summary>
        ControlTemplate mediaTemplate = new(typeof(MediaElementTemplate));
        public ControlTemplate MediaTemplate
        {
            get => mediaTemplate;
            set
            {
                mediaTemplate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Normally filled in by the template's OneWayToSource binding, not by code in this class.
        /// It is null until the template is bound and media is supported.
        /// </summary>
        Command restartMediaCommand;
        public Command RestartMediaCommand
        {
            get => restartMediaCommand;
            set
            {
                restartMediaCommand = value;
                OnPropertyChanged();
            }
        }

        Command stopMediaCommand;
        public Command StopMediaCommand
        {
            get => stopMediaCommand;
            set
            {
                stopMediaCommand = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        class MediaElementTemplate : BaseContentView
        {
            /// <summary>
            /// These command properties exist so their values can flow out to the view model
            /// through the OneWayToSource bindings set up below.
            /// </summary>
            public static BindableProperty PlayCommandProperty = BindableProperty.Create(
                    nameof(PlayCommand),
                    typeof(Command),
                    typeof(MediaElementTemplate));
            public Command PlayCommand { get => (Command)GetValue(PlayCommandProperty); set => SetValue(PlayCommandProperty, value); }

            public static BindableProperty StopCommandProperty = BindableProperty.Create(
                nameof(StopCommand),
                typeof(Command),
                typeof(MediaElementTemplate));
            public Command StopCommand { get => (Command)GetValue(StopCommandProperty); set => SetValue(StopCommandProperty, value); }

            /// <summary>
            /// Remains null when the media element is not supported, so Replay and Stop check for
            /// null before use.
            /// </summary>
            CommunityToolkit.Maui.Views.MediaElement mediaElement;
            public MediaElementTemplate()
            {
                if (MauiProgram.IsMauiCommunityToolkitMediaElementSupported())
                {
                    // Created only in the supported branch; without support, PlayCommand and
                    // StopCommand are never set.
                    PlayCommand = new Command(Replay);
                    StopCommand = new Command(Stop);

                    mediaElement = new CommunityToolkit.Maui.Views.MediaElement
                    {
                        ShouldAutoPlay = false,
                        ShouldKeepScreenOn = true,
                        ShouldLoopPlayback = false,
                        ShouldShowPlaybackControls = true
                    };

                    // Binds through the templated parent's BindingContext, so the source follows
                    // whichever view model the templated control is bound to.
                    mediaElement.SetBinding(CommunityToolkit.Maui.Views.MediaElement.SourceProperty, new Binding("BindingContext.MediaSource", source: RelativeBindingSource.TemplatedParent));

                    Content = mediaElement;
                }
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                // Set up again on every binding-context change, so each new view model gets the
                // current play and stop commands.
                if (MauiProgram.IsMauiCommunityToolkitMediaElementSupported())
                {
                    this.SetBinding(PlayCommandProperty, new Binding("BindingContext.RestartMediaCommand", mode: BindingMode.OneWayToSource, source: RelativeBindingSource.TemplatedParent));
                    this.SetBinding(StopCommandProperty, new Binding("BindingContext.StopMediaCommand", mode: BindingMode.OneWayToSource, source: RelativeBindingSource.TemplatedParent));
                }
            }

            /// <summary>
            /// Always plays from the start. For example, if paused at 12 seconds it stops, seeks to
            /// zero and plays. If already stopped at zero, it calls Stop again, skips the seek and
            /// plays.
            /// </summary>
            void Replay()
            {
#pragma warning disable MVVMTK0034
                if (mediaElement is not null)
                {
                    if (mediaElement.CurrentState is CommunityToolkit.Maui.Core.MediaElementState.Paused ||
                        mediaElement.CurrentState is CommunityToolkit.Maui.Core.MediaElementState.Stopped ||
                        mediaElement.CurrentState is CommunityToolkit.Maui.Core.MediaElementState.Playing)
                    {
                        mediaElement.Stop();
                    }

                    if (mediaElement.Position != TimeSpan.Zero)
                    {
                        mediaElement.SeekTo(TimeSpan.Zero, CancellationToken.None);
                    }

                    mediaElement.IsVisible = true;
                    mediaElement.Play();
                }
#pragma warning restore MVVMTK0034
            }

            /// <summary>
            /// Calls Stop only while playing or paused, but hides the element in every state, so
            /// Replay must make it visible again.
            /// </summary>
            void Stop()
            {
#pragma warning disable MVVMTK0034
                if (mediaElement is not null)
                {
                    if (mediaElement.CurrentState is CommunityToolkit.Maui.Core.MediaElementState.Playing ||
                        mediaElement.CurrentState is CommunityToolkit.Maui.Core.MediaElementState.Paused)
                    {
                        mediaElement.Stop();
                    }

                    mediaElement.IsVisible = false;
                }
#pragma warning restore MVVMTK0034
            }
        }
    }
}
