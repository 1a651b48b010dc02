namespace CalraRa.Shared.Models.VehicleManagement
{
	public class CustomParkVehicleSelection
	{
		/// <summary>
		/// id -1 is the primary vehicle, not yet added as an additional vehicle; any other id is its friendID.
		/// </summary>
		public CustomParkVehicleSelection()
		{
			displayText = "";
			id = -1;
			vrn = "";
		}

		public string displayText { get; set; }
		public int id { get; set; }
		public string vrn { get; set; }
	}
}
