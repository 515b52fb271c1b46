// Stand-in of the QLM licence library and its server, written from the plug-in's calls. It always refuses.
namespace QlmLicenseLib
{
    /// <summary>
    /// A licence check for one product. There is no server and no key is ever accepted: every
    /// validation ends with an invalid product key, and activation and release fail.
    /// </summary>
    public class QlmLicense
    {
        private string productName;
        private ELicenseStatus status = ELicenseStatus.None;

        public string PublicKey { get; set; }

        public string Version { get; set; }

        public string CommunicationEncryptionKey { get; set; }

        /// <summary>Features of the validated licence; none, as nothing validates.</summary>
        public int Features { get; private set; }

        /// <summary>Days left on an evaluation; none, as nothing validates.</summary>
        public int DaysLeft { get; private set; }

        public ELicenseType LicenseType { get; private set; }

        /// <returns>True when the product has a name to be checked under.</returns>
        public bool DefineProduct(int productId, string productName, int majorVersion, int minorVersion, string encryptionKey, string productGuid)
        {
            this.productName = productName;
            return !string.IsNullOrEmpty(productName);
        }

        /// <summary>
        /// Checks a key for this computer. The stand-in knows no valid key, so the status becomes
        /// an invalid product key and the answer says why.
        /// </summary>
        public string ValidateLicenseEx(string licenseKey, string computerId)
        {
            status = ELicenseStatus.ProductInvalid;
            return string.Format("Key '{0}' for '{1}' on '{2}' is refused: this licence stand-in accepts no key.", licenseKey, productName, computerId);
        }

        public ELicenseStatus GetStatus()
        {
            return status;
        }

        public bool IsEvaluation()
        {
            return (status & ELicenseStatus.Evaluation) == ELicenseStatus.Evaluation;
        }

        /// <summary>
        /// Would ask the server whether this computer may use the key; there is no server, so
        /// nothing is known against the computer.
        /// </summary>
        public bool IsIllegalComputer(string webServiceUrl, string licenseKey, string computerKey, string computerId, string computerName, string qlmVersion, out string response)
        {
            response = string.Format("Computer '{0}' not checked: this licence stand-in has no server.", computerName);
            return false;
        }

        /// <summary>Activation fails: there is no server and the key is refused.</summary>
        public void ActivateLicenseForUser(string webServiceUrl, string licenseKey, string userName, string computerId, string computerName, string qlmVersion, string email, string userData, ref string response)
        {
            response = string.Format("Activation of key '{0}' on '{1}' failed: this licence stand-in has no server and accepts no key.", licenseKey, computerName);
        }

        /// <summary>Release fails: no key was ever activated.</summary>
        public void ReleaseLicense(string webServiceUrl, string licenseKey, string computerId, ref string response)
        {
            response = string.Format("Release of key '{0}' on '{1}' failed: this licence stand-in has no server and no activated key.", licenseKey, computerId);
        }

        /// <summary>
        /// Reads a licence out of a server answer. The stand-in's answers never hold one, so the
        /// message tells so and the info is left as it was.
        /// </summary>
        public bool ParseResults(string results, ref ILicenseInfo licenseInfo, ref string message)
        {
            message = "No licence in the answer: " + results;
            return false;
        }
    }
}
