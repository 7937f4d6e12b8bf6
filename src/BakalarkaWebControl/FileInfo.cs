/*
 * Value type that carries one file row from the export classes to the table builders of the
 * controls.
 */
using System;

namespace BakalarkaWebControl
{
    public struct FileInfo
    {
        public string name;
        public DateTime timeModified;
        public string modifiedBy;
        /// <summary>
        /// Size in whole KB, already divided by whoever creates the value.
        /// </summary>
        public int size;
        public int version;
        public string url;

        public FileInfo(string name, DateTime timeModified, string modifiedBy, int size, int version, string url)
        {
            this.name = name;
            this.timeModified = timeModified;
            this.modifiedBy = modifiedBy;
            this.size = size;
            this.version = version;
            this.url = url;
        }
    }

}
