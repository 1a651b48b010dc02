/*
 * A list cell whose whole content is a new GroupHeaderView, built once per cell in its
 * constructor.
 */
using Xamarin.Forms.Xaml;

namespace CalraRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class GroupHeaderViewCell : Xamarin.Forms.ViewCell
    {
        public GroupHeaderViewCell()
        {
            View = new GroupHeaderView();
        }
    }
}
