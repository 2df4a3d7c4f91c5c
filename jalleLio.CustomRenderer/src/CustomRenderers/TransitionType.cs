namespace jalleLio.CustomRenderer.CustomRenderers
{
    /// <summary>
    /// The animation a TransitionNavigationPage plays when it pushes or pops a page.
    /// </summary>
    public enum TransitionType
    {
        None,
        Fade
    }
}
