/*
 * Value type holding one folder row: its name, the parent folder's name, its direct file count and
 * its URL.
 */
namespace BakalarkaWebControl
{
    public struct FolderInfo
    {
        public string name;
        public string parentFolder;
        public int numOfFile;
        public string url;

        public FolderInfo(string name, string parentFolder, int numOfFile, string url)
        {
            this.name=name;
            this.parentFolder=parentFolder;
            this.numOfFile=numOfFile;
            this.url = url;
        }
    }
}
