namespace FontAwesome
{
    /// <summary>
    /// Font Awesome 5 Free Solid code points (font family FA-S) for the icons the pages name.
    /// </summary>
    public static class FontAwesomeIcons
    {
        public const string Bicycle = "\uf206";
        public const string MapPin = "\uf276";
        public const string Signal = "\uf012";
    }
}
