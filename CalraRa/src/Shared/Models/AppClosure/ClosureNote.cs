/*
 * Describes an app closure notice with a title, a message, a button's text and link, and a
 * lockItOnScreen flag; every field starts empty or false.
 */
namespace CalraRa.Shared.Models.AppClosure
{
    public class ClosureNote
    {
        public bool lockItOnScreen { get; set; }
        public string title { get; set; }
        public string message { get; set; }
        public string buttonText { get; set; }
        public string buttonLink { get; set; }

        public ClosureNote()
        {
            lockItOnScreen = false;
            title = "";
            message = "";
            buttonText = "";
            buttonLink = "";
        }
    }
}
