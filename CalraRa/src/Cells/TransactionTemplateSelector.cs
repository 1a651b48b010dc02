/*
 * Picks a debit or credit cell layout for each transaction in a Xamarin.Forms list.
 */
using Xamarin.Forms;
using CalraRa.Models;

namespace CalraRa.Cells
{
	class TransactionTemplateSelector : DataTemplateSelector
	{
		readonly DataTemplate debitTemplate;
		readonly DataTemplate creditTemplate;

		public TransactionTemplateSelector()
		{
			// Both templates are built once here and reused for every item.
			debitTemplate = new DataTemplate(typeof(TransactionDebitTemplate));
			creditTemplate = new DataTemplate(typeof(TransactionCreditTemplate));
		}

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// Only a debit above zero picks the debit layout; zero or negative debit shows the
			// credit one.
			return (item as Transaction).debit > decimal.Zero ? debitTemplate : creditTemplate;
		}
	}
}
