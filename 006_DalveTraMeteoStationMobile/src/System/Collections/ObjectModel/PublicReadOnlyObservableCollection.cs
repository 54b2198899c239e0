/*
 * Exposes ReadOnlyObservableCollection change notifications as public events, raising each one
 * after the base class has handled the same change.
 */
using System.ComponentModel;
using System.Collections.Specialized;

namespace System.Collections.ObjectModel
{
	public class PublicReadOnlyObservableCollection<T> : ReadOnlyObservableCollection<T>
	{
		public event NotifyCollectionChangedEventHandler CollectionChanged;
		public event PropertyChangedEventHandler PropertyChanged;

		public PublicReadOnlyObservableCollection(ObservableCollection<T> list)
			: base(list) { }

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			base.OnCollectionChanged(args);
			this.CollectionChanged?.Invoke(this, args);
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnPropertyChanged(args);
			this.PropertyChanged?.Invoke(this, args);
		}
	}
}
