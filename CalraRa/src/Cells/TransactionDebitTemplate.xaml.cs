namespace CalraRa.Cells {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TransactionDebitTemplate : Xamarin.Forms.ViewCell {
        public TransactionDebitTemplate() {
            this.InitializeComponent();
        }
    }
}
