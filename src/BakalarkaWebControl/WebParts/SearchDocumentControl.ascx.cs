/*
 * Searches documents by name. The search button passes the text box content to
 * ExportFiles.SearchDocument, and WriteData shows the matches in LbObsah. An empty result shows a
 * not-found message instead of an empty table, and errors while building the table are written
 * into the label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;

namespace BakalarkaWebControl.WebParts
{
    public class SearchDocumentControl : UserControl
    {
        protected TextBox TBFileName;
        protected Button BtnSearch;
        protected Label LbObsah;

        protected string MakeTable(FileInfo[] dataArray)
        {
            string table = "\n<table style=\"width: 600px;\">\n";
            // There is no version column, since SearchDocument sets the version of every result to
            // 1.
            table += "<tr><th>Název</th><th>Velikost</th><th>Změněno</th><th>Změnil</th></tr>\n";

            for (int i = 0; i < dataArray.Length; i++)
            {
                table += "<tr>\n";
                table += "<td><a href=\"" + HttpUtility.HtmlAttributeEncode(dataArray[i].url) + "\">" + HttpUtility.HtmlEncode(dataArray[i].name) + "</a></td>\n";
                table += "<td>" + dataArray[i].size + " KB</td>\n";
                table += "<td>" + dataArray[i].timeModified.ToShortDateString() + ", " + dataArray[i].timeModified.ToShortTimeString() + "</td>\n";
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].modifiedBy) + "</td>\n";
                table += "</tr>\n";
            }
            table += "</table>\n";

            return table;
        }

        protected void WriteData(FileInfo[] fileArray)
        {
            // Zero matches take the else branch, so the label shows a message rather than a table
            // with only a header.
            if (fileArray.Length > 0)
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
            else
            {
                LbObsah.Text = "Nebyl nalezen žádný soubor s požadovaným názvem";
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void BtnSearch_Click(object sender, EventArgs e)
        {
            // A new ExportFiles per click keeps earlier searches out of the result, because that
            // class accumulates entries per instance.
            ExportFiles exportFiles = new ExportFiles();
            WriteData(exportFiles.SearchDocument(TBFileName.Text));
        }
    }
}
