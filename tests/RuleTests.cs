/*
 * Checks the rules behind the file jobs by driving an Explorer with scripted keys and answers,
 * then comparing the printed screens and the files left on disk. The tests that have no screen
 * call private DrivesView methods by reflection on one shared instance made without its
 * constructor, so each of them sets by hand any field the method needs.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using FileExplorer;
using Xunit;

/// <summary>
/// The rules the jobs rest on: overwriting, the permanent delete, the playlist scan, the path
/// helpers, the attribute bits, the settings' standard values and the error messages.
/// </summary>
public class RuleTests
{
    [Fact]
    public void CopyAndMoveOverAnExistingFileAskAndReplaceItOnlyOnYes()
    {
        Explorer fe = new Explorer();
        // Both jobs share one Explorer, so each pass writes both files again, because a move takes
        // the left file away.
        foreach (string job in new[] { MenuTests.Copy, MenuTests.Move })
        {
            fe.Write("left/a.txt", "new");
            fe.Write("right/a.txt", "old");

            // The first "yes" confirms the job and the "no" declines the overwrite, so the target
            // keeps "old" and the source stays.
            string output = fe.Run(fe.Down("a.txt"), "o", job, "yes", "no");
            Assert.Contains("  The file \"a.txt\"\n  already exists in the target folder.\n  Overwrite it?\n", output);
            Assert.Equal("old", File.ReadAllText(Path.Combine(fe.Right, "a.txt")));
            Assert.True(File.Exists(Path.Combine(fe.Left, "a.txt")));

            output = fe.Run(fe.Down("a.txt"), "o", job, "yes", "yes");
            Assert.DoesNotContain("[An error occurred]", output);
            Assert.Equal("new", File.ReadAllText(Path.Combine(fe.Right, "a.txt")));
            // After a confirmed overwrite, a copy keeps the source file while a move removes it.
            Assert.Equal(job == MenuTests.Copy, File.Exists(Path.Combine(fe.Left, "a.txt")));
        }
    }

    [Fact]
    public void APermanentDeleteAsksASecondTime()
    {
        // Turning the recycle bin off is what brings up the second question, worded as gone for
        // good.
        Explorer fe = new Explorer("<entry name=\"DeleteToRecycleBin\">no</entry>");
        string file = fe.Write("left/a.txt");

        string output = fe.Run(fe.Down("a.txt"), "o", MenuTests.Delete, "yes", "no");
        Assert.Contains("  the file \"a.txt\"?\n  It will be gone for good, not in the recycle bin!\n", output);
        Assert.True(File.Exists(file));

        fe.Run(fe.Down("a.txt"), "o", MenuTests.Delete, "yes", "yes");
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void StandardValuesApplyWhereTheSettingsAreMissing()
    {
        Explorer fe = new Explorer();
        fe.Write("left/.hidden");
        string file = fe.Write("left/a.txt");

        // With no settings at all, hidden files are left out of the list and a single "yes" is
        // enough to delete.
        string output = Explorer.Last(fe.Run("down", "o", MenuTests.Delete, "yes"));
        Assert.DoesNotContain(".hidden", output);
        Assert.False(File.Exists(file));

        Explorer shown = new Explorer("<entry name=\"ShowHiddenFiles\">yes</entry>");
        shown.Write("left/.hidden");
        Assert.Contains("    .hidden", Explorer.Last(shown.Run()));

        // A profile with no entries still falls back to the standard values, so labels 9 and 10
        // show "/".
        fe.Write("cfg/File Explorer.xml", "<profile />");
        Assert.Contains("label 9: /\nlabel 10: /\n", Explorer.Last(fe.Run()));
    }

    [Fact]
    public void CopyingAFileThatIsGoneShowsTheError()
    {
        Explorer fe = new Explorer();
        fe.Write("left/a.txt");
        // The file is deleted after the list has shown it, so the copy fails on a missing file,
        // and the empty answer follows the error message.
        string output = fe.RunAfter(() => File.Delete(Path.Combine(fe.Left, "a.txt")), "down", "o", MenuTests.Copy, "yes", "");

        Assert.Contains("[An error occurred]\n  Error:\n  Could not find file", output);
        Assert.False(File.Exists(Path.Combine(fe.Right, "a.txt")));
    }

    static object Call(string method, params object[] args)
    {
        // Looks up a private instance method by name and invokes it on the shared view; an
        // exception thrown inside arrives wrapped in TargetInvocationException.
        return typeof(DrivesView).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, args);
    }

    /// <summary>
    /// No constructor runs, so every field starts null or zero, and lstFiles has to be set before a
    /// scan.
    /// </summary>
    static readonly DrivesView view = (DrivesView)FormatterServices.GetUninitializedObject(typeof(DrivesView));

    [Theory]
    [InlineData("mp3")]
    [InlineData(".mp3")]
    [InlineData("*.mp3")]
    public void ThePlaylistScanTakesEachFormOfExtensionAndIgnoresItsCaseInSubfolders(string extension)
    {
        Explorer fe = new Explorer();
        fe.Folder("left/deep");
        string a = fe.Write("left/a.mp3"), b = fe.Write("left/deep/B.MP3");
        fe.Write("left/c.wav");
        FieldInfo lstFiles = typeof(DrivesView).GetField("lstFiles", BindingFlags.Instance | BindingFlags.NonPublic);

        // A fresh list before each scan, since ReadDirectories adds its matches to lstFiles.
        lstFiles.SetValue(view, new ArrayList());
        Call("ReadDirectories", fe.Left, true, new ArrayList { extension });
        // Sorted because the order of the recursion is not fixed; B.MP3 matches despite its case,
        // and c.wav never does.
        Assert.Equal(new[] { a, b }, ((ArrayList)lstFiles.GetValue(view)).Cast<string>().OrderBy(f => f, StringComparer.Ordinal));

        lstFiles.SetValue(view, new ArrayList());
        // false keeps the scan out of subfolders, so only a.mp3 is found.
        Call("ReadDirectories", fe.Left, false, new ArrayList { extension });
        Assert.Equal(new[] { a }, ((ArrayList)lstFiles.GetValue(view)).ToArray());
    }

    [Fact]
    public void PathHelpersWorkOnWindowsPaths()
    {
        // GetPath drops the last segment and a trailing backslash, keeps the backslash of a drive
        // root and leaves "C:" as it is.
        Assert.Equal(@"C:\", Call("GetPath", @"C:\Music"));
        Assert.Equal(@"C:\Music", Call("GetPath", @"C:\Music\Album\"));
        Assert.Equal("C:", Call("GetPath", "C:"));
        Assert.Equal("b.mp3", Call("GetFilename", @"C:\a\b.mp3"));
        // GetFilename splits on either kind of slash and returns a bare name unchanged.
        Assert.Equal("b.mp3", Call("GetFilename", "/a/b.mp3"));
        Assert.Equal("b.mp3", Call("GetFilename", "b.mp3"));
        // No second backslash is added after a root that already ends with one.
        Assert.Equal(@"C:\x", Call("CombinePathAndFilename", @"C:\", "x"));
        Assert.Equal(@"C:\Music\x", Call("CombinePathAndFilename", @"C:\Music", "x"));
    }

    [Fact]
    public void SetFileAttributesGetsNormalAloneOrTheChosenBits()
    {
        // With no flag set, only 0x80 (normal) is returned; otherwise the first flag gives 0x02,
        // the second 0x04 and the third 0x01, so true, false, true gives 0x03.
        Assert.Equal(0x80u, Call("CreateWin32FileAttributes", false, false, false));
        Assert.Equal(0x03u, Call("CreateWin32FileAttributes", true, false, true));
        Assert.Equal(0x04u, Call("CreateWin32FileAttributes", false, true, false));
        Assert.Equal(0x01u, Call("CreateWin32FileAttributes", false, false, true));
    }
}
