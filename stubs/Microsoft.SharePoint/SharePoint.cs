// Stand-in for SharePoint's server object model (Microsoft.SharePoint.dll), not the product itself:
// only the members that this project calls. A site collection is a folder on disk, named by the appSetting
// SPSiteFolder (relative to the application's base directory). Each folder in it is a web, each folder of a
// web a document library, deeper folders are folders and files are files. A missing folder reads as empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public enum SPListTemplateType { DocumentLibrary = 101 }

    public class SPContext
    {
        public static SPContext Current { get { return new SPContext(); } }

        public SPSite Site { get { return new SPSite(HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority)); } }
    }

    public class SPSite : IDisposable
    {
        private readonly Uri uri;

        public SPSite(string requestUrl) { uri = new Uri(requestUrl); }

        public string Url { get { return uri.GetLeftPart(UriPartial.Authority); } }

        public SPWebCollection AllWebs { get { return new SPWebCollection(); } }

        public SPWeb OpenWeb() { return new SPWeb(uri.AbsolutePath.Trim('/')); }

        // Náhrada nedrží nespravované prostředky, které by SharePoint uvolnil
        public void Dispose() { }
    }

    public class SPWebCollection
    {
        public SPWeb this[string name] { get { return new SPWeb(name); } }
    }

    public class SPWeb : IDisposable
    {
        internal readonly string Name;

        internal SPWeb(string name) { Name = name; }

        internal string Path
        {
            get { return System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["SPSiteFolder"], Name)); }
        }

        public SPListCollection Lists { get { return new SPListCollection(this); } }

        public SPFolder GetFolder(string strUrl) { return new SPFolder(this, strUrl.Trim('/')); }

        public void Dispose() { }

        // Soubory knihoven webu, jejichž název obsahuje hledaný text, ve sloupcích ViewFields
        public DataTable GetSiteData(SPSiteDataQuery query)
        {
            // Only the text of the first Value element in Query is used, matched whatever the CAML
            // operator around it, and Lists is ignored, whereas SharePoint evaluates the whole
            // CAML Where clause and searches only the lists that Lists names.
            string text = XElement.Parse(query.Query).Descendants("Value").First().Value;
            DataTable table = new DataTable();
            foreach (XElement field in XElement.Parse("<r>" + query.ViewFields + "</r>").Elements("FieldRef"))
            { table.Columns.Add((string)field.Attribute("Name")); }

            int id = 0;
            foreach (SPList list in Lists)
            {
                foreach (string path in Directory.GetFiles(list.RootFolder.Path, "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal))
                {
                    SPFile file = new SPFile(this, path);
                    if (file.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0) { continue; }
                    // The number before ";#" is a running count of matches starting at 1, not a
                    // list item ID as SharePoint gives, and Editor is the account running the
                    // process.
                    id++;
                    Dictionary<string, string> values = new Dictionary<string, string>
                    {
                        { "FileLeafRef", id + ";#" + file.Name },
                        { "FileRef", id + ";#" + file.ServerRelativeUrl.TrimStart('/') },
                        { "Editor", id + ";#" + Environment.UserName },
                        { "Modified", file.TimeLastModified.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "FileSizeDisplay", file.Length.ToString() }
                    };
                    DataRow row = table.NewRow();
                    foreach (DataColumn column in table.Columns) { row[column] = values[column.ColumnName]; }
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        internal static IEnumerable<string> Entries(string path, bool folders)
        {
            if (!Directory.Exists(path)) { return new string[0]; }
            return (folders ? Directory.GetDirectories(path) : Directory.GetFiles(path)).OrderBy(p => p, StringComparer.Ordinal);
        }
    }

    public class SPSiteDataQuery
    {
        public string ViewFields { get; set; }
        public string Lists { get; set; }
        public string Query { get; set; }
    }

    public class SPListCollection : IEnumerable
    {
        private readonly SPWeb web;

        internal SPListCollection(SPWeb web) { this.web = web; }

        public IEnumerator GetEnumerator()
        {
            return SPWeb.Entries(web.Path, true).Select(p => new SPList(web, System.IO.Path.GetFileName(p))).GetEnumerator();
        }
    }

    public class SPList
    {
        private readonly SPWeb web;

        internal SPList(SPWeb web, string title) { this.web = web; Title = title; }

        public string Title { get; private set; }

        /// <summary>
        /// Every list reports DocumentLibrary, whereas SharePoint gives each list its own template
        /// type.
        /// </summary>
        public SPListTemplateType BaseTemplate { get { return SPListTemplateType.DocumentLibrary; } }

        public SPFolder RootFolder { get { return web.GetFolder(Title); } }
    }

    public class SPFolder
    {
        internal readonly SPWeb Web;

        internal SPFolder(SPWeb web, string url) { Web = web; Url = url; }

        public string Url { get; private set; }

        public string Name { get { return Url.Substring(Url.LastIndexOf('/') + 1); } }

        public SPFolder ParentFolder { get { return new SPFolder(Web, Url.Substring(0, Math.Max(Url.LastIndexOf('/'), 0))); } }

        public SPFileCollection Files { get { return new SPFileCollection(this); } }

        public SPFolderCollection SubFolders { get { return new SPFolderCollection(this); } }

        internal string Path { get { return System.IO.Path.Combine(Web.Path, Url); } }
    }

    public class SPFolderCollection : IEnumerable
    {
        private readonly SPFolder folder;

        internal SPFolderCollection(SPFolder folder) { this.folder = folder; }

        public int Count { get { return SPWeb.Entries(folder.Path, true).Count(); } }

        public IEnumerator GetEnumerator()
        {
            return SPWeb.Entries(folder.Path, true).Select(p => folder.Web.GetFolder(folder.Url + "/" + System.IO.Path.GetFileName(p))).GetEnumerator();
        }
    }

    public class SPFileCollection : IEnumerable
    {
        private readonly SPFolder folder;

        internal SPFileCollection(SPFolder folder) { this.folder = folder; }

        public int Count { get { return SPWeb.Entries(folder.Path, false).Count(); } }

        public IEnumerator GetEnumerator() { return SPWeb.Entries(folder.Path, false).Select(p => new SPFile(folder.Web, p)).GetEnumerator(); }

        // Jako SharePoint: existující soubor ani chybějící složku nepřepíše, vyhodí výjimku
        public SPFile Add(string urlOfFile, byte[] file)
        {
            string path = System.IO.Path.Combine(folder.Path, urlOfFile);
            using (FileStream stream = new FileStream(path, FileMode.CreateNew)) { stream.Write(file, 0, file.Length); }
            return new SPFile(folder.Web, path);
        }
    }

    public class SPFile
    {
        private readonly SPWeb web;
        private readonly System.IO.FileInfo info;

        internal SPFile(SPWeb web, string path) { this.web = web; info = new System.IO.FileInfo(path); }

        public string Name { get { return info.Name; } }

        public long Length { get { return info.Length; } }

        public DateTime TimeLastModified { get { return info.LastWriteTime; } }

        // Náhrada nevede historii verzí
        public int MajorVersion { get { return 1; } }

        public string ServerRelativeUrl
        {
            get { return "/" + (web.Name + "/" + info.FullName.Substring(web.Path.Length).TrimStart('/')).TrimStart('/'); }
        }
    }
}

namespace Microsoft.SharePoint.WebPartPages
{
    // Mono's WebPart.Direction throws NotImplementedException while a web part renders
    public class WebPart : System.Web.UI.WebControls.WebParts.WebPart
    {
        public override System.Web.UI.WebControls.ContentDirection Direction
        {
            get { return System.Web.UI.WebControls.ContentDirection.NotSet; }
            set { }
        }
    }
}

namespace Microsoft.SharePoint.WebControls
{
    /// <summary>
    /// Both classes are empty here and have none of the members of the SharePoint classes with
    /// these names.
    /// </summary>
    public class SPControl { }
}

namespace Microsoft.SharePoint.Utilities
{
    public class SPUtility { }
}
