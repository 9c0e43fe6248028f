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
        /// <param name="parent"></param>
        /// <param name="caption"></param>
        /// <param name="header"></param>
        /// <param name="e"></param>
        public static void ShowError(Window parent, string caption, string header, Exception e)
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
            string exceptionType = "";

            if (e != null)
            {
                // InnerException is appended through its ToString, which includes its type,
                // message and stack trace; a null inner exception leaves the label empty.
                details = details + "Message: " + e.Message + "\n";
                details = details + "Source: " + e.Source + "\n";
                details = details + "Inner exception: " + e.InnerException + "\n";
                details = details + "Stack trace: " + e.StackTrace + "\n";
                details = details + "Target site: " + e.TargetSite + "\n";

                exceptionType = e.GetType().ToString();
                // For an InvalidOperationException this reads "The program failed because of an
                // System.InvalidOperationException. ...".
                shortDesc = string.Format("The program failed because of an {0}. Please try again or call the helpdesk if the issue persists",
                    exceptionType);
            }
            else
            {
                shortDesc = "The program caught an unknown error. Please try again or call the helpdesk if the issue persists";
            }

            ExceptionDialog dialog = new ExceptionDialog();

            dialog.cap = caption;
            dialog.desc = header;
            dialog.details = details;
            // The short description is shown through the dialog's longDesc field, while the header
            // goes to desc.
            dialog.longDesc = shortDesc;

            dialog.ShowDialog();
        }

        /// <summary>
        /// Shows the caller's own texts with no exception details.
        /// </summary>
        public static void ShowError(string messageText, string caption, string longDesc)
        {
            ExceptionDialog dialog = new ExceptionDialog();

            dialog.cap = caption;
            dialog.desc = messageText;
            dialog.details ="";
            dialog.longDesc = longDesc;

            dialog.ShowDialog();
        }

        public static void ShowError(string messageText, string caption)
        {
            ExceptionDialog dialog = new ExceptionDialog();

            dialog.cap = caption;
            // The caption fills both the title and the header, and the message text becomes the
            // long description.
            dialog.desc = caption;
            dialog.details = "";
            dialog.longDesc = messageText;

            dialog.ShowDialog();
        }
    }//class
}//ns
