// Stand-in of the QLM licence library and its server, written from the plug-in's calls. It always refuses.
namespace QlmLicenseLib
{
    /// <summary>Flags of a licence check.</summary>
    [System.Flags]
    public enum ELicenseStatus
    {
        None = 0,
        Evaluation = 4,
        ProductInvalid = 8,
    }

    /// <summary>Kind of a licence.</summary>
    public enum ELicenseType
    {
        None = 0,
    }
}
