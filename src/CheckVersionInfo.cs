namespace LMAgent
{
    /// <summary>
    /// One row of the version dialog. A struct, since Program sets the array's elements in place.
    /// </summary>
    public struct CheckVersionInfo
    {
        public string StrApplicationName { get; set; }
        public string StrCurrentVersion { get; set; }
        public string StrRequiredVersion { get; set; }
        public string StrDownloadLink { get; set; }
        public bool BoolCheckVersionStatus { get; set; }
    }
}
