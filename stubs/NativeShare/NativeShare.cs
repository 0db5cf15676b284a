// Plain stand-in for the NativeShare plug-in (the platform's share sheet): nothing is sent anywhere; each Share()
// is recorded in NativeShare.Shared for the host to show or a test to read; no real service behind it.
using System.Collections.Generic;

public class NativeShare
{
    /// <summary>What was shared: the files and the text of each Share() call, in order.</summary>
    public static readonly List<(string[] files, string text)> Shared = new List<(string[] files, string text)>();

    private readonly List<string> _files = new List<string>();
    private string _text = string.Empty;

    public NativeShare AddFile(string filePath)
    {
        _files.Add(filePath);
        return this;
    }

    public NativeShare SetText(string text)
    {
        _text = text;
        return this;
    }

    public void Share()
    {
        Shared.Add((_files.ToArray(), _text));
    }
}
