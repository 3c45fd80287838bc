using System;
using System.Diagnostics;
using System.IO;

namespace GeoShared
{
    /// <summary>Launches an executable from the application folder if it exists there.</summary>
    public static class AppLauncher
    {
        public static bool Start(string exeName)
        {
            string yol = Path.Combine(AppContext.BaseDirectory, exeName);
            // A missing file returns false with nothing started; errors from Process.Start itself
            // still propagate.
            if (!File.Exists(yol)) return false;
            Process.Start(new ProcessStartInfo(yol) { UseShellExecute = true, WorkingDirectory = AppContext.BaseDirectory });
            return true;
        }
    }
}
