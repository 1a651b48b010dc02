/*
 * paymentTypeID defaults to -1 rather than 0, and the paymentType name defaults to empty.
 */
namespace CalraRa.Models
{
    public class PaymentInfo
    {
        public int paymentTypeID { get; set; }
        public string paymentType { get; set; }

        public PaymentInfo()
        {
            paymentTypeID = -1;
            paymentType = string.Empty;
        }
    }
}
