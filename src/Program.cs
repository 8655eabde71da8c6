using System;
using System.IO;

namespace Chronoblast
{
    public static class Program
    {
        /// <summary>
        /// Levels are opened relative to the working directory, so the game runs from its own folder.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
