/*
 * A toll access tag with its active flag; tag starts as a new TollTag, not null.
 */
using CalraRa.Models;

namespace CalraRa.Shared.Models.Tolling
{
	public class AccessTag
	{
		public AccessTag()
		{
			tag = new TollTag();
		}

		public TollTag tag { get; set; }
		public bool active { get; set; }
	}
}
