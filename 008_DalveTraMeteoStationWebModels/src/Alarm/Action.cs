/*
 * Alarm action record. Inside this namespace the name Action resolves to this class rather than
 * System.Action.
 */
using System;
using System.Linq.Expressions;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Alarm
{
	public class Action
	{
		public string ID { get; set; }
		public string Key { get; set; }
		public bool IsAutomatic { get; set; }
		public bool IsDefault { get; set; }
		public bool State { get; set; }
	}
}
