/*
 * Keeps the plug-in's license state in one place. The constructor configures a QlmLicense product
 * and loads contact details and decrypted keys from the registry store, and the property setters
 * write changes straight back. Each status query calls RefreshLicenseStatus. That method runs
 * ValidateLicense on the computer key, or on the product key when there is no computer key, turns
 * the status flags into a LicenseState, and after a passing check asks the server once whether
 * this computer is illegal. If the main license fails, IsLicenseValid tries two other product
 * definitions whose keys come from secondary and tertiary registry locations. ActivateLicense and
 * ReleaseLicense work with the server and store or clear the computer key, so every result depends
 * on the fields left by the last refresh.
 */
using Rhino;
using System;
using System.Text;
using System.Windows.Forms;

namespace SurfaceTools
{
    /// <summary>
    /// <para>Validates, activates and releases the product license.</para>
    /// </summary>
    public class LicenseManager
    {
        /// <summary>
        /// <para>State of the license after the last verification.</para>
        /// </summary>
        public enum LicenseState : int
        {
            Unset = 0,
            LicenseExpired = 1,
            LicenseInvalidProductKey = 2,
            LicenseNeedsToBeActivated = 3,
            LicenseIllegal = 4,
        }

        #region private variables
        // License status flags returned by the license library
        private const int StatusValid = 2;
        /// <summary>
        /// Each flag is a distinct power of two, so one status value can hold several at once; for
        /// example a status of 68 carries both evaluation (4) and expired (64), which
        /// ValidateLicense reads as an expired evaluation.
        /// </summary>
        private const int StatusEvaluation = 4;
        private const int StatusProductInvalid = 8;
        private const int StatusVersionInvalid = 16;
        private const int StatusMachineInvalid = 32;
        private const int StatusExpired = 64;
        private const int StatusTampered = 128;
        /// <summary>
        /// A status with this bit set is classed by ValidateLicense as an invalid product key, not
        /// as needing activation; the LicenseNeedsToBeActivated state comes only from the license
        /// type check against ActivationRequiredLicenseType.
        /// </summary>
        private const int StatusNeedsActivation = 256;
        // License type that still requires an activation
        private const int ActivationRequiredLicenseType = 65;

        // Pairs of string resource ids: status code, display text
        internal static readonly int[,] statusTextPairs =
        {
            { 5330, 5307 }, { 5350, 5335 }, { 5370, 5355 }, { 5404, 5375 },
            { 5424, 5409 }, { 5442, 5429 }, { 5464, 5447 }, { 5490, 5469 },
            { 5534, 5495 }, { 5558, 5539 }, { 5578, 5563 }, { 5594, 5583 },
            { 5618, 5599 }, { 5638, 5623 }, { 5664, 5643 }, { 5684, 5669 },
            { 5704, 5689 }, { 5730, 5709 }, { 5752, 5735 }, { 5772, 5757 },
            { 5792, 5777 }, { 5810, 5797 }, { 5826, 5815 }, { 5846, 5831 },
            { 5864, 5851 }, { 5884, 5869 }, { 5934, 5889 }, { 5956, 5939 },
            { 5988, 5961 }, { 6006, 5993 }, { 6072, 6011 }, { 6112, 6077 },
            { 6134, 6117 }, { 6164, 6139 }, { 6184, 6169 }, { 6206, 6189 },
            { 6228, 6211 }, { 6246, 6233 }, { 6272, 6251 }, { 6306, 6277 },
            { 6360, 6311 }, { 6374, 6365 }, { 6390, 6379 }, { 6406, 6395 },
            { 6444, 6411 }, { 6496, 6449 }, { 6518, 6501 }, { 6538, 6523 },
            { 6554, 6543 }, { 6584, 6559 }, { 6610, 6589 }, { 6642, 6615 },
            { 6708, 6647 }, { 6722, 6713 }, { 6740, 6727 }, { 6774, 6745 },
            { 6794, 6779 }, { 6816, 6799 }, { 6838, 6821 }, { 6880, 6843 },
            { 6906, 6885 }, { 6926, 6911 }, { 6942, 6931 }, { 6970, 6947 },
            { 7010, 6975 }, { 7030, 7015 }, { 7050, 7035 }, { 7072, 7055 },
            { 7132, 7077 }, { 7164, 7137 }, { 7178, 7169 }, { 7198, 7183 },
            { 7216, 7203 }, { 7248, 7221 }, { 7286, 7253 }, { 7346, 7291 },
            { 7362, 7351 }, { 7380, 7367 }, { 7400, 7385 }, { 7420, 7405 },
            { 7436, 7425 }, { 7460, 7441 }, { 7478, 7465 }, { 7502, 7483 },
            { 7522, 7507 }, { 7548, 7527 }, { 7562, 7553 }, { 7586, 7567 },
            { 7604, 7591 }, { 7636, 7609 }, { 7654, 7641 }, { 7670, 7659 },
            { 7730, 7675 }, { 7794, 7735 }, { 7816, 7799 }, { 7840, 7821 },
            { 7860, 7845 }, { 7882, 7865 }, { 7898, 7887 }, { 7922, 7903 },
            { 7980, 7927 }, { 7994, 7985 }, { 8014, 7999 }, { 8032, 8019 },
            { 8048, 8037 }, { 8068, 8053 }, { 8084, 8073 }, { 8102, 8089 },
            { 8128, 8107 }, { 8144, 8133 }, { 8166, 8149 }, { 8228, 8171 },
            { 8270, 8233 }, { 8288, 8275 }, { 8314, 8293 }, { 8370, 8319 },
            { 8388, 8375 }, { 8408, 8393 }, { 8428, 8413 }, { 8448, 8433 },
            { 8498, 8453 }, { 8530, 8503 }, { 8554, 8535 }, { 8580, 8559 },
            { 8596, 8585 }, { 8620, 8601 }, { 8646, 8625 }, { 8664, 8651 },
            { 8686, 8669 }, { 8708, 8691 }, { 8722, 8713 }, { 8738, 8727 },
            { 8776, 8743 }, { 8802, 8781 }, { 8828, 8807 }, { 8852, 8833 },
            { 8872, 8857 }, { 8890, 8877 }, { 8952, 8895 }, { 8998, 8957 },
            { 9016, 9003 }, { 9038, 9021 }, { 9064, 9043 }, { 9084, 9069 },
            { 9110, 9089 }, { 9130, 9115 }, { 9150, 9135 }, { 9166, 9155 },
            { 9182, 9171 }, { 9210, 9187 }, { 9258, 9215 }, { 9290, 9263 },
            { 9318, 9295 }, { 9342, 9323 }, { 9358, 9347 }, { 9378, 9363 },
            { 9392, 9383 }, { 9426, 9397 }, { 9480, 9431 }, { 9498, 9485 },
            { 9512, 9503 }, { 9534, 9517 }, { 9550, 9539 }, { 9568, 9555 },
            { 9606, 9573 }, { 9628, 9611 }, { 9642, 9633 }, { 9670, 9647 },
            { 9692, 9675 }, { 9710, 9697 }, { 9732, 9715 }, { 9760, 9737 },
            { 9776, 9765 }, { 9796, 9781 }, { 9816, 9801 }, { 9858, 9821 },
            { 9876, 9863 }, { 9926, 9881 }, { 9954, 9931 }, { 10018, 9959 },
            { 10034, 10023 }, { 10060, 10039 }, { 10108, 10065 }, { 10138, 10113 },
            { 10158, 10143 }, { 10184, 10163 }, { 10214, 10189 }, { 10238, 10219 },
            { 10296, 10243 }, { 10318, 10301 }, { 10354, 10323 }, { 10374, 10359 },
            { 10404, 10379 }, { 10470, 10409 }, { 10486, 10475 }, { 10510, 10491 },
            { 10536, 10515 }, { 10588, 10541 }, { 10604, 10593 }, { 10626, 10609 },
            { 10686, 10631 }, { 10712, 10691 }, { 10730, 10717 }, { 10758, 10735 },
            { 10804, 10763 }, { 10822, 10809 }, { 10848, 10827 }, { 10910, 10853 },
            { 10932, 10915 }, { 10946, 10937 }, { 10966, 10951 }, { 10982, 10971 },
            { 11026, 10987 }, { 11046, 11031 }, { 11064, 11051 }, { 11094, 11069 },
            { 11148, 11099 }, { 11166, 11153 }, { 11184, 11171 }, { 11204, 11189 },
            { 11250, 11209 }, { 11284, 11255 }, { 11316, 11289 }, { 11368, 11321 },
            { 11388, 11373 }, { 11414, 11393 }, { 11434, 11419 }, { 11458, 11439 },
            { 11480, 11463 }, { 11534, 11485 }, { 11582, 11539 }, { 11638, 11587 },
            { 11672, 11643 }, { 11688, 11677 }, { 11714, 11693 }, { 11730, 11719 },
            { 11748, 11735 }, { 11770, 11753 },
        };

        /// <summary>
        /// Every validation of the main license runs through this object, so its Features, Version,
        /// DaysLeft, LicenseType and status describe the most recent ValidateLicenseEx call.
        /// </summary>
        private readonly QlmLicenseLib.QlmLicense qlmLicense;
        /// <summary>
        /// Written by ValidateLicense and then possibly overwritten by RefreshLicenseStatus, which
        /// decides the final value by priority.
        /// </summary>
        private LicenseState state;
        private bool isEvaluation;
        /// <summary>
        /// Passed by reference into ValidateLicense, which resets it to false at the start of every
        /// validation.
        /// </summary>
        private bool needsActivation;
        /// <summary>
        /// Set only by Initialize; the constructor path leaves it false even though it also loads
        /// keys.
        /// </summary>
        private bool isInitialized;
        private string userName;
        private string companyName;
        private string email;
        private string address;
        private string phone;
        private string machineName;
        /// <summary>
        /// Updated only in IsLicenseValid's fallback branch, so it can lag behind isValid after
        /// other refreshes.
        /// </summary>
        private bool isLicensed;
        private string lastMessage;
        private bool isValid;
        /// <summary>
        /// Becomes true after one illegal-computer query that does not throw, so the server is
        /// asked at most once per instance and isIllegalComputer keeps the answer from then on.
        /// </summary>
        private bool computerChecked;
        private bool isIllegalComputer;
        private string productKey;
        private string computerKey;
        /// <summary>
        /// Starts true, so a license that was never validated counts as expired. Only the
        /// evaluation branch of ValidateLicense changes it, which means a full, non-evaluation
        /// license leaves it at its earlier value.
        /// </summary>
        private bool isExpired = true;
        /// <summary>
        /// Stays -1, meaning unknown, until an unexpired evaluation license copies the library's
        /// DaysLeft into it.
        /// </summary>
        private int daysLeft = -1;
        /// <summary>
        /// Resolved once at construction and used wherever no product key is stored or supplied.
        /// </summary>
        private readonly string defaultProductKey = StringResources.GetString(20820);

        #endregion private variables

        /// <summary>
        /// <para>Initializes a new instance</para>
        /// </summary>
        public LicenseManager()
        {
            // The product definition, public key, version and encryption key are set before
            // ReadFromRegistry and before any validation, because ValidateLicenseEx on this object
            // depends on them.
            qlmLicense = new QlmLicenseLib.QlmLicense();

            var qlmdefined = qlmLicense.DefineProduct(9, StringResources.GetString(3509), 1, 0, StringResources.GetString(20929), StringResources.GetString(20976));
            qlmLicense.PublicKey = StringResources.GetString(21053);
            qlmLicense.Version = StringResources.GetString(21086);
            qlmLicense.CommunicationEncryptionKey = StringResources.GetString(21101);

            // Makes the license invalid until a refresh says otherwise.
            isValid = false;

            // Default value
            machineName = System.Environment.MachineName;
            // Init
            bool loaded = ReadFromRegistry();
        }

        #region public methods and properties

        /// <summary>
        /// Each contact setter writes through to the registry store under the same value name that
        /// ReadFromRegistry reads, so edits persist right away; Email is also sent to the server
        /// during activation.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RegistryStore.WriteUserValue(StringResources.GetString(19985), userName);
            }
        }

        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                RegistryStore.WriteUserValue(StringResources.GetString(19994), companyName);
            }
        }

        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                RegistryStore.WriteUserValue(StringResources.GetString(12742), email);
            }
        }

        public string Phone
        {
            get { return phone; }
            set
            {
                phone = value;
                RegistryStore.WriteUserValue(StringResources.GetString(12599), phone);
            }
        }

        /// <returns>Returns true if the license features equal 1, false otherwise.</returns>
        public bool HasFeatureOne()
        {
            // Compares Features for equality, not as a bit test: a Features value of 3 makes all
            // four HasFeature methods return false. The value reflects the last validation run on
            // the main license.
            return qlmLicense.Features == 1;
        }

        /// <returns>Returns true if the license features equal 2, false otherwise.</returns>
        public bool HasFeatureTwo()
        {
            return qlmLicense.Features == 2;
        }

        /// <returns>Returns true if the license features equal 4, false otherwise.</returns>
        public bool HasFeatureFour()
        {
            return qlmLicense.Features == 4;
        }

        /// <returns>Returns true if the license features equal 8, false otherwise.</returns>
        public bool HasFeatureEight()
        {
            return qlmLicense.Features == 8;
        }

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                RegistryStore.WriteUserValue(StringResources.GetString(12712), address);
            }
        }

        /// <summary>
        /// <para>The product key; it is stored encrypted.</para>
        /// </summary>
        public string ProductKey
        {
            // The field holds plain text, and only the stored copy is encrypted; ReadFromRegistry
            // decrypts it again when loading. Initialize assigns the field directly and so skips
            // this storage step.
            get { return productKey; }
            set
            {
                productKey = value;
                string encrypted = StringCipher.Encrypt(productKey);
                RegistryStore.WriteUserValue(StringResources.GetString(20009), encrypted);
            }
        }

        public string MachineName
        {
            get { return machineName; }
            set { machineName = value; }
        }

        /// <summary>
        /// <para>Sets the product key back to its default value.</para>
        /// </summary>
        public void ResetProductKey()
        {
            // Goes through the setter, so the default key is also persisted in encrypted form.
            ProductKey = defaultProductKey;
        }

        /// <summary>
        /// <para>The computer key; it is stored encrypted.</para>
        /// </summary>
        public string ComputerKey
        {
            // When non-empty, this key takes priority over the product key in ValidateLicense.
            // ActivateLicense fills it from the server result and ReleaseLicense clears it to an
            // empty string.
            get { return computerKey; }
            set
            {
                computerKey = value;
                string encrypted = StringCipher.Encrypt(computerKey);
                RegistryStore.WriteUserValue(StringResources.GetString(20032), encrypted);
            }
        }

        public void Initialize(string productKey, string computerKey, string machineName)
        {
            // Assigns the three fields directly rather than through the setters, so nothing is
            // written to the registry; the following refresh validates with these values.
            isInitialized = true;
            this.productKey = productKey;
            this.computerKey = computerKey;
            this.machineName = machineName;
            string message = RefreshLicenseStatus();
        }

        /// <summary>
        /// <para>True if the product is licensed.</para>
        /// </summary>
        public bool IsLicenseValid()
        {
            // Tries the main license first. Only if that fails are the fallbacks tried, and
            // because || short-circuits, the tertiary license is checked only when the secondary
            // one fails. A passing fallback does not change state, so State keeps the main
            // license's result.
            RefreshLicenseStatus();
            if (!isValid)
            {
                isValid = IsSecondaryLicenseValid() || IsTertiaryLicenseValid();
                isLicensed = isValid;
            }

            return isValid;
        }

        /// <summary>
        /// <para>True if the licensed commands may run: only a valid license allows them.</para>
        /// </summary>
        public bool IsAllowed()
        {
            // Uses the same rule as IsLicenseValid, including the secondary and tertiary
            // fallbacks.
            return IsLicenseValid();
        }

        /// <summary>
        /// <para>Tells why a licensed command did not run, as the plug-in does on load, and opens
        /// the activation form without waiting for it.</para>
        /// </summary>
        public void ShowRestriction()
        {
            // Reading State refreshes first, so the message matches a fresh validation.
            // LicenseIllegal, LicenseInvalidProductKey and Unset all get the generic invalid
            // message.
            switch (State)
            {
                case LicenseState.LicenseExpired:
                    RhinoApp.WriteLine(UiStrings.Alsatia_license_is_expired_);
                    break;

                case LicenseState.LicenseNeedsToBeActivated:
                    RhinoApp.WriteLine(UiStrings.Alsatia_license_needs_to_be_activated_);
                    break;

                default:
                    RhinoApp.WriteLine(UiStrings.Alsatia_license_is_invalid_);
                    break;
            }
            // Show is modeless, so this returns at once while the form stays open with a reference
            // to this manager.
            ShowActivationForm();
        }

        /// <summary>
        /// <para>True if the license is an evaluation license.</para>
        /// </summary>
        public bool IsEvaluation()
        {
            // Validates again so the flag reflects the current keys. Note that
            // RefreshLicenseStatus clears it when an evaluation has more than 35 days left.
            RefreshLicenseStatus();
            return isEvaluation;
        }

        /// <summary>
        /// <para>True if the license is expired.</para>
        /// </summary>
        public bool IsExpired()
        {
            // Because only evaluation results update isExpired, this reports true for a manager
            // that has never validated an unexpired evaluation license.
            RefreshLicenseStatus();
            return isExpired;
        }

        /// <summary>
        /// <para>True if the license still needs to be activated.</para>
        /// </summary>
        public bool NeedsActivation()
        {
            // Returns the flag ValidateLicense set during this refresh; it is true only when a
            // passing license has the activation-required license type.
            string message = RefreshLicenseStatus();
            return needsActivation;
        }

        /// <summary>
        /// <para>Gets the number of days before license expiration.</para>
        /// </summary>
        /// <remarks>Returns -1 if the number of days is unknown.</remarks>
        public int GetDaysLeft()
        {
            // Does not refresh, so the value comes from the most recent unexpired evaluation
            // validation, or is -1 if none has happened.
            return daysLeft;
        }

        /// <summary>
        /// <para>Maps a license status code to its display text.</para>
        /// </summary>
        public static string MapCodeToText(string code)
        {
            // Scans the rows in order and looks up each code resource in turn, so the first
            // matching row wins. A code that matches no row yields an empty string.
            for (int i = 0; i < statusTextPairs.GetLength(0); i++)
            {
                if (code == StringResources.GetString(statusTextPairs[i, 0]))
                {
                    return StringResources.GetString(statusTextPairs[i, 1]);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// <para>Maps a license status display text back to its code.</para>
        /// </summary>
        public static string MapTextToCode(string text)
        {
            // Works like MapCodeToText but matches on the second column and returns the first;
            // unmatched text yields an empty string.
            for (int i = 0; i < statusTextPairs.GetLength(0); i++)
            {
                if (text == StringResources.GetString(statusTextPairs[i, 1]))
                {
                    return StringResources.GetString(statusTextPairs[i, 0]);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// <para>The state of the license; reading it verifies the license again.</para>
        /// </summary>
        public LicenseState State
        {
            get
            {
                RefreshLicenseStatus();
                return state;
            }

            set
            {
                // A value set here lasts only until the next read, because the getter validates
                // again and reassigns state.
                state = value;
            }
        }

        public bool IsLicensed
        {
            get { return isLicensed; }
        }

        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        public string LicenseKey
        {
            // Returns the same field as ProductKey, without the persistence that the setter
            // performs.
            get { return productKey; }
        }

        public string ActivationKey
        {
            get { return computerKey; }
        }

        public string ComputerId
        {
            get { return machineName; }
        }

        public string ProductVersion
        {
            // Read from the library object, which the constructor sets from a resource string.
            get { return qlmLicense.Version; }
        }

        /// <summary>
        /// <para>Verifies the license and updates its state.</para>
        /// </summary>
        /// <returns>The response of the license validation.</returns>
        public string RefreshLicenseStatus()
        {
            // The checks run in priority order: an illegal computer first, then activation, then
            // expiry, then a generic invalid key. For example, a status of 68 makes
            // ValidateLicense return false with isExpired true and needsActivation false, so the
            // state becomes LicenseExpired.
            isValid = ValidateLicense(productKey, computerKey, machineName, ref needsActivation, ref lastMessage);
            // Once set by an earlier server check, this overrides any successful validation, and
            // the method returns an empty string instead of the validation response.
            if (isIllegalComputer)
            {
                isValid = false;
                state = LicenseState.LicenseIllegal;
                return string.Empty;
            }
            if (!isValid)
            {
                if (needsActivation)
                {
                    state = LicenseState.LicenseNeedsToBeActivated;
                    return lastMessage;
                }
                if (isExpired)
                {
                    state = LicenseState.LicenseExpired;
                    return lastMessage;
                }
                state = LicenseState.LicenseInvalidProductKey;
                return lastMessage;
            }
            // An evaluation license reporting more than 35 days left is treated as an invalid
            // product key, and isEvaluation is cleared. For example, 36 days is rejected while 35
            // passes on to the computer check.
            if (qlmLicense.IsEvaluation() && qlmLicense.DaysLeft > 35)
            {
                isValid = false;
                state = LicenseState.LicenseInvalidProductKey;
                isEvaluation = false;
                return lastMessage;
            }
            // Reached only when the license passed every check above. Any exception is swallowed
            // without setting computerChecked, so the query is retried on the next refresh.
            if (!computerChecked)
            {
                try
                {
                    string response;
                    bool illegal = qlmLicense.IsIllegalComputer(StringResources.GetString(20057), ProductKey, computerKey, machineName, machineName, StringResources.GetString(20184), out response);
                    // The response is matched case-insensitively, and the first text is tested
                    // before the second. A response containing neither still marks the computer as
                    // checked and leaves isIllegalComputer unchanged.
                    string lowered = response.ToLower();
                    if (lowered.Contains(StringResources.GetString(20197)))
                    {
                        isIllegalComputer = false;
                    }
                    else if (lowered.Contains(StringResources.GetString(20298)))
                    {
                        isIllegalComputer = true;
                        isValid = false;
                        state = LicenseState.LicenseIllegal;
                    }
                    computerChecked = true;
                }
                catch
                {
                }
            }
            return lastMessage;
        }
        #endregion public methods and properties

        #region private

        /// <summary>
        /// <para>Activates the license on the license server when it needs an activation.</para>
        /// </summary>
        public void ActivateLicense()
        {
            try
            {
                // The default product key is filled in only when both keys are empty; a stored
                // computer key with no product key is left as it is.
                if (string.IsNullOrEmpty(computerKey))
                {
                    if (string.IsNullOrEmpty(productKey))
                    {
                        ProductKey = defaultProductKey;
                    }
                }

                // The initial true is always overwritten, because ValidateLicense resets its
                // needsActivation argument before doing anything else; here that flag lands in
                // error.
                bool error = true;
                string outputResult = string.Empty;

                isValid = ValidateLicense(productKey, computerKey, machineName, ref error, ref outputResult);

                if (error)
                {
                    // Runs only when validation flagged the activation-required license type. The
                    // server reply is written into outputResult and then parsed into licenseInfo.
                    qlmLicense.ActivateLicenseForUser(StringResources.GetString(20057), productKey, email, machineName, machineName, StringResources.GetString(20184), email, string.Empty, ref outputResult);

                    QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();

                    if (qlmLicense.ParseResults(outputResult, ref licenseInfo, ref outputResult))
                    {
                        // This validation still uses the previous computer key, because
                        // ComputerKey is assigned only after it; the new key is persisted and
                        // takes effect on the next refresh.
                        isValid = ValidateLicense(productKey, computerKey, machineName, ref error, ref outputResult);
                        ComputerKey = licenseInfo.ComputerKey;
                    }
                }
                else
                {
                    if (isEvaluation)
                    {
                        if (isExpired)
                        {
                            return;
                        }
                        isValid = true;
                        return;
                    }
                    isValid = true;
                    return;
                }
            }
            catch (Exception)
            {
                // Any exception during validation, activation or parsing leaves the license marked
                // invalid.
                isValid = false;
            }
        }

        /// <summary>
        /// <para>Shows the license activation form.</para>
        /// </summary>
        public void ShowActivationForm()
        {
            // The form receives this manager, so it can read and change the keys and contact
            // details it holds.
            ActivationForm activationForm = new ActivationForm(this);
            activationForm.Show((IWin32Window)RhinoApp.MainWindow());
        }

        /// <returns>Always true.</returns>
        private bool ReadFromRegistry()
        {
            // Reads the five contact values under the same names their setters write to, then
            // decrypts the two stored keys.
            userName = RegistryStore.ReadUserValue(StringResources.GetString(19985));
            companyName = RegistryStore.ReadUserValue(StringResources.GetString(19994));
            email = RegistryStore.ReadUserValue(StringResources.GetString(12742));
            phone = RegistryStore.ReadUserValue(StringResources.GetString(12599));
            address = RegistryStore.ReadUserValue(StringResources.GetString(12712));

            productKey = StringCipher.Decrypt(RegistryStore.ReadUserValue(StringResources.GetString(20009)));
            computerKey = StringCipher.Decrypt(RegistryStore.ReadUserValue(StringResources.GetString(20032)));

            if (string.IsNullOrEmpty(productKey))
            {
                // Uses the setter so the default key is also saved, and later loads find a stored
                // key.
                ProductKey = defaultProductKey;
            }
            return true;
        }

        /// <returns>Returns <c>true</c> if the computer key is empty or null</returns>
        public bool HasNoComputerKey()
        {
            return string.IsNullOrEmpty(computerKey);
        }

        /// <summary>
        /// Prefers the computer key and falls back to the product key. If both are empty it returns
        /// false right away and leaves state and the library untouched, with needsActivation
        /// already reset.
        /// </summary>
        private bool ValidateLicense(string productKey, string computerKey, string machineName, ref bool needsActivation, ref string response)
        {
            bool success = false;

            needsActivation = false;

            string key = computerKey;
            if (string.IsNullOrEmpty(key))
            {
                key = productKey;
                if (string.IsNullOrEmpty(key))
                {
                    return false;
                }
            }
            response = qlmLicense.ValidateLicenseEx(key, machineName);

            // The enum is cast to int so that individual flag bits can be tested with HasStatus.
            int status = (int)qlmLicense.GetStatus();

            // Any of these five flags makes the license invalid, even if evaluation or valid bits
            // are also set, because this branch is tested first.
            if (HasStatus(status, StatusProductInvalid) ||
                HasStatus(status, StatusVersionInvalid) ||
                HasStatus(status, StatusMachineInvalid) ||
                HasStatus(status, StatusNeedsActivation) ||
                HasStatus(status, StatusTampered))
            {
                state = LicenseState.LicenseInvalidProductKey;
                success = false;
            }
            else if (HasStatus(status, StatusEvaluation))
            {
                // Evaluation is tested before the plain valid flag. If the status holds none of
                // the tested flags, success stays false and state keeps its previous value.
                isEvaluation = true;
                if (HasStatus(status, StatusExpired))
                {
                    state = LicenseState.LicenseExpired;
                    success = false;
                    isExpired = true;
                }
                else
                {
                    success = true;
                    isExpired = false;
                    // This is the only place daysLeft is updated.
                    daysLeft = qlmLicense.DaysLeft;
                }
            }
            else if (HasStatus(status, StatusValid))
            {
                // A full license leaves isExpired and daysLeft as they were.
                isEvaluation = false;
                success = true;
            }

            if (success)
            {
                // A passing license of this type is turned into a failure that needs activation.
                // For example, status 2 with license type 65 returns false, sets needsActivation
                // to true and sets the state to LicenseNeedsToBeActivated.
                if ((int)qlmLicense.LicenseType == ActivationRequiredLicenseType)
                {
                    state = LicenseState.LicenseNeedsToBeActivated;
                    needsActivation = true;
                    success = false;
                }
            }

            return success;
        }

        private bool HasStatus(int status, int code)
        {
            // True when every bit of code is present in status, or when every bit of status lies
            // within code. For example, status 68 with code 64 gives 64 and returns true, while
            // status 68 with code 2 gives 0 and returns false.
            if (((status & code) == status) || ((status & code) == code))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// <para>Releases the product activation of this computer on the license server.</para>
        /// </summary>
        /// <param name="reason">The server response, or the exception details.</param>
        /// <returns>True if the license has been released.</returns>
        public bool ReleaseLicense(out string reason)
        {
            // A release is attempted only when IsLicenseValid passes, which includes the fallback
            // licenses; otherwise it returns false with an empty reason.
            reason = string.Empty;
            try
            {
                if (IsLicenseValid())
                {
                    qlmLicense.ReleaseLicense(StringResources.GetString(20057), productKey, machineName, ref reason);
                    // Success is judged by a resource text appearing in the server response. On
                    // success the stored computer key is cleared, so later validations use the
                    // product key again.
                    if (reason.Contains(StringResources.GetString(20309)))
                    {
                        ComputerKey = string.Empty;
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is returned to the caller as the
                // reason.
                reason = ex.ToString();
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads and decrypts the keys from the secondary registry location, then validates them
        /// with a separate license object that has its own product definition and public key, for
        /// the current machine name. Any exception shows a blocking message box and returns false.
        /// </summary>
        private bool IsSecondaryLicenseValid()
        {
            try
            {
                string a = RegistryStore.ReadSecondaryUserValue(StringResources.GetString(20032));
                string b = StringCipher.Decrypt(a);

                string c = RegistryStore.ReadSecondaryUserValue(StringResources.GetString(20009));
                string d = StringCipher.Decrypt(c);

                QlmLicenseLib.QlmLicense QLM = new QlmLicenseLib.QlmLicense();
                var qlmdefined = QLM.DefineProduct(17, StringResources.GetString(12120), 4, 0, StringResources.GetString(20342), StringResources.GetString(20403));
                QLM.PublicKey = StringResources.GetString(20480);

                string errMessage = string.Empty;

                // The validation response is only held locally; just the pass or fail result
                // leaves this method.
                bool bOk = ValidateWithLicense(QLM, d, b, machineName, ref errMessage);

                return bOk;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), StringResources.GetString(20513), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as IsSecondaryLicenseValid but with the tertiary registry
        /// location and a different product definition and public key.
        /// </summary>
        private bool IsTertiaryLicenseValid()
        {
            try
            {
                string a = RegistryStore.ReadTertiaryUserValue(StringResources.GetString(20032));
                string b = StringCipher.Decrypt(a);

                string c = RegistryStore.ReadTertiaryUserValue(StringResources.GetString(20009));
                string d = StringCipher.Decrypt(c);

                QlmLicenseLib.QlmLicense QLM = new QlmLicenseLib.QlmLicense();
                var qlmdefined = QLM.DefineProduct(19, StringResources.GetString(12120), 5, 0, StringResources.GetString(20566), StringResources.GetString(20649));
                QLM.PublicKey = StringResources.GetString(20726);

                string errMessage = string.Empty;

                bool bOk = ValidateWithLicense(QLM, d, b, machineName, ref errMessage);

                return bOk;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), StringResources.GetString(20759), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// Chooses the key the same way as ValidateLicense but does not check the license type or
        /// touch any shared fields.
        /// </summary>
        private bool ValidateWithLicense(QlmLicenseLib.QlmLicense license, string productKey, string computerKey, string machineName, ref string response)
        {
            if (license == null)
            {
                return false;
            }
            string key = computerKey;
            if (string.IsNullOrEmpty(key))
            {
                key = productKey;
                if (string.IsNullOrEmpty(key))
                {
                    return false;
                }
            }

            response = license.ValidateLicenseEx(key, machineName);

            // Requires the status to equal exactly 2, so any extra flag makes the check fail; for
            // example, 6 (valid plus evaluation) returns false here.
            return (int)license.GetStatus() == StatusValid;
        }

        #endregion private
    }
}
