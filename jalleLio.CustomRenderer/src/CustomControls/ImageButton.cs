/*
 * Makes an Image act as a button. A tap gesture attached in the constructor calls OnTapped, which
 * forwards the tap to the bindable Command with CommandParameter.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomControls
{
    /// <summary>
    /// An image that works as a button: a tap runs Command with CommandParameter (when the image
    /// is enabled and the command can run).
    /// </summary>
    public class ImageButton : Image
    {
        #region Properties

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton), null);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        #endregion

        #region Constructor

        public ImageButton()
        {
            // The recognizer's own command is an internal one wrapping OnTapped, so the bound
            // Command can be replaced at any time without touching the gesture.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        #endregion

        #region Methods

        private void OnTapped()
        {
            // A disabled image, a null command or CanExecute returning false makes the tap do
            // nothing.
            if (IsEnabled && Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        #endregion
    }
}
