namespace CalraRa.Shared.HubModels
{
    public class HubTimeUnit
    {
        /// <summary>
        /// Defaults to unit ID 0 and an empty unit name.
        /// </summary>
        public HubTimeUnit()
        {
            unitID = 0;
            unitName = "";
        }

        public int unitID { get; set; }
        public string unitName { get; set; }
    }
}
