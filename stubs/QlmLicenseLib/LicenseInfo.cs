// Stand-in of the QLM licence library and its server, written from the plug-in's calls. It always refuses.
namespace QlmLicenseLib
{
    /// <summary>The licence that an activation answer holds.</summary>
    public interface ILicenseInfo
    {
        string ComputerKey { get; }
    }

    /// <summary>An empty licence; nothing ever fills it.</summary>
    public class LicenseInfo : ILicenseInfo
    {
        public string ComputerKey { get; private set; }
    }
}
