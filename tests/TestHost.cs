using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared set-up for the tests: a fresh data folder per run, with the prefs a logged-in user leaves.
public static class TestHost
{
    /// <summary>
    /// Set-up runs once per process. The assembly turns off parallel tests, so the flag is read and
    /// set without a lock.
    /// </summary>
    private static bool s_ready;

    public static void Init()
    {
        if (s_ready)
        {
            return;
        }
        s_ready = true;
        // The process id in the name gives each run its own data folder.
        string root = Path.Combine(Path.GetTempPath(), "weddinghall-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        Directory.CreateDirectory(root);
        Application.persistentDataPath = root;
        PlayerPrefs.SetString("usernick", "tester");
        PlayerPrefs.SetInt("userpublic", 1);
        PlayerPrefs.SetString("token", "tok-123");
        PlayerPrefs.SetString("uptoken", "up-456");
    }
}
