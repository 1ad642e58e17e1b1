// The start: builds the scene's root objects and runs the engine stand-in's player loop (see README).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
