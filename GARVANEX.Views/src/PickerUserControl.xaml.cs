/*
 * Mirrors a bindable Title into the xpickerlabel element: each time Title changes, a static
 * callback casts the bindable object back to this control and copies the new value into the
 * label's Text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerUserControl : ContentView
    {
        public PickerUserControl()
        {
            InitializeComponent();    
        }

        /// <summary>
        /// The callback runs only on a change, so the empty default never reaches the label; a null
        /// Title sets null Text.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(PickerUserControl), "", 
            defaultBindingMode: BindingMode.OneWay, propertyChanged: PickerLabelPropertyChanged);
        public string Title
        {
            get { return GetValue(TitleProperty)?.ToString(); }
            set { SetValue(TitleProperty, value); }
        }

        static void PickerLabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PickerUserControl)bindable).xpickerlabel.Text = newValue?.ToString();
        }
    }
}
