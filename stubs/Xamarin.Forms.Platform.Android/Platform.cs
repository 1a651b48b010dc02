// Stand-in for Xamarin.Forms.Platform.Android's Platform: the app's modal stack and the Appearing/Disappearing the renderers send.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Holds what a screen would show: the app's MainPage, and over it the modal pages. Whenever
    /// that changes (MainPage set, a modal pushed or popped, a NavigationPage or TabbedPage page
    /// changed, a FlyoutPage detail changed) the pages that left the screen get SendDisappearing
    /// and the pages that came on it get IsPlatformEnabled and SendAppearing, as the Android
    /// renderers do.
    /// </summary>
    sealed class Platform : INavigation
    {
        readonly Application application;
        readonly List<Page> modals = new List<Page>();
        readonly HashSet<Page> watched = new HashSet<Page>();
        List<Page> shown = new List<Page>();
        Page root;
        bool refreshing, again;

        public Platform(Application application)
        {
            this.application = application;
            root = application.MainPage;
            application.NavigationProxy.Inner = this;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage))
                    return;
                lock (modals)
                {
                    // A new MainPage takes the whole screen; the modal pages go with the old one.
                    root = application.MainPage;
                    modals.Clear();
                }
                application.NavigationProxy.Inner = this;
                Refresh();
            };
        }

        /// <summary>The pages on the screen, outermost first.</summary>
        List<Page> Shown()
        {
            var pages = new List<Page>();
            lock (modals)
                Add(modals.Count > 0 ? modals[modals.Count - 1] : root, pages);
            return pages;
        }

        static void Add(Page page, List<Page> pages)
        {
            if (page == null)
                return;
            pages.Add(page);
            if (page is FlyoutPage flyoutPage)
            {
                Add(flyoutPage.Flyout, pages);
                Add(flyoutPage.Detail, pages);
            }
            else if (page is IPageContainer<Page> container)
                Add(container.CurrentPage, pages);
        }

        public void Refresh()
        {
            lock (watched)
            {
                // A page's Appearing may navigate again; that change is handled after this one.
                if (refreshing)
                {
                    again = true;
                    return;
                }
                refreshing = true;
                try
                {
                    do
                    {
                        again = false;
                        var now = Shown();
                        foreach (var page in shown.AsEnumerable().Reverse().Where(p => !now.Contains(p)).ToList())
                            page.SendDisappearing();
                        shown = now;
                        foreach (var page in now)
                        {
                            if (page is FlyoutPage || page is IPageContainer<Page>)
                                if (watched.Add(page))
                                    page.PropertyChanged += ContainerChanged;
                            // A page on the screen has its renderer, as on a phone.
                            page.IsPlatformEnabled = true;
                            page.SendAppearing();
                        }
                    } while (again);
                }
                finally
                {
                    refreshing = false;
                }
            }
        }

        void ContainerChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPage" || e.PropertyName == nameof(FlyoutPage.Detail) || e.PropertyName == nameof(FlyoutPage.Flyout))
                Refresh();
        }

        /// <summary>The innermost page shown: the top modal page, or MainPage, through its containers.</summary>
        internal Page CurrentPage
        {
            get
            {
                Page page;
                lock (modals)
                    page = modals.Count > 0 ? modals[modals.Count - 1] : root;
                while (true)
                {
                    if (page is FlyoutPage flyoutPage)
                        page = flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail;
                    else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                        page = container.CurrentPage;
                    else
                        return page;
                }
            }
        }

        public IReadOnlyList<Page> ModalStack
        {
            get
            {
                lock (modals)
                    return modals.ToList();
            }
        }

        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public Task PushModalAsync(Page modal)
        {
            return PushModalAsync(modal, true);
        }

        public Task PushModalAsync(Page modal, bool animated)
        {
            lock (modals)
                modals.Add(modal);
            Refresh();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            Page modal;
            lock (modals)
            {
                if (modals.Count == 0)
                    throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
                modal = modals[modals.Count - 1];
                modals.RemoveAt(modals.Count - 1);
            }
            Refresh();
            return Task.FromResult(modal);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            throw new InvalidOperationException("InsertPageBefore is not supported globally on Android, please use a NavigationPage.");
        }

        public Task<Page> PopAsync()
        {
            return PopAsync(true);
        }

        public Task<Page> PopAsync(bool animated)
        {
            throw new InvalidOperationException("PopAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public Task PopToRootAsync()
        {
            return PopToRootAsync(true);
        }

        public Task PopToRootAsync(bool animated)
        {
            throw new InvalidOperationException("PopToRootAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public Task PushAsync(Page root)
        {
            return PushAsync(root, true);
        }

        public Task PushAsync(Page root, bool animated)
        {
            throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public void RemovePage(Page page)
        {
            throw new InvalidOperationException("RemovePage is not supported globally on Android, please use a NavigationPage.");
        }
    }
}
