using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the built host as a player would: a command script on standard input and a save folder,
/// returning what it printed.
/// </summary>
public static class HostRun
{
    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "slice-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static string Play(string script, string saveFolder = null)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--save");
        start.ArgumentList.Add(saveFolder ?? NewSaveFolder());
        using (Process host = Process.Start(start))
        {
            host.StandardInput.Write(script.Replace("; ", "\n") + "\nquit\n");
            host.StandardInput.Close();
            host.ErrorDataReceived += (sender, e) => { };
            host.BeginErrorReadLine();
            string output = host.StandardOutput.ReadToEnd();
            if (!host.WaitForExit(300000))
            {
                host.Kill();
            }
            return output;
        }
    }

    /// <summary>
    /// Each screen with what the host printed since the screen before it.
    /// </summary>
    public static string[] Screens(string output)
    {
        List<string> screens = new List<string>();
        string since = "";
        foreach (string block in Regex.Split(output.Replace("\r", ""), "(?m)^(?=> )"))
        {
            since += block;
            if (block.StartsWith("> screen"))
            {
                screens.Add(since);
                since = "";
            }
        }
        return screens.ToArray();
    }
}
