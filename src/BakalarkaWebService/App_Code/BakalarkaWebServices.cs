/*
 * Exposes document operations as SOAP web methods: uploading a file, listing folders, listing a
 * folder's files and searching files by name. Each method creates a new helper object per request
 * and returns its result unchanged, so no state is kept between calls.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using BakalarkaWebControl;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace BakalarkaWebService
{
    /// <summary>
    /// This namespace qualifies the SOAP messages and the generated WSDL, so changing it breaks
    /// proxies that existing clients have generated.
    /// </summary>
    [WebService(Namespace = "http://documents.example/webservices")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class BakalarkaSample : System.Web.Services.WebService
    {
        [WebMethod]
        public string UploadDocument(string fileName, byte[] fileContents, string destinationPath)
        {
            ImportFiles upload = new ImportFiles();
            return upload.UploadFile(fileName, fileContents, destinationPath);
        }

        [WebMethod]
        public FolderInfo[] GetFolders()
        {
            ExportFolder export = new ExportFolder();
            return export.GetAllFolders();
        }

        [WebMethod]
        public FileInfo[] GetFiles(String folderPath)
        {
            ExportFiles export = new ExportFiles();
            return export.GetFiles(folderPath);
        }

        [WebMethod]
        public FileInfo[] SearchDocumentByName(String docName)
        {
            // Uses the same helper type as GetFiles but passes a document name instead of a folder
            // path.
            ExportFiles export = new ExportFiles();
            return export.SearchDocument(docName);
        }
    }
}
