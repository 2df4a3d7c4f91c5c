/*
 * Tabbed air booking page that binds to a new AirBookingViewModel, clears its toolbar unless
 * Constant.IsAgentLocator is set, and opens a picker when its display field is tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GARVANEX.Assets;

using jalleLio.Common;
using GARVANEX.ViewModel;
using Xfx;
using GARVANEX.Helpers;

namespace GARVANEX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AirBooking : TabbedPage
	{
		public AirBooking()
		{
			InitializeComponent();
			BindingContext = new AirBookingViewModel();

			// Runs after InitializeComponent, so the date field starts empty.
			TxtDate.Text = string.Empty;

			if (!Constant.IsAgentLocator)
			{
				ToolbarItems.Clear();
			}
		}

		#region Events
		/// <summary>
		/// Each tap handler focuses its picker, which in Xamarin.Forms opens that picker's
		/// selection dialog.
		/// </summary>
		void DateTapped_Tapped(object sender, EventArgs e)
		{
			DtPicker.Focus();
		}
		void TxtAdult_Tapped(object sender, EventArgs e)
		{
			PckrAdult.Focus();
		}
		void TxtChildren_Tapped(object sender, EventArgs e)
		{
			PckrChildren.Focus();
		}
		void TxtInfant_Tapped(object sender, EventArgs e)
		{
			PckrInfant.Focus();
		}
		#endregion
	}
}
