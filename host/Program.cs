/// <summary>
/// The start: builds the scene and reads the player's commands from stdin, one a line, until
/// quit or the end of the input (which quits too).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost(Console.Out);
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line))
            {
                return 0;
            }
        }
        host.Execute("quit");
        return 0;
    }
}
