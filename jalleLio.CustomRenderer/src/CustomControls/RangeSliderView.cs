/*
 * Draws a two-ended range picker from two stacked sliders that both run over 0..1, plus a row of
 * two labels. Value changes flow through UpdateThumbs, which maps LeftValue and RightValue to
 * slider positions and label texts. Thumb drags flow back through OnThumbMoved, which maps a
 * position to a value, snaps it to Step, clamps it to MinValue..MaxValue and keeps the low end at
 * or below the high end. The _updating flag keeps these two paths from feeding each other, and
 * every look property goes through OnLookChanged to UpdateLook.
 */
using System;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomControls
{
    /// <summary>
    /// A range picker between MinValue and MaxValue: LeftValue is the low end and RightValue the
    /// high end, moved in steps of Step by a thumb each (two sliders); the low end never passes
    /// the high end. ShowBubbles shows both values as text in TextColor/FontSize.
    /// </summary>
    public class RangeSliderView : ContentView
    {
        #region Fields

        private readonly Slider _leftSlider;
        private readonly Slider _rightSlider;
        private readonly Label _leftLabel;
        private readonly Label _rightLabel;
        private readonly StackLayout _bubbles;
        /// <summary>
        /// True only while UpdateThumbs writes slider values, so the ValueChanged events those
        /// writes raise are ignored. Otherwise each write would be read back as a drag, snapped and
        /// stored again.
        /// </summary>
        private bool _updating;

        #endregion

        #region Properties

        /// <summary>
        /// All five numeric properties share this factory, with default 0 and a callback to
        /// UpdateThumbs. Until MinValue and MaxValue are set, the range is empty and every thumb
        /// sits at 0.
        /// </summary>
        public static readonly BindableProperty MinValueProperty = CreateValueProperty(nameof(MinValue));
        public static readonly BindableProperty MaxValueProperty = CreateValueProperty(nameof(MaxValue));
        public static readonly BindableProperty LeftValueProperty = CreateValueProperty(nameof(LeftValue));
        public static readonly BindableProperty RightValueProperty = CreateValueProperty(nameof(RightValue));
        public static readonly BindableProperty StepProperty = CreateValueProperty(nameof(Step));

        public static readonly BindableProperty ShowBubblesProperty =
            BindableProperty.Create(nameof(ShowBubbles), typeof(bool), typeof(RangeSliderView), false, propertyChanged: OnLookChanged);

        public static readonly BindableProperty ActiveBarColorProperty =
            BindableProperty.Create(nameof(ActiveBarColor), typeof(Color), typeof(RangeSliderView), Color.Default, propertyChanged: OnLookChanged);

        public static readonly BindableProperty InactiveBarColorProperty =
            BindableProperty.Create(nameof(InactiveBarColor), typeof(Color), typeof(RangeSliderView), Color.Default, propertyChanged: OnLookChanged);

        public static readonly BindableProperty HandleImageSourceProperty =
            BindableProperty.Create(nameof(HandleImageSource), typeof(ImageSource), typeof(RangeSliderView), null, propertyChanged: OnLookChanged);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(RangeSliderView), 14d, propertyChanged: OnLookChanged);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RangeSliderView), Color.Default, propertyChanged: OnLookChanged);

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public double LeftValue
        {
            get => (double)GetValue(LeftValueProperty);
            set => SetValue(LeftValueProperty, value);
        }

        public double RightValue
        {
            get => (double)GetValue(RightValueProperty);
            set => SetValue(RightValueProperty, value);
        }

        public double Step
        {
            get => (double)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }

        public bool ShowBubbles
        {
            get => (bool)GetValue(ShowBubblesProperty);
            set => SetValue(ShowBubblesProperty, value);
        }

        public Color ActiveBarColor
        {
            get => (Color)GetValue(ActiveBarColorProperty);
            set => SetValue(ActiveBarColorProperty, value);
        }

        public Color InactiveBarColor
        {
            get => (Color)GetValue(InactiveBarColorProperty);
            set => SetValue(InactiveBarColorProperty, value);
        }

        public ImageSource HandleImageSource
        {
            get => (ImageSource)GetValue(HandleImageSourceProperty);
            set => SetValue(HandleImageSourceProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        #endregion

        #region Constructor

        public RangeSliderView()
        {
            // The sliders run over 0..1; their position is the value's place between MinValue and MaxValue.
            _leftSlider = new Slider(0, 1, 0);
            _rightSlider = new Slider(0, 1, 1);
            _leftSlider.ValueChanged += (sender, e) => OnThumbMoved(true, e.NewValue);
            _rightSlider.ValueChanged += (sender, e) => OnThumbMoved(false, e.NewValue);
            _leftLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            _rightLabel = new Label { HorizontalOptions = LayoutOptions.End };
            _bubbles = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _leftLabel, _rightLabel } };
            Content = new StackLayout { Children = { _bubbles, _leftSlider, _rightSlider } };
            // Bindable defaults raise no propertyChanged, so the default look and thumb positions
            // are applied here once. With both bounds at 0, this also moves the right slider from
            // 1 to 0.
            UpdateLook();
            UpdateThumbs();
        }

        #endregion

        #region Methods

        private static BindableProperty CreateValueProperty(string name)
        {
            return BindableProperty.Create(name, typeof(double), typeof(RangeSliderView), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSliderView)bindable).UpdateThumbs());
        }

        private static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RangeSliderView)bindable).UpdateLook();
        }

        private void UpdateLook()
        {
            _bubbles.IsVisible = ShowBubbles;
            foreach (var label in new[] { _leftLabel, _rightLabel })
            {
                label.TextColor = TextColor;
                label.FontSize = FontSize;
            }
            foreach (var slider in new[] { _leftSlider, _rightSlider })
            {
                slider.MinimumTrackColor = ActiveBarColor;
                slider.MaximumTrackColor = InactiveBarColor;
                slider.ThumbImageSource = HandleImageSource;
            }
        }

        private double ToPosition(double value)
        {
            double range = MaxValue - MinValue;
            // Example: with MinValue 100 and MaxValue 500, value 300 gives 0.5, while 600 gives
            // 1.25, clamped to 1. An empty or inverted range puts the thumb at 0.
            return range > 0 ? Math.Max(0, Math.Min(1, (value - MinValue) / range)) : 0;
        }

        private void UpdateThumbs()
        {
            if (_leftSlider == null)
            {
                return;
            }
            _updating = true;
            // Values set from outside are not clamped or reordered here; only the thumb position
            // is clamped, and the labels show the raw numbers in the current culture.
            _leftSlider.Value = ToPosition(LeftValue);
            _rightSlider.Value = ToPosition(RightValue);
            _leftLabel.Text = LeftValue.ToString();
            _rightLabel.Text = RightValue.ToString();
            _updating = false;
        }

        private void OnThumbMoved(bool isLeft, double position)
        {
            if (_updating)
            {
                return;
            }
            // Example: with MinValue 100 and MaxValue 500, position 0.37 gives 248. With Step 50,
            // 148/50 = 2.96 rounds to 3 and the value becomes 250. Math.Round rounds halves to
            // even, so 2.5 steps becomes 2.
            double value = MinValue + position * (MaxValue - MinValue);
            if (Step > 0)
            {
                value = MinValue + Math.Round((value - MinValue) / Step) * Step;
            }
            // Clamped after snapping because a step that does not divide the range can round past
            // the end. With MinValue 0, MaxValue 10, Step 6 and position 1, 10/6 ≈ 1.67 rounds to
            // 2, which is 12, clamped to 10.
            value = Math.Max(MinValue, Math.Min(MaxValue, value));
            if (isLeft)
            {
                // The low end is capped at the high end, so dragging the left thumb past the right
                // one stops at RightValue; the right side mirrors this.
                LeftValue = Math.Min(value, RightValue);
            }
            else
            {
                RightValue = Math.Max(value, LeftValue);
            }
            // Needed when the snapped value equals the stored one, because SetValue then raises no
            // propertyChanged. Without this call the slider would stay where the finger left it
            // instead of jumping back to the step.
            UpdateThumbs();
        }

        #endregion
    }
}
