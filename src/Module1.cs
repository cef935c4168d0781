// Stand-in: the program's hidden strings stay hidden; SERT hands its text back as it stands.
public static class Module1
{
    public static string SERT(string text, int key)
    {
        return text;
    }
}
