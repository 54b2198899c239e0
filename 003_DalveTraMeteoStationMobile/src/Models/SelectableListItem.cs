using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// A list row that can be selected; the row's content is <see cref="Data"/>.
    /// </summary>
    public class SelectableListItem : INotifyPropertyChanged
    {
        private bool isSelected;
        private object data;

        public event PropertyChangedEventHandler PropertyChanged;

        public object Data
        {
            get => data;
            set { data = value; OnPropertyChanged(); }
        }

        public bool IsSelected
        {
            get => isSelected;
            set { isSelected = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A fallback row (e.g. "none of these") is listed after the matches of a search.
        /// </summary>
        public bool IsFallback { get; set; }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// A selectable row with typed data and the command its tap runs.
    /// </summary>
    public class SelectableListItem<T> : SelectableListItem
    {
        public new T Data
        {
            get => base.Data is T value ? value : default;
            set => base.Data = value;
        }

        public Command<SelectableListItem<T>> ItemCommand { get; set; }
    }
}
