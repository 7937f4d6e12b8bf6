/*
 * Shows an employee table fetched from an XML-RPC server. Page_Load creates a client proxy from
 * IBakalarkaSample, points it at the XmlRpcServerUrl app setting when one exists, calls
 * GetEmployeesAll and hands the EInfo array to WriteData. WriteData puts the HTML from MakeTable
 * into LbObsah. Failures in the connection or the call, and errors while building the table, all
 * end up in the label as source and message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using CookComputing.XmlRpc;

namespace BakalarkaWebControl
{
    public class XMLRPCEmployeesControl : System.Web.UI.UserControl
    {
        protected Label LbObsah;

        //Struktura informací o zaměstnancích
        public struct EInfo
        {
            /// <summary>
            /// The XML-RPC library maps the members of the server's response structs onto these
            /// public fields by name, so renaming a field breaks that mapping.
            /// </summary>
            public string jmeno;
            public string prijmeni;
            public int id;
            public string oddeleni;
            public string funkce;

            public EInfo(string jmeno, string prijmeni, int id, string oddeleni, string funkce)
            {
                this.jmeno = jmeno;
                this.prijmeni = prijmeni;
                this.id = id;
                this.oddeleni = oddeleni;
                this.funkce = funkce;
            }
        }

        // Rozhraní volání serveru
        [XmlRpcUrl("http://xmlrpc-server.example/xmlrpcserver.ashx")]
        public interface IBakalarkaSample : IXmlRpcProxy
        {
            /// <summary>
            /// The attribute gives the remote method name, and the XmlRpcUrl on the interface is
            /// only the default endpoint that Page_Load may replace.
            /// </summary>
            [XmlRpcMethod("BakalarkaSample.GetEmployeesAll")]
            EInfo[] GetEmployeesAll();
        }

        protected string MakeTable(EInfo[] dataArray)
        {
            string table = "\n<table style=\"width: 530px;\">\n";
            table += "<tr><th>Příjmení</th><th>Jméno</th><th>Oddělení</th><th>ID</th></tr>\n";

            for (int i = 0; i < dataArray.Length; i++)
            {
                table += "<tr>\n";
                // Text fields are HTML-encoded because the label receives raw markup; funkce is
                // received but not shown.
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].prijmeni) + "</td>\n";
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].jmeno) + "</td>\n";
                table += "<td>" + HttpUtility.HtmlEncode(dataArray[i].oddeleni) + "</td>\n";
                table += "<td>" + dataArray[i].id + "</td>\n";
                table += "</tr>\n";
            }
            table += "</table>\n";

            return table;
        }

        protected void WriteData(EInfo[] data)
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
            // Without the setting, the URL from the interface attribute stays in effect.
            if (System.Configuration.ConfigurationManager.AppSettings["XmlRpcServerUrl"] != null)
            { proxy.Url = System.Configuration.ConfigurationManager.AppSettings["XmlRpcServerUrl"]; }
            try
            {
                WriteData(proxy.GetEmployeesAll());
            }
            catch (Exception ex)
            {
                LbObsah.Text = "Chyba: " + ex.Source + " - " + ex.Message;
            }
        }
    }
}
