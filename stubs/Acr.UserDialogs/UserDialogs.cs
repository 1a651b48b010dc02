// Stand-in for Acr.UserDialogs: the dialog types the app calls; the dialogs go to StandIn.Dialogs.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        /// <summary>
        /// Always the recording StandIn.DialogsImpl here, whereas Acr.UserDialogs gives the
        /// platform's real dialog implementation.
        /// </summary>
        public static IUserDialogs Instance { get; } = new StandIn.DialogsImpl();
    }

    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Alert(AlertConfig config);
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IDisposable Toast(ToastConfig cfg);
    }

    public enum MaskType
    {
        Clear,
        Black,
        Gradient
    }

    public class AlertConfig
    {
        internal string Message;

        public AlertConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }
    }

    public class ToastConfig
    {
        internal string Message;

        public ToastConfig(string message)
        {
            Message = message;
        }

        public TimeSpan Duration { get; set; }
        public System.Drawing.Color? MessageTextColor { get; set; }
        public System.Drawing.Color? BackgroundColor { get; set; }
    }
}
