/*
 * Describes one menu entry for display: its label, image, order, enabled state, opacity, and
 * favourite and animation settings. Some properties go through the base class's Get and Set
 * accessors. Others keep a private field and call RaisePropertyChanged with their own name after
 * each assignment. FavouriteItemWidth is a plain auto-property that does neither.
 */
using System;
using Newtonsoft.Json;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class MenuDetails : BaseEfEntity
    {
        TimeSpan _tsDuration;
        /// <summary>
        /// The new value is stored before RaisePropertyChanged runs, so a listener that reads
        /// TsDuration during the notification already sees it. No comparison is made, so assigning
        /// the same value again still notifies.
        /// </summary>
        public TimeSpan TsDuration
        {
            get => _tsDuration;
            set
            {
                _tsDuration = value;
                RaisePropertyChanged(nameof(TsDuration));
            }
        }
        public bool IsFavorite { get => Get<bool>(); set => Set(value); }

        string Animationview;
        public string animation
        {
            get => Animationview;
            set
            {
                Animationview = value;
                RaisePropertyChanged(nameof(animation));
            }
        }
        string favouriteImage;
        public string FavouriteImage
        {
            get => favouriteImage;
            set
            {                
                favouriteImage = value;
                RaisePropertyChanged(nameof(FavouriteImage));
            }
        }
        bool _NonFav_Image;
        public bool NonFav_Image
        {
            get => _NonFav_Image;
            set
            {
                _NonFav_Image = value;
                RaisePropertyChanged(nameof(NonFav_Image));
            }
        }
        bool _isAutoplay;
        public bool autoplay
        {
            get => _isAutoplay;
            set
            {
                _isAutoplay = value;
                RaisePropertyChanged(nameof(autoplay));
            }
        }
        public string MenuLabel { get => Get<string>(); set => Set(value); }
        public string LabelName { get => Get<string>(); set => Set(value); }
        public string MenuImage { get => Get<string>(); set => Set(value); }

        int menuOrderNumber;
        public int MenuOrderNumber
        {
            get => menuOrderNumber;
            set
            {                
                menuOrderNumber = value;
                RaisePropertyChanged(nameof(MenuOrderNumber));
            }
        }

        public bool CanEnableMenu { get => Get<bool>(); set => Set(value); }
        public double MenuOpacity { get => Get<double>(); set => Set(value); }
        public bool CanShowUnavailableImage { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Changes to this width raise no notification from this class, unlike the properties
        /// above.
        /// </summary>
        public long FavouriteItemWidth { get; set; }
    }
}
