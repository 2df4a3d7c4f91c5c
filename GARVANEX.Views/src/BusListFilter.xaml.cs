namespace GARVANEX.Views  
{  
    using jalleLio.Helpers;  
    using ViewModel;  
    using Xamarin.Forms;  
    using Xamarin.Forms.Xaml;  
  
    [XamlCompilation(XamlCompilationOptions.Compile)]  
    public partial class BusListFilter : Rg.Plugins.Popup.Pages.PopupPage  
    {  
        string StrClassName = string.Empty;  
  
        #region constructor method  
        /// <summary>  
        /// Initializes a new instance of the <see cref="T:GARVANEX.Views.BusListFilter" /> class.  
        /// </summary>  
        /// <param name="obj">The buslist filter view model.</param>  
        public BusListFilter(object obj)  
        {  
            StrClassName = GetType().Name;  
            InitializeComponent();  
            // All XAML bindings, including the reset, apply and cancel commands, resolve against
            // obj.
            this.BindingContext = obj;  
  
            // Background taps dismiss the popup directly, without running CmdCancelPopUp.
            this.CloseWhenBackgroundIsClicked = true;  
        }  

        #endregion  
    }  
}
