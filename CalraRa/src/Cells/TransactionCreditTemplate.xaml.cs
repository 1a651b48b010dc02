/*
 * Code-behind for a list cell whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Cells {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TransactionCreditTemplate : ViewCell {
        public TransactionCreditTemplate () {
            // Builds the cell's views from the XAML; without it the cell shows nothing.
            InitializeComponent ();
        }

        
    }
}
