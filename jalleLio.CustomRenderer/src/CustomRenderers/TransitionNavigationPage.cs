using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomRenderers
{
    /// <summary>
    /// A NavigationPage whose page changes are animated as TransitionType says (the platform
    /// renderers play the animation).
    /// </summary>
    public class TransitionNavigationPage : NavigationPage
    {
        #region Properties

        public static readonly BindableProperty TransitionTypeProperty =
            BindableProperty.Create(nameof(TransitionType), typeof(TransitionType), typeof(TransitionNavigationPage), TransitionType.None);

        public TransitionType TransitionType
        {
            get => (TransitionType)GetValue(TransitionTypeProperty);
            set => SetValue(TransitionTypeProperty, value);
        }

        #endregion

        #region Constructor

        public TransitionNavigationPage(Page root) : base(root)
        {
        }

        #endregion
    }
}
