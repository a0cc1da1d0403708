/*
 * Keeps the number of live sessions in application state. The count starts at zero, goes up on
 * each new session and goes down when a session ends. Default reads it for display.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace OnlineUserInAsp
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            Application["OnlineUsers"] = 0;
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            // The lock makes the read, add and write one step across concurrent requests, so two
            // sessions starting together cannot both store the same value.
            Application.Lock();
            Application["OnlineUsers"] = (int)Application["OnlineUsers"] + 1;
            Application.UnLock();
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {

        }

        protected void Application_Error(Object sender, EventArgs e)
        {

        }

        protected void Session_End(Object sender, EventArgs e)
        {
            // Raised on session timeout or on Session.Abandon, such as from LogOut.
            Application.Lock();
            Application["OnlineUsers"] = (int)Application["OnlineUsers"] - 1;
            Application.UnLock();
        }

        protected void Application_End(Object sender, EventArgs e)
        {

        }  
    }
}
