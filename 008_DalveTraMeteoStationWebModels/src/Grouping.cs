/*
 * Pairs one key with the sequence of elements grouped under it.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
	public class Grouping<TKey, TElement>
	{
		public TKey Key { get; set; }
		public IEnumerable<TElement> Items { get; set; }
	}
}
