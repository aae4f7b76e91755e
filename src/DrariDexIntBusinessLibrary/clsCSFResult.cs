namespace DrariDexIntBusinessLibrary
{
    /// <summary>
    /// The status of one claim: its tracking number, its amount and a row per status change.
    /// </summary>
    public class clsCSFResult
    {
        public string? TrackingNumber { get; set; }
        public decimal ClaimAmount { get; set; }
        public List<clsCSF> CSFs { get; set; } = new();
    }

    public class clsCSF
    {
        public DateTime StatusChangeDate { get; set; }
        public string? StatusDescription { get; set; }
    }
}
