/*
 * Runs each job of a pane's menu through the example host, typed as a user would. A test selects
 * an entry with fe.Down, opens the menu with "o", types an entry number from the constants, then
 * answers the dialogs. It checks both the files on disk and the printed text. An empty line
 * dismisses a message. The files stay on disk between Runs in one test, so a later Run works on
 * what an earlier one left.
 */
using System.IO;
using Xunit;

/// <summary>
/// The jobs of a pane's menu (`o`), each through the example host as a user types it.
/// </summary>
public class MenuTests
{
    // the menu's entries, counted from 1
    internal const string Copy = "3", Move = "4", Delete = "5", Rename = "6", CreateFolder = "7", Compress = "9", HideUnhide = "10", ReadOnly = "11",
        AudioPlaylist = "12", VideoPlaylist = "13", AddToAudioPlaylist = "14", AddToVideoPlaylist = "15", SelectAll = "16",
        DisableSelections = "17", SelectionMode = "18", EmptyRecycleBin = "19", TVSeriesImportPath = "20", MovingPicturesImportPath = "21";

    [Fact]
    public void CopyPutsAFolderIntoTheOtherPaneWithTheProgressDialog()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub/deep");
        fe.Write("left/sub/deep/a.txt", "hello");

        // fe.Down("sub") is a single "down" press, because ".." comes first and sub is the only
        // entry. The "yes" answers the question before the copy.
        string output = fe.Run(fe.Down("sub"), "o", Copy, "yes");

        Assert.Equal("hello", File.ReadAllText(Path.Combine(fe.Right, "sub", "deep", "a.txt")));
        // Window 7861 is the progress dialog, and label 6 shows the target folder for the file
        // being copied.
        Assert.Contains("[window 7861]\nlabel 2: Copy\nlabel 3: \nlabel 4: File: a.txt\nlabel 5: \nlabel 6: To: " + fe.Right + "\\sub\\deep\n", output);
        // The right pane is listed again after the copy, so sub appears there.
        Assert.Contains("list 4:\n >  ..\n    sub\n", Explorer.Last(output));

        // a target that can't be made is reported, and the copy stops there
        fe.Write("right/taken");
        fe.Folder("left/taken");
        // right/taken is a file, so copying the folder left/taken there can't create the target.
        // The error has to show as the dialog, not as exception text.
        output = fe.Run(fe.Down("taken"), "o", Copy, "yes", "");
        Assert.Contains("[An error occurred]", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void MoveTakesAFileToTheOtherPane()
    {
        Explorer fe = new Explorer();
        fe.Write("left/a.txt", "hello");

        fe.Run(fe.Down("a.txt"), "o", Move, "yes");

        Assert.False(File.Exists(Path.Combine(fe.Left, "a.txt")));
        Assert.Equal("hello", File.ReadAllText(Path.Combine(fe.Right, "a.txt")));

        // a folder onto one of the same name: its files join the other folder's, and the source
        // goes only when each of them was copied
        fe.Folder("left/sub");
        fe.Folder("right/sub");
        fe.Write("left/sub/b.txt", "new");
        fe.Write("left/sub/c.txt", "new");
        fe.Write("right/sub/c.txt", "old");
        // The first "yes" starts the move. Ending with "no" refuses to overwrite c.txt, so the
        // right copy keeps "old", and left/sub stays because one of its files was not copied.
        fe.Run(fe.Down("sub"), "o", Move, "yes", "yes", "no");
        Assert.Equal("new", File.ReadAllText(Path.Combine(fe.Right, "sub", "b.txt")));
        Assert.Equal("old", File.ReadAllText(Path.Combine(fe.Right, "sub", "c.txt")));
        Assert.True(File.Exists(Path.Combine(fe.Left, "sub", "c.txt")));

        // With every answer "yes", c.txt is overwritten too, so left/sub is removed.
        fe.Run(fe.Down("sub"), "o", Move, "yes", "yes", "yes", "yes");
        Assert.Equal("new", File.ReadAllText(Path.Combine(fe.Right, "sub", "c.txt")));
        Assert.False(Directory.Exists(Path.Combine(fe.Left, "sub")));
    }

    [Fact]
    public void DeleteRemovesAFolderAfterTheQuestion()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub");

        // "no" to the question leaves the folder.
        fe.Run(fe.Down("sub"), "o", Delete, "no");
        Assert.True(Directory.Exists(Path.Combine(fe.Left, "sub")));

        fe.Run(fe.Down("sub"), "o", Delete, "yes");
        Assert.False(Directory.Exists(Path.Combine(fe.Left, "sub")));
    }

    [Fact]
    public void RenameTakesTheKeyboardsName()
    {
        Explorer fe = new Explorer();
        fe.Write("left/a.txt");
        fe.Write("left/taken.txt");

        fe.Run(fe.Down("a.txt"), "o", Rename, "b.txt");
        Assert.True(File.Exists(Path.Combine(fe.Left, "b.txt")));

        // The new name already belongs to taken.txt, so the rename fails with an error and b.txt
        // keeps its name.
        string output = fe.Run(fe.Down("b.txt"), "o", Rename, "taken.txt", "");
        Assert.Contains("[Error]\n  Unable to rename the file \"b.txt\"!", output);
        Assert.True(File.Exists(Path.Combine(fe.Left, "b.txt")));
    }

    [Fact]
    public void CreateFolderMakesTheKeyboardsFolder()
    {
        Explorer fe = new Explorer();
        fe.Write("left/file");

        fe.Run("o", CreateFolder, "new");
        Assert.True(Directory.Exists(Path.Combine(fe.Left, "new")));

        // "file" already exists as a file, so making a folder by that name fails.
        string output = fe.Run("o", CreateFolder, "file", "");
        Assert.Contains("[Error]\n  Unable to create the folder \"file\"!", output);
    }

    [Fact]
    public void CompressReportsAFileThatIsGone()
    {
        Explorer fe = new Explorer();
        fe.Write("left/a.txt");

        Assert.DoesNotContain("[An error occurred]", fe.Run(fe.Down("a.txt"), "o", Compress));

        // The host listed a.txt before it was deleted, so the single "down" still selects it and
        // compressing the missing file fails.
        string output = fe.RunAfter(() => File.Delete(Path.Combine(fe.Left, "a.txt")), "down", "o", Compress, "");
        Assert.Contains("[An error occurred]\n  Unable to compress or uncompress\n  the file.", output);
    }

    [Fact]
    public void HideGoesThroughAFoldersFilesWithTheProgressDialog()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub");
        fe.Write("left/sub/inner.txt");

        string output = fe.Run(fe.Down("sub"), "o", HideUnhide, "yes");

        // The progress labels show each file inside the folder and the folder it is in.
        Assert.Contains("label 2: Hide\nlabel 3: \nlabel 4: File: inner.txt\nlabel 5: Folder: " + fe.Left + "/sub\n", output);
    }

    [Fact]
    public void ReadOnlyFlagIsSetAndRemovedAndShownInTheInfoLabel()
    {
        Explorer fe = new Explorer();
        string file = fe.Write("left/a.txt");

        // The down presses after the menu move in the list again, and moving is what fills label 6
        // with the new attributes.
        string output = fe.Run(fe.Down("a.txt"), "o", ReadOnly, fe.Down("a.txt"));
        Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0);
        Assert.Contains("label 6: Attributes: read-only \n", Explorer.Last(output));

        // The same entry run again clears the flag.
        fe.Run(fe.Down("a.txt"), "o", ReadOnly);
        Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) == 0);
    }

    [Fact]
    public void CreateAudioPlaylistWritesTheFoldersMusicInTheExtendedFormat()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub/deep");
        fe.Write("left/sub/a.mp3");
        fe.Write("left/sub/deep/b.wav");
        fe.Write("left/sub/c.txt");

        // "mine" becomes the playlist name, and "yes" takes the subfolders in. c.txt is not music,
        // so it is left out.
        fe.Run(fe.Down("sub"), "o", AudioPlaylist, "mine", "yes");

        // Each #EXTINF line gives the file's name without its extension. The playlist goes to the
        // music playlist folder set in MediaPortal.xml.
        Assert.Equal(new[] { "#EXTM3U", "#EXTINF:0,a", fe.Left + "/sub/a.mp3", "#EXTINF:0,b", fe.Left + "/sub/deep/b.wav" },
            File.ReadAllLines(Path.Combine(fe.Music, "mine.m3u")));
    }

    [Fact]
    public void CreateVideoPlaylistWithoutSubfoldersOrReportsNoneFound()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub/deep");
        fe.Write("left/sub/a.avi");
        fe.Write("left/sub/deep/b.mkv");

        // "no" leaves deep/b.mkv out.
        fe.Run(fe.Down("sub"), "o", VideoPlaylist, "mine", "no");
        Assert.Equal(new[] { "#EXTM3U", "#EXTINF:0,a", fe.Left + "/sub/a.avi" }, File.ReadAllLines(Path.Combine(fe.Movies, "mine.m3u")));

        // With no down press ".." stays selected, which stands for Left itself. Without subfolders
        // it holds no video, so the host reports that and writes no playlist.
        string output = fe.Run("o", VideoPlaylist, "none", "no", "");
        Assert.Contains("[Create video playlist]\n  No video files found!", output);
        Assert.False(File.Exists(Path.Combine(fe.Movies, "none.m3u")));
    }

    [Fact]
    public void AddToAudioPlaylistAppendsAFolderToTheChosenPlaylist()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/sub");
        fe.Write("left/sub/a.mp3");

        string output = fe.Run(fe.Down("sub"), "o", AddToAudioPlaylist, "");
        // The host reports an empty playlist folder by naming it.
        Assert.Contains("[No playlist]\n  There is no playlist in the folder\n  " + fe.Music, output);

        fe.Write("music/list.m3u", "#EXTM3U\n");
        // Here "1" picks the first playlist found, list.m3u.
        fe.Run(fe.Down("sub"), "o", AddToAudioPlaylist, "1");
        // When an item is added to a playlist, the #EXTINF line keeps the file's extension, unlike
        // a created playlist.
        Assert.Equal(new[] { "#EXTM3U", "#EXTINF:0,a.mp3", fe.Left + "/sub/a.mp3" }, File.ReadAllLines(Path.Combine(fe.Music, "list.m3u")));
    }

    [Fact]
    public void AddToVideoPlaylistAppendsAFile()
    {
        Explorer fe = new Explorer();
        fe.Write("left/a.avi");
        fe.Write("movies/list.m3u", "#EXTM3U\n");

        fe.Run(fe.Down("a.avi"), "o", AddToVideoPlaylist, "1");

        Assert.Equal(new[] { "#EXTM3U", "#EXTINF:0,a.avi", fe.Left + "\\a.avi" }, File.ReadAllLines(Path.Combine(fe.Movies, "list.m3u")));
    }

    [Fact]
    public void SelectionModeMarksItemsAndTheMenuWorksOnThem()
    {
        Explorer fe = new Explorer();
        fe.Write("left/a.txt");
        fe.Write("left/b.txt");

        // In selection mode, ok on a.txt marks it with "*", and Copy takes only the marked file.
        // Entry 18 then reads "Disable selection mode".
        string output = fe.Run("o", SelectionMode, fe.Down("a.txt"), "ok", "o", Copy);
        Assert.Contains("* a.txt", output);
        Assert.Contains("18 Disable selection mode\n", output);
        Assert.True(File.Exists(Path.Combine(fe.Right, "a.txt")));
        Assert.False(File.Exists(Path.Combine(fe.Right, "b.txt")));

        // ".." leaves selection mode
        output = fe.Run("o", SelectionMode, "ok", "o", "back");
        // "back" closes the menu, and only the last menu printout is checked for the entry's text.
        Assert.Contains("18 Enable selection mode\n", output.Substring(output.LastIndexOf("[Menu]")));

        output = Explorer.Last(fe.Run("o", SelectAll));
        Assert.Contains("* a.txt", output);
        Assert.Contains("* b.txt", output);
        // Select all marks every file but leaves ".." unmarked.
        Assert.DoesNotContain("* ..", output);

        output = Explorer.Last(fe.Run("o", SelectAll, "o", DisableSelections));
        Assert.DoesNotContain("* ", output);
    }

    [Fact]
    public void EmptyRecycleBinAsksFirst()
    {
        Explorer fe = new Explorer();

        // The empty line takes the default answer of the question.
        string output = fe.Run("o", EmptyRecycleBin, "");

        Assert.Contains("[Confirm]\n  Empty recycle bin?\n  (yes/no, default yes)\n", output);
        Assert.DoesNotContain("Unable to empty", output);
    }

    [Fact]
    public void AFolderBecomesAnImportPathOfEachPluginOnce()
    {
        Explorer fe = new Explorer();
        fe.Folder("left/shows");

        // Every step is in one Run because the plugin stubs keep committed import paths only while
        // the host runs. The second attempt for each plugin must find the path already there.
        string output = fe.Run(fe.Down("shows"), "o", TVSeriesImportPath, "", "o", TVSeriesImportPath, "",
            "o", MovingPicturesImportPath, "", "o", MovingPicturesImportPath, "");

        Assert.Contains("[MP-TVSeries] import path " + fe.Left + "/shows\n[Success]\n  Import path added\n", output);
        Assert.Contains("[MovingPictures] import path " + fe.Left + "/shows\n[Success]\n  Import path added\n", output);
        // Splitting on the phrase gives one more piece than it occurs, so 3 pieces mean both
        // second attempts reported it.
        Assert.Equal(2, output.Split(new[] { "Import path already exists" }, System.StringSplitOptions.None).Length - 1);
    }
}
