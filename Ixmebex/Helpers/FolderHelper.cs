using System;

namespace Ixmebex.Helpers
{
    public static class FolderHelper
    {
        /// <summary>
        /// The public documents folder shared by every user, where the programs keep their common files.
        /// </summary>
        public static string GetPublicFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
        }
    }
}
