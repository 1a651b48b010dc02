using System;

namespace CalraRa.Shared.Models.VehicleManagement
{
	public class AdditionalVehicle
	{
		/// <summary>
		/// friendID -1 marks the primary vehicle, which is built on the device and not stored on the server.
		/// </summary>
		public AdditionalVehicle()
		{
			friendID = 0;
			label = "";
			vrn = "";
			dateCreated = DateTime.MinValue;
			dateEdited = DateTime.MinValue;
		}

		public int friendID { get; set; }
		public string label { get; set; }
		public string vrn { get; set; }
		public DateTime dateCreated { get; set; }
		public DateTime dateEdited { get; set; }
	}
}
