/*
 * Fills the home page labels on each load with the live session count from application state, the
 * caller's address, daily visit totals from StateSite.GetState, and the browser name and platform.
 * Values taken from the request are HTML-encoded before display.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace OnlineUserInAsp
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            lblOnline.Text = Application["OnlineUsers"] + " نفر";
            lblIP.Text= HttpUtility.HtmlEncode(GetUser_IP());
            // The content page's Load runs before its master's, so the SeeSite call for this
            // request has not run yet and the counts do not include it. GetState returns one row:
            // All is the total over every day, Now is today and Last is yesterday. A day with no
            // row gives DBNull, which prints as an empty string before the suffix.
            DataSet ds = StateSite.GetState();
            lblSeeAll.Text = ds.Tables[0].Rows[0]["All"] + " نفر";
            lblSeeLast.Text = ds.Tables[0].Rows[0]["Last"] + " نفر";
            lblSeeNow.Text = ds.Tables[0].Rows[0]["Now"] + " نفر";
            var browser = Request.Browser;
            lblBrowser.Text = HttpUtility.HtmlEncode(browser.Browser);
            lblWindows.Text = HttpUtility.HtmlEncode(browser.Platform);


        }
        protected string GetUser_IP()
        {
            // Uses the forwarded-for header if present, which may hold a comma-separated list of
            // addresses. Otherwise it uses the direct peer address.
            string ipList = string.Empty;
            if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
            {
                ipList = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            }
            else if (HttpContext.Current.Request.UserHostAddress.Length != 0)
            {
                ipList = HttpContext.Current.Request.UserHostAddress;
            }
            return ipList;
        }
    }
}
