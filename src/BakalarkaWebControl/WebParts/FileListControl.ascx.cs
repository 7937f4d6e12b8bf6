/*
 * Lets the user pick a folder from a drop-down and lists that folder's files. On the first load
 * Page_Load fills DDLFolders with the URL of every folder from ExportFolder. The selection handler
 * then passes the selected URL to ExportFiles.GetFiles, and WriteData shows the result as an HTML
 * table in LbObsah. Each step catches its own exceptions and writes the source and message into
 * the label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BakalarkaWebControl
{
    public class FileListControl : UserControl
    {
        protected DropDownList DDLFolders;
        protected Label LbObsah;

        protected string MakeTable(FileInfo[] dataArray)
        {
            string table = "\n<table style=\"width: 600px;\">\n";
            table += "<tr><th>Název</th><th>Velikost</th><th>Změněno</th><th>Změnil</th><th>Verze</th></tr>\n";

            for (int i = 0; i < dataArray.Length; i++)
            {
                table += "<tr>\n";
                // The URL is attribute-encoded and the name HTML-encoded because the table is
                // written to the label as raw markup.
                table += "<td><a href=\"" + HttpUtility.HtmlAttributeEncode(dataArray[i].url) + "\">" + HttpUtility.HtmlEncode(dataArray[i].name) + "</a></td>\n";
                table += "<td>" + dataArray[i].size + " KB</td>\n";
                table += "<td>" + dataArray[i].timeModified.ToShortDateString() + ", " + dataArray[i].timeModified.ToShortTimeString() + "</td>\n";
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].modifiedBy) + "</td>\n";
                table += "<td>" + dataArray[i].version + "</td>\n";
                table += "</tr>\n";
            }
            table += "</table>\n";

            return table;
        }

        protected void WriteData(FileInfo[] fileArray)
        {
            try
            {
                LbObsah.Text = MakeTable(fileArray);
            }
            catch (Exception ex)
            {
                LbObsah.Text = "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }

        protected void FillDDLFolders(FolderInfo[] folderArray)
        {
            try
            {
                for (int i = 0; i < folderArray.Length; i++)
                {
                    // Only the URL is added, so it is both the item text and the value, and the
                    // value is what the selection handler sends to GetFiles.
                    DDLFolders.Items.Add(folderArray[i].url);
                }
            }
            catch (Exception ex)
            {
                LbObsah.Text = "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling the list only outside postbacks relies on the items surviving round trips,
            // and it keeps each URL from being added a second time.
            if (!IsPostBack)
            {
                ExportFolder exportFolder = new ExportFolder();
                FillDDLFolders(exportFolder.GetAllFolders());
            }
        }

        protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ExportFiles exportFiles = new ExportFiles();
                WriteData(exportFiles.GetFiles(DDLFolders.SelectedValue));
            }
            catch (Exception ex)
            {
                LbObsah.Text = "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }
    }
}
