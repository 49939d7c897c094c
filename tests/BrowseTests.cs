/*
 * Checks browsing in the example host: what each pane lists, entering and leaving folders, the
 * info label and opening files by their kind. Each test builds a fresh Explorer with its own
 * folders and files, types keys through Run or RunAfter, and checks the printed text, mostly the
 * last main-window printout that Explorer.Last cuts out. Each Run starts a new host on the same
 * folders, so a later Run begins again at the default folders.
 */
using System.IO;
using Xunit;

/// <summary>
/// Opening File Explorer, moving through the folders and opening files, through the example host.
/// </summary>
public class BrowseTests
{
    [Fact]
    public void OpenListsEachPanesDefaultFolder()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub");
        fe.Write("left/a.txt", "hello");
        fe.Write("right/r.txt");

        string window = Explorer.Last(fe.Run());

        // Explorer points the left pane at Left and the right pane at Right, so labels 9 and 10
        // show those paths.
        Assert.Contains("button 11: Menu (left)\nbutton 2: Menu (right)\nlabel 9: " + fe.Left + "\nlabel 10: " + fe.Right + "\n", window);
        // ".." comes first, then folders, then files, with "> " on the selected entry. "hello" is
        // 5 bytes, so it shows as "5 B", and Write's default "x" shows as "1 B".
        Assert.Contains("list 3 (focus):\n >  ..\n    sub\n    a.txt    5 B\nlist 4:\n >  ..\n    r.txt    1 B\n", window);
    }

    [Fact]
    public void OkEntersAFolderAndDotDotGoesUp()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub");
        fe.Write("left/sub/inner.txt");

        string output = fe.Run("down", "ok");
        Assert.Contains("label 9: " + fe.Left + "/sub\n", Explorer.Last(output));
        Assert.Contains(" >  ..\n    inner.txt", Explorer.Last(output));

        // This is a new host, so it starts at Left again: down and ok enter sub, where ".." is
        // selected first, and the second ok goes back up.
        output = fe.Run("down", "ok", "ok");
        Assert.Contains("label 9: " + fe.Left + "\n", Explorer.Last(output));
    }

    [Fact]
    public void BackAndOpenShowBothPanesWhereTheyWereLeft()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub");

        // "back" leaves the main window, which prints "[window 0]", and "open" shows it again with
        // the left pane still in sub.
        string output = fe.Run("down", "ok", "back", "open");

        Assert.Contains("[window 0]", output);
        Assert.Contains("label 9: " + fe.Left + "/sub\nlabel 10: " + fe.Right + "\n", Explorer.Last(output));
    }

    [Fact]
    public void AFolderThatCantBeReadShowsTheErrorAndThePaneStays()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/gone");

        // The host has already listed "gone" when RunAfter deletes it, so down and ok try to enter
        // a missing folder. The empty line dismisses the error.
        string output = fe.RunAfter(() => Directory.Delete(Path.Combine(fe.Left, "gone")), "down", "ok", "");

        Assert.Contains("[An error occurred]\n  Error:\n  Could not find a part of the path", output);
        Assert.Contains("label 9: " + fe.Left + "\n", Explorer.Last(output));
    }

    [Fact]
    public void MovingInAListShowsTheItemsInfoAndDotDotClearsIt()
    {
        Explorer fe = new Explorer();
        fe.Write("left/a.txt");
        // The time is read before the run so that it is formatted the same way the host formats
        // the label.
        string written = File.GetLastWriteTime(Path.Combine(fe.Left, "a.txt")).ToString();

        string output = fe.Run("down");
        Assert.Contains("label 6: Attributes: none\nCreated: ", Explorer.Last(output));
        Assert.Contains("\nWritten: " + written + "\n", Explorer.Last(output));

        // Moving up onto ".." empties label 6.
        output = fe.Run("down", "up");
        Assert.Contains("label 6: \n", Explorer.Last(output));
    }

    [Theory]
    [InlineData("pic.jpg", "[slideshow] {0}\\pic.jpg")]
    [InlineData("movie.mkv", "[player] playing {0}\\movie.mkv\n[player] full screen")]
    [InlineData("song.mp3", "[player] playing {0}\\song.mp3")]
    [InlineData("notes.txt", "[window 7862]\nlabel 2: notes.txt\nlabel 3: some text")]
    public void OkOpensAFileByItsKind(string name, string opened)
    {
        Explorer fe = new Explorer();
        fe.Write("left/" + name, "some text");

        // The empty line dismisses whatever the file opened, such as the preview.
        string output = fe.Run("down", "ok", "");

        // string.Format puts the left folder in place of {0}.
        Assert.Contains(string.Format(opened, fe.Left), output);
    }

    [Fact]
    public void AnyOtherFileAsksFirstThenOpensTheTextPreview()
    {
        Explorer fe = new Explorer();
        fe.Write("left/data.bin", "some text");

        // Answering no to the question leaves the preview shut.
        Assert.DoesNotContain("[window 7862]", fe.Run("down", "ok", "no"));
        string output = fe.Run("down", "ok", "yes", "");

        Assert.Contains("[File preview]\n  There is no preview for this file type:\n  \"data.bin\".", output);
        Assert.Contains("[window 7862]\nlabel 2: data.bin\nlabel 3: some text", output);
    }

    [Fact]
    public void ATextFileThatCantBeReadIsReportedAndThePreviewStaysShut()
    {
        Explorer fe = new Explorer();
        fe.Write("left/notes.txt");

        // The file is gone by the time ok reaches it, so reading fails and the empty line
        // dismisses the error.
        string output = fe.RunAfter(() => File.Delete(Path.Combine(fe.Left, "notes.txt")), "down", "ok", "");

        Assert.Contains("[An error occurred]\n  Unable to read\n  the file.", output);
        Assert.DoesNotContain("[window 7862]", output);
    }

    [Fact]
    public void SelectDriveListsTheDrivesAndListsTheChosenOne()
    {
        Explorer fe = new Explorer();

        // "o" opens the menu, and the first "1" picks entry 1, which lists the drives. The second
        // "1" picks the first drive, "/".
        string output = fe.Run("o", "1", "1");

        Assert.Contains("[Select drive]\n  1 / Hard disk\n", output);
        Assert.Contains("label 9: /\n", Explorer.Last(output));
    }
}
