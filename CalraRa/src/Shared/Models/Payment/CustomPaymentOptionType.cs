/*
 * Payment option kinds; PaymentOptions casts them to int for paymentTypeID.
 */
namespace CalraRa.Shared.Models.Payment
{
	public enum CustomPaymentOptionType
	{
		StoredCredit = 1,
		StoredCard = 2,
		NewCard = 3,
		GooglePay = 4,
		ApplePay = 5
	}
}
