/*
 * Declares a ScrollView subclass with an empty constructor, adding nothing to the base scroll
 * view, which other scroll views here derive from.
 */
using Xamarin.Forms;

namespace CalraRa.Controls
{
    internal class AlwaysScrollView : ScrollView
    {
        public AlwaysScrollView()
        {

        }
    }
}
