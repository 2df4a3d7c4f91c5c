using GARVANEX.ViewModel;
using jalleLio.Common;
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.Domain.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    public partial class Request : ContentPage
    {
    }
}
