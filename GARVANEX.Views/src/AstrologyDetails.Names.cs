// The named elements that the code-built InitializeComponent (AstrologyDetails.Layout.cs) creates;
// with no XAML for this page nothing else declares them.
namespace GARVANEX.Views
{
    public partial class AstrologyDetails
    {
        /// <summary>
        /// The fields form two matching sets, told apart by a trailing 1 or 2: mobile number entry,
        /// customer name entry, male and female radio buttons, date picker with a text entry, time
        /// picker with a text entry, and a place combo box. In the first set the combo box is
        /// ComboBoxPlaceName, with no digit.
        /// </summary>
        private Xfx.XfxEntry TxtMobileNo1;
        private Xfx.XfxEntry TxtCustomerName1;
        private XLabs.Forms.Controls.CustomRadioButton GenderMale;
        private XLabs.Forms.Controls.CustomRadioButton GenderFemale;
        private Xamarin.Forms.DatePicker DtPicker1;
        private Xfx.XfxEntry TxtDateval1;
        private Xamarin.Forms.TimePicker TimePicker1;
        private Xfx.XfxEntry TxtTime1;
        private Xfx.XfxComboBox ComboBoxPlaceName;
        private Xfx.XfxEntry TxtMobileNo2;
        private Xfx.XfxEntry TxtCustomerName2;
        private XLabs.Forms.Controls.CustomRadioButton GenderMale2;
        private XLabs.Forms.Controls.CustomRadioButton GenderFemale2;
        private Xamarin.Forms.DatePicker DtPicker2;
        private Xfx.XfxEntry TxtDateval2;
        private Xamarin.Forms.TimePicker TimePicker2;
        private Xfx.XfxEntry TxtTime2;
        private Xfx.XfxComboBox ComboBoxPlaceName2;
        /// <summary>
        /// Each of the remaining pickers has an XfxEntry named Txt followed by the picker's name.
        /// </summary>
        private Xamarin.Forms.Picker LanguagePicker;
        private Xfx.XfxEntry TxtLanguagePicker;
        private Xamarin.Forms.Picker ChartPicker;
        private Xfx.XfxEntry TxtChartPicker;
        private jalleLio.CustomRenderer.CustomControls.ImageButton btnPayHoroscope;
    }
}
