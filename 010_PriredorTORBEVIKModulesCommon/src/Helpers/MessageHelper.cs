/*
 * Shows error messages to the user in modal ExceptionDialog windows, blocking until each one
 * closes. The exception overloads build a detail text and a short description that names the
 * exception type. The text overloads pass the caller's strings through with empty details.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.ExceptionView;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.DefaultDialog;

namespace Priredor.TORBEVIK.Modules.Common.Helpers
{
    public static class MessageHelper
    {
        /// <summary>
        /// Shows a standard error message
        /// </summary>
        /// <param name="parrent"></param>
        /// <param name="caption"></param>
        /// <param name="header"></param>
        /// <param name="e"></param>
        public static void ShowError(Window parrent, string caption, string header, Exception e)
        {
            ShowError(caption, header, e);
        }

        /// <summary>
        /// Shows a standard error message
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="header"></param>
        /// <param name="e"></param>
        public static void ShowError(string caption, string header, Exception e)
        {
            string shortDesc = "";
            string details = "";
            string exTypeS = "";

            if (e != null)
            {
                // InnerException is appended through its ToString, which includes its type,
                // message and stack trace; a null inner exception leaves the label empty.
                details = details + "Message: " + e.Message + "\n";
                details = details + "Source: " + e.Source + "\n";
                details = details + "Inner exception: " + e.InnerException + "\n";
                details = details + "Stack trace: " + e.StackTrace + "\n";
                details = details + "Target site: " + e.TargetSite + "\n";

                exTypeS = e.GetType().ToString();
                // For an InvalidOperationException this reads "The program failed because of an
                // System.InvalidOperationException. ...".
                shortDesc = string.Format("The program failed because of an {0}. Please try again or call the helpdesk if the issue persists",
                    exTypeS);
            }
            else
            {
                shortDesc = "The program caught an unknown error. Please try again or call the helpdesk if the issue persists";
            }

            ExceptionDialog ed = new ExceptionDialog();

            ed.cap = caption;
            ed.desc = header;
            ed.details = details;
            // The short description is shown through the dialog's longDesc field, while the header
            // goes to desc.
            ed.longDesc = shortDesc;

            ed.ShowDialog();
        }

        /// <summary>
        /// Shows the caller's own texts with no exception details.
        /// </summary>
        public static void ShowError(string messageText, string caption, string longDesc)
        {
            ExceptionDialog ed = new ExceptionDialog();

            ed.cap = caption;
            ed.desc = messageText;
            ed.details ="";
            ed.longDesc = longDesc;

            ed.ShowDialog();
        }

        public static void ShowError(string messageText, string caption)
        {
            ExceptionDialog ed = new ExceptionDialog();

            ed.cap = caption;
            // The caption fills both the title and the header, and the message text becomes the
            // long description.
            ed.desc = caption;
            ed.details = "";
            ed.longDesc = messageText;

            ed.ShowDialog();
        }
    }//class
}//ns
