// Stand-in for the Stormlion.PhotoBrowser package (not served here): a full-screen photo browser.
// Show() keeps the browser as the open one and prints the photos it would show; Close() closes it.
// Only the members the app uses.
using System;
using System.Collections.Generic;

namespace Stormlion.PhotoBrowser
{
    public class Photo
    {
        public string Title { get; set; }
        public string URL { get; set; }
    }

    public class PhotoBrowser
    {
        private static PhotoBrowser openBrowser;

        public List<Photo> Photos { get; set; } = new List<Photo>();

        /// <summary>Called with the index of the photo shown when its action (share) button is pressed.</summary>
        public Action<int> ActionButtonPressed { get; set; }

        public void Show()
        {
            openBrowser = this;
            Console.WriteLine("[PhotoBrowser] " + Photos.Count + " photo(s)");
            for (var i = 0; i < Photos.Count; i++)
                Console.WriteLine("  " + i + ": " + Photos[i].Title + " " + Photos[i].URL);
        }

        /// <summary>Closes the open browser, if any.</summary>
        public static void Close()
        {
            if (openBrowser == null)
                return;
            openBrowser = null;
            Console.WriteLine("[PhotoBrowser] closed");
        }
    }
}
