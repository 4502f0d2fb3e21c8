/*
 * Makes a new randomly named directory under the system temp folder and returns its path.
 */
using System;
using System.IO;

static class TempFolder
{
    public static string Create()
    {
        string path = Path.Combine(Path.GetTempPath(), "backup-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }
}
