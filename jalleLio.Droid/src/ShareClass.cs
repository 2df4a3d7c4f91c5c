/*
 * Opens the system share chooser for a text message or a PNG image. Share sends only the subject
 * and the text. ShareImage writes the bytes to a file named after the subject in the public
 * Downloads folder and passes a file URI to the chooser. Errors in Share appear as a short toast;
 * errors in ShareImage are ignored.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using jalleLio.Helpers;
using System.IO;
using Xamarin.Forms;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using Environment = Android.OS.Environment;
using File = Java.IO.File;
using Android.Net;
using IOPath = System.IO.Path;

namespace jalleLio.Droid.FileHelper
{
    [Activity(Label = "ShareClass")]
    public class ShareClass : Activity, IShare
    {
        public void Share(string message, string Subject)
        {
            try
            {
                var fileEmailAttachmentPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Image/" + Subject);
                var intent = new Intent(Android.Content.Intent.ActionSend);
                var attachment = Android.Net.Uri.FromFile((new File(fileEmailAttachmentPath)));
                intent.SetType("text/plain");
                intent.PutExtra(Android.Content.Intent.ExtraSubject, Subject);
                intent.PutExtra(Android.Content.Intent.ExtraText, message);
                Forms.Context.StartActivity(Intent.CreateChooser(intent, "Share"));

            }
            catch (Exception ex)
            {
                Android.Widget.Toast.MakeText(
                        Forms.Context,
                        ex.InnerException != null ? ex.InnerException.Message : ex.Message,
                        Android.Widget.ToastLength.Short).Show();
            }

        }

        public void ShareImage(byte[] src, string Subject)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("image/png");
                var handler = new ImageLoaderSourceHandler();

                // The whole Downloads/subject.png path is passed as the directory type, so the
                // result is that file's path; for example, subject "receipt" gives a file named
                // receipt.png in the Download folder.
                File str = Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads + File.Separator + Subject + ".png");
                // WriteAllBytes replaces any earlier file with the same subject.
                System.IO.File.WriteAllBytes(str.ToString(), src);
                intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(str));
                intent.PutExtra(Android.Content.Intent.ExtraSubject, Subject);
                Forms.Context.StartActivity(Android.Content.Intent.CreateChooser(intent, "Share Image"));
            }
            catch (Exception ex)
            {
            }
        }
    }
}
