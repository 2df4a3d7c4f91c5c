/*
 * Shows a Xamarin.Forms page with compiled XAML whose bindings read from the object the caller
 * passes in.
 */
using jalleLio.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TbPaymentStatus : ContentPage
    {
        string StrClassName = string.Empty;
        public TbPaymentStatus(object obj)
        {
            // Holds the runtime type name, so a subclass reports its own name.
            StrClassName = this.GetType().Name;
            InitializeComponent();
            this.BindingContext = obj;
        }
    }
}
