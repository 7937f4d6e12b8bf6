/*
 * Web part that embeds xmlrpcemployeescontrol.ascx. CreateChildControls loads the control from
 * ~/usercontrols/ and adds it as a child, and its finally block always calls
 * base.CreateChildControls. RenderContents renders the children and then writes any failure text
 * stored in _exceptions. Each method records a failure and rethrows it, and the finally blocks
 * still run, so the recorded text is output even when a step fails.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;

namespace BakalarkaWebControl
{
    public class XMLRPCEmployees : Microsoft.SharePoint.WebPartPages.WebPart
    {
        #region Atributty

        private string _exceptions = String.Empty;
        protected string UserControlPath = "~/usercontrols/";
        protected string UserControlFileName = "xmlrpcemployeescontrol.ascx";
        private Control _control;

        #endregion

        #region Metody

        #region Metody částí stránek (WebPart metody)
        protected override void CreateChildControls()
        {
            try
            {
                // The control path is the fixed folder plus the file name, so loading succeeds
                // only if the control exists at ~/usercontrols/xmlrpcemployeescontrol.ascx.
                _control = Page.LoadControl(UserControlPath + UserControlFileName);
                Controls.Add(_control);
            }
            catch (Exception ex)
            {
                _exceptions += "CreateChildControls_Exception: " + ex.Message;
                throw;
            }
            finally
            {
                base.CreateChildControls();
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            try
            {
                base.RenderContents(writer);
            }
            catch (Exception ex)
            {
                _exceptions += "RenderContent_Exception: " + ex;
                throw;
            }
            finally
            {
                if (_exceptions.Length > 0)
                { writer.WriteLine(_exceptions); }
            }
        }
        #endregion
        #endregion
    }
}
