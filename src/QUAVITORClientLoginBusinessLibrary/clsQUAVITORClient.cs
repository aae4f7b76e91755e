namespace QUAVITORClientLoginBusinessLibrary
{
    /// <summary>
    /// A client account; only named in the login repository's signatures.
    /// </summary>
    public class clsQUAVITORClient
    {
    }
}
