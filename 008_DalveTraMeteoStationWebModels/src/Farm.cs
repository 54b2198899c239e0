/*
 * Models farms and their fields, with a farm group whose index maps each farm ID to the field IDs
 * it holds. GetFarmByField looks a field up through that index. SwitchFarm moves a field ID from
 * one farm's entry to another's and adds the target farm to Farms when it is new. An extension
 * fits a map box around field boundary points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models
{
	public class Farm
	{
		public int ID { get; set; }
		public string Name { get; set; }
		public DateTime Registered { get; set; }

		public ICollection<Field> Fields { get; set; }
	}

	public class FarmGroup
	{
		public GrantType GrantType { get; set; }

		public Account.ClientProfile Client { get; set; }

		public IEnumerable<Farm> Farms { get; set; }

		/// <summary>
		/// Implicit grouping fields by farm index.
		/// Key is farm id. Value is collection of field's istances contained by farm with specified id.
		/// </summary>
		public Dictionary<int, IEnumerable<int>> FieldIndex { get; set; }

		#region Methods

		/// <summary>
		/// Returns null when the index or farm list is missing, when no entry holds the ID, or when
		/// no Farm has the owning ID. If several entries hold the ID, the first in dictionary order
		/// wins.
		/// </summary>
		public Farm GetFarmByField(int id)
		{
			if(FieldIndex != null && Farms != null)
			{
				var farmIndex = FieldIndex.Where(x => x.Value.Contains(id));

				if(farmIndex.Any())
				{
					var farmID = farmIndex.First().Key;

					return Farms.FirstOrDefault(x => x.ID == farmID);
				}
			}

			return null;
		}

		/// <summary>
		/// Does nothing when both farms have the same ID. FieldIndex, currentFarm and newFarm must
		/// be non-null. The target list is rebuilt sorted, e.g. [3, 9] plus 5 gives [3, 5, 9]; an
		/// ID already present is added again.
		/// </summary>
		public void SwitchFarm(int fieldID, Farm currentFarm, Farm newFarm)
		{
			if(currentFarm.ID != newFarm.ID)
			{
				if(FieldIndex.ContainsKey(newFarm.ID))
				{
					var targetFarmFields = FieldIndex[newFarm.ID];

					targetFarmFields = targetFarmFields.Concat(Enumerable.Repeat(fieldID, 1)).OrderBy(x => x).ToArray();

					FieldIndex[newFarm.ID] = targetFarmFields;
				}
				else
				{
					FieldIndex.Add(newFarm.ID, new[] { fieldID });

					// The farm is appended only when the target had no index entry yet and no
					// listed farm has its ID; a null Farms stays null.
					if(Farms != null && !Farms.Any(x => x.ID == newFarm.ID))
					{
						Farms = Farms.Concat(Enumerable.Repeat(newFarm, 1)).ToArray();
					}
				}

				if(FieldIndex.ContainsKey(currentFarm.ID))
				{
					var currentFarmFields = FieldIndex[currentFarm.ID];

					// Removes every occurrence of the field ID from the source farm's list.
					currentFarmFields = currentFarmFields.Where(x => x != fieldID).ToArray();

					FieldIndex[currentFarm.ID] = currentFarmFields;
				}
			}
		}

		#endregion

	}

	#region Extensions

	public static class EField
	{
		/// <summary>
		/// Builds the box from every boundary point of fields that have Bounds, and returns a box
		/// with the default corners when none do.
		/// </summary>
		public static LocationBounds GetBounds(this IEnumerable<Field> fields)
		{
			var bounds = LocationBounds.Default();
			var fallbackSWLocation = bounds.SouthWest;
			var fallbackNELocation = bounds.NorthEast;

			if(fields != null && fields.Any(x => x.Bounds != null))
			{
				bounds = LocationBounds.FromPointsOrDefault(fields.Where(f => f.Bounds != null).SelectMany(f => f.Bounds));
			}
			else
			{
				bounds = new LocationBounds(fallbackSWLocation, fallbackNELocation);
			}

			return bounds;
		}
	}

	#endregion

}
