/*
 * Starts the built host as a separate dotnet process, writes the commands to its standard input
 * and returns everything it printed. Each test instance points the saved data at its own temporary
 * folder through XDG_DATA_HOME, so one start can read what an earlier start saved, and Dispose
 * deletes that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The program as its users start it: typed commands on standard input, saved data in the user's
// data folder.
public class StartTests : IDisposable
{
    /// <summary>
    /// A new Guid per instance keeps one test's saves out of another's.
    /// </summary>
    readonly string home = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));

    string Start(string commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["XDG_DATA_HOME"] = home;
        using var process = Process.Start(info);
        process.StandardInput.Write(commands);
        // Closing input ends the command stream. Output is read to the end before WaitForExit, so
        // a full output pipe cannot stall the child.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    public void Dispose()
    {
        if (Directory.Exists(home)) Directory.Delete(home, true);
    }

    [Fact]
    public void J24_TheNextStartReadsWhatThisOneSaved()
    {
        // The first start offers only Play; after 12 seconds in scene 1 the run has been saved,
        // and the second start, with the same folder, offers all six menu buttons.
        string first = Start("wait 1\nlook\nclick Play\nwait 12\nlook\n");
        Assert.Contains("buttons: Play\n", first);
        Assert.Contains("scene 1", first);
        string second = Start("wait 1\nlook\n");
        Assert.Contains("buttons: Play, Story, Rate, Leaderboard, Shop, Setting", second);
    }
}
