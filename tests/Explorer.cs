using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

/// <summary>
/// Runs the example host, as the README starts it, on folders of its own: the config folder, the
/// two panes' default folders and the two playlist folders.
/// </summary>
public class Explorer
{
    public readonly string Root, Left, Right, Music, Movies;

    // each test's folders go under one folder, emptied when the tests start
    static readonly string tests = Path.Combine(Path.GetTempPath(), "file-explorer-tests");

    static Explorer()
    {
        if (Directory.Exists(tests))
            Directory.Delete(tests, true);
    }

    public Explorer(string settings = "")
    {
        Root = Path.Combine(tests, Guid.NewGuid().ToString("N"));
        Left = Folder("left");
        Right = Folder("right");
        Music = Folder("music");
        Movies = Folder("movies");
        File.WriteAllText(Path.Combine(Folder("cfg"), "MediaPortal.xml"), "<profile><section name=\"music\"><entry name=\"playlists\">" + Music
            + "</entry></section><section name=\"movies\"><entry name=\"playlists\">" + Movies + "</entry></section></profile>");
        File.WriteAllText(Path.Combine(Root, "cfg", "File Explorer.xml"), "<profile><section name=\"explorer\"><entry name=\"DefaultFolderLeft\">" + Left
            + "</entry><entry name=\"DefaultFolderRight\">" + Right + "</entry>" + settings + "</section></profile>");
    }

    public string Folder(string name)
    {
        return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
    }

    public string Write(string name, string text = "x")
    {
        File.WriteAllText(Path.Combine(Root, name), text);
        return Path.Combine(Root, name);
    }

    /// <summary>
    /// The "down" presses that select an entry of the left pane: ".." first, then the folders,
    /// then the files, each in the order the folder lists them.
    /// </summary>
    public string Down(string name)
    {
        string[] entries = Directory.GetFileSystemEntries(Left);
        string[] shown = entries.Where(Directory.Exists).Concat(entries.Where(File.Exists)).Select(Path.GetFileName).ToArray();
        return string.Join("\n", Enumerable.Repeat("down", Array.IndexOf(shown, name) + 1).ToArray());
    }

    /// <summary>
    /// Starts the host, types the commands and the dialog answers, and returns all it printed.
    /// </summary>
    public string Run(params string[] commands)
    {
        return RunAfter(null, commands);
    }

    /// <summary>
    /// The same, with a change made behind the host's back once it shows the window.
    /// </summary>
    public string RunAfter(Action change, params string[] commands)
    {
        // the log goes to the same pipe, so that it stands in order with the rest
        ProcessStartInfo start = new ProcessStartInfo("sh", "-c 'exec mono Host.exe \"" + Path.Combine(Root, "cfg") + "\" 2>&1'");
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        start.UseShellExecute = false;
        start.RedirectStandardInput = start.RedirectStandardOutput = true;
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        StringBuilder output = new StringBuilder();
        Process host = Process.Start(start);
        host.OutputDataReceived += (sender, e) => { lock (output) output.Append(e.Data).Append('\n'); };
        host.BeginOutputReadLine();
        if (change != null)
        {
            string shown = "";
            for (int i = 0; i < 300 && !shown.Contains("[window 7860]"); i++)
            {
                Thread.Sleep(100);
                lock (output) shown = output.ToString();
            }
            change();
        }
        foreach (string command in commands)
            host.StandardInput.WriteLine(command);
        host.StandardInput.WriteLine("quit");
        host.StandardInput.Close();
        host.WaitForExit();
        return output.ToString();
    }

    /// <summary>
    /// What the host printed of the main window after the last command.
    /// </summary>
    public static string Last(string output)
    {
        return output.Substring(output.LastIndexOf("[window 7860]"));
    }
}
