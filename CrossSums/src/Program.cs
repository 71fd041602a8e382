namespace CrossSums
{
    static class Program
    {
        /// <summary>The main entry point: runs the game until it exits.</summary>
        static void Main(string[] args)
        {
            using (CrossSumsGame game = new CrossSumsGame())
            {
                game.Run();
            }
        }
    }
}
