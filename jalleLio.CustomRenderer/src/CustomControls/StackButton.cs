/*
 * Makes a StackLayout, with all its children, act as one button. A tap gesture added in the
 * constructor calls OnTapped, which hands the tap on to the bindable Command with
 * CommandParameter.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomControls
{
    /// <summary>
    /// A StackLayout that works as a button: a tap anywhere on it runs Command with
    /// CommandParameter (when it is enabled and the command can run).
    /// </summary>
    public class StackButton : StackLayout
    {
        #region Properties

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(StackButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(StackButton), null);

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

        public StackButton()
        {
            // The recognizer keeps its own fixed command around OnTapped, so rebinding Command
            // later needs no change to the gesture.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        #endregion

        #region Methods

        private void OnTapped()
        {
            // A tap does nothing while the layout is disabled, when no command is bound, or when
            // CanExecute refuses the parameter.
            if (IsEnabled && Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        #endregion
    }
}
