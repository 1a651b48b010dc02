/*
 * Chooses each announcement's cell template from its opened flag. Both templates are created once
 * in the constructor and shared by every item, so selection only ever returns one of two fixed
 * instances.
 */
using CalraRa.Shared.Models;
using Xamarin.Forms;

namespace CalraRa.Cells
{
    class AnnouncementTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate openedTemplate;
        private readonly DataTemplate unOpenedTemplate;
        public AnnouncementTemplateSelector()
        {
            openedTemplate = new DataTemplate(typeof(AnnouncementOpenedTemplate));
            unOpenedTemplate = new DataTemplate(typeof(AnnouncementUnOpenedTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be non-null Announcement objects, since the as cast yields null for
            // anything else before opened is read.
            if ((item as Announcement).opened)
            {
                return openedTemplate;
            }
            else
            {
                return unOpenedTemplate;
            }
        }
    }
}
