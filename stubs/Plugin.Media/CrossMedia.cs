// Stand-in for the Xam.Plugin.Media package (not served here): the camera and the photo gallery
// of a console phone. A photo is a file whose path the user types on the console (Console.In);
// an empty line, end of input or a path that is no file means the user cancelled (null).
// A taken photo is copied into a folder named by the options, as a camera app saves it.
// Photos are not resized or recompressed. Only the members the app uses.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        Small
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;

        /// <summary>The folder (under the pictures folder) the photo is saved in.</summary>
        public string Directory { get; set; }

        /// <summary>The file name the photo is saved under.</summary>
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>A new read stream over the photo file each call.</summary>
        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new ConsoleMedia();

        private class ConsoleMedia : IMedia
        {
            private static readonly object ConsoleLock = new object();

            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;
            public bool IsPickPhotoSupported => true;

            public Task<bool> Initialize()
            {
                return Task.FromResult(true);
            }

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var source = AskForPhoto("Camera");
                if (source == null)
                    return Task.FromResult<MediaFile>(null);
                var pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                if (string.IsNullOrEmpty(pictures))
                    pictures = Path.GetTempPath();
                var folder = Path.Combine(pictures, SafeName(options?.Directory, string.Empty));
                Directory.CreateDirectory(folder);
                var target = Path.Combine(folder, SafeName(options?.Name, "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + Path.GetExtension(source)));
                File.Copy(source, target, true);
                Console.WriteLine("[Camera] saved " + target);
                return Task.FromResult(new MediaFile(target));
            }

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                var source = AskForPhoto("Gallery");
                return Task.FromResult(source == null ? null : new MediaFile(source));
            }

            /// <summary>Asks for a photo file's path; null when cancelled.</summary>
            private static string AskForPhoto(string kind)
            {
                string answer;
                lock (ConsoleLock)
                {
                    Console.WriteLine("[" + kind + "] type the path of a photo file (empty line = cancel):");
                    answer = Console.In.ReadLine();
                }
                answer = answer?.Trim().Trim('"');
                if (string.IsNullOrEmpty(answer))
                {
                    Console.WriteLine("[" + kind + "] cancelled");
                    return null;
                }
                if (!File.Exists(answer))
                {
                    Console.WriteLine("[" + kind + "] no such file: " + answer);
                    return null;
                }
                return Path.GetFullPath(answer);
            }

            /// <summary>The name with the characters a file name can't hold replaced (DateTime.Now + ".jpg" has '/' and ':').</summary>
            private static string SafeName(string name, string fallback)
            {
                if (string.IsNullOrWhiteSpace(name))
                    return fallback;
                var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '/', '\\', ':' }).ToArray();
                return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            }
        }
    }
}
