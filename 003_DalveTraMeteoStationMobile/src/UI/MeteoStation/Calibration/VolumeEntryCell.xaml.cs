/*
 * Backs a Grid-based view cell with a nested bindable model that holds a frustum's top area,
 * bottom area, height and offset. The model keeps a derived Volume current: each dimension setter
 * stores its value, raises PropertyChanged, then recomputes Volume. Because Volume's own setter
 * raises a second notification, bindings see the input change before the volume change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel;
using IValueConverter = Microsoft.Maui.Controls.IValueConverter;


namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Calibration;

public partial class VolumeEntryCell : Grid
{
    public VolumeEntryCell()
    {
        // Loads the XAML-declared layout, so it must run before the cell's XAML children are used.
        InitializeComponent();
    }

    public class VolumeModel<TKey> : INotifyPropertyChanged
    {
        /// <summary>
        /// Key is stored as given and plays no part in the volume calculation.
        /// </summary>
        public TKey Key { get; set; }

        private string title;

        public string Title
        {
            get => title;
            set
            {
                title = value;
                // Unlike the dimension setters, Title and Tag notify on every assignment, even
                // when the value is unchanged.
                OnPropertyChanged(nameof(Title));
            }
        }

        private string tag;

        public string Tag
        {
            get => tag;
            set
            {
                tag = value;
                OnPropertyChanged(nameof(Tag));
            }
        }

        private decimal? topArea;

        public decimal? TopArea
        {
            get => topArea;
            set
            {
                // An unchanged value returns early, skipping both the notification and the
                // recalculation. For decimal?, two nulls compare equal, so setting null again does
                // nothing.
                if (topArea == value) return;
                topArea = value;
                OnPropertyChanged(nameof(TopArea));
                UpdateVolume();
            }
        }

        private decimal? bottomArea;

        public decimal? BottomArea
        {
            get => bottomArea;
            set
            {
                if (bottomArea == value) return;
                bottomArea = value;
                OnPropertyChanged(nameof(BottomArea));
                UpdateVolume();
            }
        }

        private decimal? height;

        public decimal? Height
        {
            get => height;
            set
            {
                if (height == value) return;
                height = value;
                OnPropertyChanged(nameof(Height));
                UpdateVolume();
            }
        }

        private decimal? offset;

        public decimal? Offset
        {
            get => offset;
            set
            {
                if (offset == value) return;
                offset = value;
                OnPropertyChanged(nameof(Offset));
                UpdateVolume();
            }
        }

        private decimal? volume;

        public decimal? Volume
        {
            get => volume;
            set
            {
                // With this guard, a recalculation that yields the same volume raises no Volume
                // notification.
                if (volume == value) return;
                volume = value;
                OnPropertyChanged(nameof(Volume));
            }
        }

        private void UpdateVolume()
        {
            // Only the top area, bottom area and height backing fields are passed.
            Volume = DalveTra.MeteoStation.Utility.Geometry.Volume.ForFrustrum(topArea, bottomArea, height);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
