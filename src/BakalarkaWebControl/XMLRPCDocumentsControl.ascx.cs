/*
 * Lists files provided by an XML-RPC server. Page_Load builds a proxy for IBakalarkaSample, takes
 * its endpoint from the XmlRpcServerUrl app setting if that is present, fetches the FInfo array
 * with GetFilesAll and passes it to WriteData. WriteData fills LbObsah with the HTML from
 * MakeTable. Failures during the call or while building the table are shown in the label as source
 * and message.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using CookComputing.XmlRpc;

namespace BakalarkaWebControl
{
    public class XMLRPCDocumentsControl : System.Web.UI.UserControl
    {
        protected Label LbObsah;

        //Stuktura informací o souborech
        public struct FInfo
        {
            /// <summary>
            /// The XML-RPC library matches these public field names against the member names of the
            /// server's structs, so the names must stay as they are.
            /// </summary>
            public string jmeno;
            public string url;
            public int velikost;
            public string vytvoreno;

            public FInfo(string jmeno, string url, int velikost, string vytvoreno)
            {
                this.jmeno = jmeno;
                this.url = url;
                this.velikost = velikost;
                this.vytvoreno = vytvoreno;
            }
        }

        // Rozhraní volání serveru
        [XmlRpcUrl("http://xmlrpc-server.example/xmlrpcserver.ashx")]
        public interface IBakalarkaSample : IXmlRpcProxy
        {
            [XmlRpcMethod("BakalarkaSample.GetFilesAll")]
            FInfo[] GetFilesAll();
        }

        protected string MakeTable(FInfo[] dataArray)
        {
            string table = "\n<table style=\"width: 530px;\">\n";
            table += "<tr><th>Jméno souboru</th><th>Velikost</th><th>Vytvořeno</th></tr>\n";

            for (int i = 0; i < dataArray.Length; i++)
            {
                table += "<tr>\n";
                // Each name links to its URL, which is attribute-encoded for the href while the
                // name is HTML-encoded for the link text.
                table += "<td><a href=\"" + HttpUtility.HtmlAttributeEncode(dataArray[i].url) + "\">" + HttpUtility.HtmlEncode(dataArray[i].jmeno) + "</a></td>\n";
                table += "<td>" + dataArray[i].velikost + " KB</td>\n";
                // vytvoreno is a plain string from the server, shown encoded and not parsed.
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].vytvoreno) + "</td>\n";
                table += "</tr>\n";
            }
            table += "</table>\n";

            return table;
        }

        protected void WriteData(FInfo[] data)
        {
            try
            {
                LbObsah.Text = MakeTable(data);
            }
            catch (Exception ex)
            {
                LbObsah.Text = "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            IBakalarkaSample proxy = XmlRpcProxyGen.Create<IBakalarkaSample>();
            // If the setting is missing, the proxy keeps the default URL from the attribute.
            if (System.Configuration.ConfigurationManager.AppSettings["XmlRpcServerUrl"] != null)
            { proxy.Url = System.Configuration.ConfigurationManager.AppSettings["XmlRpcServerUrl"]; }
            try
            {
                WriteData(proxy.GetFilesAll());
            }
            catch (Exception ex)
            {
                LbObsah.Text = "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }
    }
}
