using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
	/// <summary>
	/// Key-Value model.
	/// </summary>
	/// <typeparam name="TKey">Key type.</typeparam>
	/// <typeparam name="TValue">Value type.</typeparam>
	public class KeyValueModel<TKey, TValue>
	{
		/// <summary>
		/// Key instance.
		/// </summary>
		public TKey Key { get; set; }

		/// <summary>
		/// Value instance.
		/// </summary>
		public TValue Value { get; set; }

		/// <summary>
		/// Default constructor.
		/// </summary>
		public KeyValueModel() { }

		/// <summary>
		/// Constructor from key-value pair.
		/// </summary>
		/// <param name="pair">Key-value pair.</param>
		public KeyValueModel(KeyValuePair<TKey, TValue> pair) : this(pair.Key, pair.Value) { }

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="item">Key-value item.</param>
		public KeyValueModel(KeyValueModel<TKey, TValue> item) : this(item.Key, item.Value) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="key">Key instance.</param>
		/// <param name="value">Value instance.</param>
		public KeyValueModel(TKey key, TValue value)
		{
			Key = key;
			Value = value;
		}
	}
}
