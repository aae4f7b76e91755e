namespace QUAVITORShared.Shared
{
    /// <summary>
    /// A file stored by the server: the name the user chose, the path it was saved under, and the
    /// form field it was uploaded for.
    /// </summary>
    public class clsFileUpload
    {
        public string? UploadFor { get; set; }
        public string? FileName { get; set; }
        public string? FullFileName { get; set; }
    }

    public class clsTest
    {
        public string? Test { get; set; }
    }
}
