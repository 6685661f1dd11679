namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    /// <summary>Picture indexes of the tour controls' lists.</summary>
    public static class Resource
    {
        public enum ImageList
        {
            EmailOperation = 0
        }
    }
}
