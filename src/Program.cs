namespace Seltano
{
#if WINDOWS || WINDOWS_PHONE || ANDROID
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (SeltanoGame game = new SeltanoGame())
            {
                game.Run();
            }
        }
    }
#endif
}
