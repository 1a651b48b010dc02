/*
 * Parking request for an additional vehicle paid by new card: the shared park details plus return
 * URIs, both created non-null.
 */
using CalraRa.Models;

namespace CalraRa.Shared.Models.VehicleManagement.Request
{
	public class ParkAdditionalVehicleNewCardRequest
	{
		public ParkAdditionalVehicleNewCardRequest()
		{
			returnURIs = new ReturnURI();
			details = new ParkAdditionalVehicleRequest();
		}

		public ReturnURI returnURIs { get; set; }
		public ParkAdditionalVehicleRequest details { get; set; }
	}
}
