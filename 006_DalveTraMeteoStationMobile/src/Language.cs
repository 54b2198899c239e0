/*
 * Models one selectable UI language: culture name, display name and flag image. Only IsSelected
 * raises PropertyChanged, so bindings refresh when the selection changes, while the other
 * properties are set once.
 */
using System.ComponentModel;

namespace DalveTra.MeteoStation.Mobile
{
	public class Language : INotifyPropertyChanged
	{
		public Language() 
		{
		}

		/// <summary>
		/// Copies Culture, flag file and full name only.
		/// </summary>
		public Language(Language language)
		{
			Culture = language.Culture;
			FlagIconFileName = language.FlagIconFileName;
			FullName = language.FullName;
		}

		public string FlagIconFileName { get; set; }

		public string FullName { get; set; }

        public string ShortName { get; set; }

        public string Culture { get; set; }

		bool isSelected;
		public bool IsSelected
		{
			get 
			{ 
				return isSelected; 
			}
			set
			{
				isSelected = value;
			    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
