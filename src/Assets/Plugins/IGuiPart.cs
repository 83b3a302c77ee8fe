namespace Assets.Plugins
{
    /// <summary>
    /// A part of the debug GUI that PrefsManager draws.
    /// </summary>
    public interface IGuiPart
    {
        void OnGUI();
    }
}
