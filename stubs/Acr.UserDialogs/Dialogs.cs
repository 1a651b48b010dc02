// Stand-in for Acr.UserDialogs: records the dialogs shown and answers confirms and action sheets as a test set them.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace StandIn
{
    public static class Dialogs
    {
        internal static readonly object Sync = new object();

        /// <summary>Every alert message shown (Alert, AlertAsync), in order.</summary>
        public static List<string> Alerts { get; } = new List<string>();
        /// <summary>Every toast message shown, in order.</summary>
        public static List<string> Toasts { get; } = new List<string>();
        /// <summary>Every loading title shown (null when none was given), in order.</summary>
        public static List<string> Loadings { get; } = new List<string>();
        /// <summary>Answers for the next ConfirmAsync calls; false when empty.</summary>
        public static Queue<bool> ConfirmAnswers { get; } = new Queue<bool>();
        /// <summary>Answers (button texts) for the next ActionSheetAsync calls; the cancel text when empty.</summary>
        public static Queue<string> ActionAnswers { get; } = new Queue<string>();

        public static void Reset()
        {
            lock (Sync)
            {
                Alerts.Clear();
                Toasts.Clear();
                Loadings.Clear();
                ConfirmAnswers.Clear();
                ActionAnswers.Clear();
            }
        }
    }

    internal class DialogsImpl : IUserDialogs
    {
        class Nothing : IDisposable
        {
            public void Dispose() { }
        }

        static IDisposable Record(List<string> list, string message)
        {
            lock (Dialogs.Sync)
                list.Add(message);
            return new Nothing();
        }

        public IDisposable Alert(string message, string title = null, string okText = null) => Record(Dialogs.Alerts, message);

        public IDisposable Alert(AlertConfig config) => Record(Dialogs.Alerts, config.Message);

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Record(Dialogs.Alerts, message);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            lock (Dialogs.Sync)
                return Task.FromResult(Dialogs.ConfirmAnswers.Count > 0 && Dialogs.ConfirmAnswers.Dequeue());
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            lock (Dialogs.Sync)
                return Task.FromResult(Dialogs.ActionAnswers.Count > 0 ? Dialogs.ActionAnswers.Dequeue() : cancel);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            lock (Dialogs.Sync)
                Dialogs.Loadings.Add(title);
        }

        public void HideLoading()
        {
        }

        public IDisposable Toast(ToastConfig cfg) => Record(Dialogs.Toasts, cfg.Message);
    }
}
