// Stand-in for the Rg.Plugins.Popup package (not served here): PopupNavigation keeps the stack of
// open popups, top last, for the screen to show; the INavigation extensions the app calls use it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        private readonly List<PopupPage> popupStack = new List<PopupPage>();
        // The popup whose closing is still running (until the main loop comes round again): a second
        // pop meanwhile joins that closing, as the package's pop awaits the page's disappearing.
        private PopupPage closing;

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>The open popups, the one on top last.</summary>
        public IReadOnlyList<PopupPage> PopupStack => popupStack.AsReadOnly();

        // The methods are async so that a misuse (popping with no popup open) faults the task, as
        // for any awaited navigation, instead of throwing at a call that is not awaited.
        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (popupStack.Contains(page))
                throw new InvalidOperationException("The page is already in the popup stack.");
            // A popup hangs off the application, so its resources and bindings resolve as a page's do.
            if (page.Parent == null && Application.Current != null)
                page.Parent = Application.Current;
            popupStack.Add(page);
            page.SendAppearing();
        }

        public async Task PopAsync(bool animate = true)
        {
            if (popupStack.Count == 0 && closing != null)
                return;
            if (popupStack.Count == 0)
                throw new InvalidOperationException("No popup is open.");
            await RemovePageAsync(popupStack[popupStack.Count - 1], animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (popupStack.Count > 0)
                await PopAsync(animate);
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (!popupStack.Remove(page))
                throw new InvalidOperationException("The page is not in the popup stack.");
            page.SendDisappearing();
            closing = page;
            Device.BeginInvokeOnMainThread(() => closing = null);
            if (page.Parent == Application.Current)
                page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            return PopupNavigation.Instance.PopAsync(animate);
        }
    }
}
