// The start: the Unity player's part. Filled in by issue "Build, start and CI".
public static class Program
{
    public static void Main(string[] args) { }
}
