using Microsoft.Xna.Framework;


namespace GramMetrics
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            GramGame.Instance.Run();
        }
    }
#endif
}
