// Stand-in for the Rg.Plugins.Popup package (not served here): the popup animation settings the
// XAML sets. A text screen draws no motion, so they are kept as values only.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    /// <summary>The side a popup moves in from or out to.</summary>
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Enums;

    /// <summary>What a popup page's Animation holds.</summary>
    public interface IPopupAnimation
    {
    }

    /// <summary>A popup that scales (and moves) in and out.</summary>
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}
