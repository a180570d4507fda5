// Stand-in: where the phone keeps the app's isolated storage. Here it is a folder on disk, named
// by the BUDGETBOX_ISOSTORE environment variable, else "isostore" in the current directory.
using System;
using System.IO;

namespace PhoneHost
{
    public static class IsolatedStorageFolder
    {
        public static string PathOf(string fileName)
        {
            string folder = Environment.GetEnvironmentVariable("BUDGETBOX_ISOSTORE");
            if (string.IsNullOrEmpty(folder))
            {
                folder = "isostore";
            }
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }
    }
}
