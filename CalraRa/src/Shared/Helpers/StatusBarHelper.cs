/*
 * Singleton that broadcasts translucent status bar requests over the Xamarin.Forms
 * MessagingCenter. Subscribers must register for TranslucentStatusChangeMessage with
 * StatusBarHelper as the sender type and a Boolean argument.
 */
using System;
using Xamarin.Forms;

namespace CalraRa.Shared.Helpers
{
    public class StatusBarHelper
    {
        #region Constants

        public const string TranslucentStatusChangeMessage = "TranslucentStatusChange";

        #endregion

        #region Singleton Definition

        private static readonly StatusBarHelper instance = new StatusBarHelper();

        public static StatusBarHelper Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Protected, so callers go through Instance while subclasses can still construct.
        /// </summary>
        protected StatusBarHelper()
        {
        }

        public void MakeTranslucentStatusBar(Boolean translucent)
        {
            MessagingCenter.Send<StatusBarHelper, Boolean>(this, TranslucentStatusChangeMessage, translucent);
        }
    }
}
