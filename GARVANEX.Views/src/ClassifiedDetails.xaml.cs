/*
 * Builds the compiled XAML layout, then binds it to the caller's object, recording the runtime
 * class name first.
 */
using GARVANEX.Templates;
using GARVANEX.ViewModel;
using GARVANEX.ViewModel.Common;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClassifiedDetails : ContentPage
    {
        string StrClassName = string.Empty;
        /// <summary>
        /// Takes the binding source; the parameterless constructor leaves it unset.
        /// </summary>
        public ClassifiedDetails(object obj)
        {
            // GetType gives the runtime type, so a subclass would store its own name.
            StrClassName = this.GetType().Name;
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML-created controls exist when their
            // bindings receive this object.
            BindingContext = obj;
        }
    }
}
