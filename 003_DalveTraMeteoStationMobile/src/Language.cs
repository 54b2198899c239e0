using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile
{
    /// <summary>
    /// Language model class.
    /// </summary>
    public class Language : INotifyPropertyChanged
    {
        private bool isSelected;

        public Language()
        {
        }

        /// <summary>
        /// Copies only Culture, FlagIconFileName and FullName. ShortName stays null and IsSelected
        /// stays false, so every copy starts unselected.
        /// </summary>
        public Language(Language language)
        {
            Culture = language.Culture;
            FlagIconFileName = language.FlagIconFileName;
            FullName = language.FullName;
        }

        /// <summary>
        /// Gets or sets the flag icon file name.
        /// </summary>
        public string FlagIconFileName { get; set; }

        /// <summary>
        /// Gets or sets the full name.
        /// The full name of the language.
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the short name.
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        public string Culture { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this language is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Raises PropertyChanged on every set, even when the value does not change.
                isSelected = value;

                // Update property changed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
