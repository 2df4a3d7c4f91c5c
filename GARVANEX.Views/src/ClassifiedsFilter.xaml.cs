/*
 * A popup page for filtering classifieds. It shows the object its caller passes in, through data
 * binding. Taps on the city and category labels move focus to the matching pickers. FormaLabel
 * turns a slider value into a date counted forward from today.
 */
using System;
using GARVANEX.Global;
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.Domain.Entities;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClassifiedsFilter : PopupPage
    {
        private string StrClassName = string.Empty;

        /// <summary>
        /// Sets the binding context only after InitializeComponent succeeds. If loading the XAML
        /// throws, the exception is swallowed and the page is left without a binding context.
        /// </summary>
        public ClassifiedsFilter( object obj)
        {
            try
            {
                StrClassName = GetType().Name;
                InitializeComponent();
                 
                BindingContext = obj;
                 
            }
            catch (Exception)
            {
                return;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The page must be given a ClassifiedsViewModel. Any other object makes the cast
            // return null, and the next line then throws.
            ViewModel.ClassifiedsViewModel vm = BindingContext as ViewModel.ClassifiedsViewModel;
            if (vm.PrimaryEntityCollection != null)
            {
                int count = vm.PrimaryEntityCollection.Count;
            }
        }

        /// <summary>
        /// Treats val as a number of days from today. For example, 3 gives today plus three days,
        /// shown in the current culture's short date pattern ("d"). The thumb argument is ignored.
        /// </summary>
        private string FormaLabel(jalleLio.Common.Thumb thumb, float val)
        {
            DateTime convertedDate = DateTime.Today;
            convertedDate = convertedDate.AddDays(val);
            return convertedDate.ToString("d");
        }

        void RangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
        }


        void RangeSliderOnLowerValueChanged(object sender, EventArgs eventArgs)
        {
        }

        void RangeSliderOnDragCompleted(object sender, EventArgs eventArgs)
        {
        }
        void RangeSliderOnDragStarted(object sender, EventArgs eventArgs)
        {
        }

        private void TxtCity_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker lets a tap on the city label start the city selection.
            PckrCity.Focus();
        }

        private void TxtCategory_Tapped(object sender, EventArgs e)
        {
            PckrCategory.Focus();
        }
    }
}
