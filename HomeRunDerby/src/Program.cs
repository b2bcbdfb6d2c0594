namespace HomeRunDerby
{
#if WINDOWS || XBOX
    static class Program
    {

        static void Main(string[] args)
        {
            using (DerbyGame game = new DerbyGame())
            {
                game.Run();
            }
        }
    }
#endif
}
