namespace welriDor.Common.Models
{
    /// <summary>
    /// Values are numeric codes that may be persisted. All = 1 sits apart from the specific targets
    /// General and Line.
    /// </summary>
    public enum DescriptionTargetField
    {
        /// <summary>
        /// Hiçbiri
        /// </summary>
        None = 0,

        /// <summary>
        /// Hepsi
        /// </summary>
        All = 1,

        /// <summary>
        /// Genel
        /// </summary>
        General = 2,

        /// <summary>
        /// Satır
        /// </summary>
        Line = 3
    }
}
