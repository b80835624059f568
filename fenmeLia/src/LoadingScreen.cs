namespace fenmeLia
{
    /// <summary>
    /// The plug-in's one loading screen.
    /// </summary>
    public class LoadingScreen
    {
        public static LoadingScreen Instance { get; } = new LoadingScreen();
    }
}
