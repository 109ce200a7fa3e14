using System;

namespace VelvoNia.Objects
{
	/// <summary>
	/// An event as the server describes it. Goals and Prizes are JSON reward lists, Settings a JSON
	/// object of mission settings, Missions and Flags comma-separated names. Participate, played
	/// and IsNew are this player's state of the event.
	/// </summary>
	public class EventDBO
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string MinVersion { get; set; }
		public string Airplane { get; set; }
		public string Weapon { get; set; }
		public string Enemy { get; set; }
		public string Flags { get; set; }
		public string Goals { get; set; }
		public string Missions { get; set; }
		public string Prizes { get; set; }
		public string Settings { get; set; }

		public bool Active { get; set; }
		public bool IsNew { get; set; }
		public bool Participate { get; set; }
		public bool played { get; set; }
		public bool survival { get; set; }

		public DateTime ValidFrom { get; set; }
		public DateTime ValidTo { get; set; }
	}
}
