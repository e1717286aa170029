// Stand-in for Mono.Data.Sqlite, which ships with Xamarin.Android's framework and no registry
// serves: only the member the app calls.
using System.IO;

namespace Mono.Data.Sqlite
{
    public static class SqliteConnection
    {
        /// <summary>
        /// Creates an empty database file, replacing a file of that name.
        /// </summary>
        public static void CreateFile(string databaseFileName)
        {
            File.Create(databaseFileName).Dispose();
        }
    }
}
