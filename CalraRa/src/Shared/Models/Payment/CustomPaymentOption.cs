/*
 * Display entry for a payment choice: a title, a subtitle, an image string, a payment type ID and
 * an option type, which defaults to StoredCredit.
 */
namespace CalraRa.Shared.Models.Payment
{
	public class CustomPaymentOption
	{
		public CustomPaymentOption()
		{
			title = "";
			subtitle = "";
			image = "";
			paymentTypeID = 0;
			type = CustomPaymentOptionType.StoredCredit;
		}

		public string title { get; set; }
		public string subtitle { get; set; }
		public string image { get; set; }
		public int paymentTypeID { get; set; }
		public CustomPaymentOptionType type { get; set; }
	}
}
