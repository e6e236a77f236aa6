/*
 * Builds the license state for one product from an authorization string and decides whether that
 * string can be used. ForProduct looks for a key first in NMathConfiguration.LicenseKey and then
 * in the registry. If neither has one, it falls back to a default license when installation traces
 * are found or when running under Mono, and otherwise throws LicenseException. The constructor
 * sends armored PGP text and non-hex strings to the LicenseToken overload of ApplyLicense, and hex
 * strings to the legacy overload. Both overloads reset every field with ClearFields before filling
 * them. IsUsable then combines the enabled flag, the license expiry and the maintenance expiry
 * measured against CutoffDate.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.IO.IsolatedStorage;
using CenterSpace.NMath.Core;

namespace ArnoldiSupport
{
    /// <summary>
    /// Holds one product's license state: token fields, derived expiry flags and the static probes
    /// that decide whether a key is needed or accepted.
    /// </summary>
    internal class License
    {
        #region Static variables

        /// <summary>
        /// Vendor value every token must carry. ApplyLicense(LicenseToken) leaves a token with any
        /// other Vendor in the cleared, disabled state, and every token built in this class is
        /// constructed with this value.
        /// </summary>
        internal static string ExpectedTokenType = @"<VENDOR_KEY>";
        /// <summary>
        /// Maintenance dates earlier than this instant count as expired, both in
        /// IsMaintenanceExpired and in IsLicenseValid.
        /// </summary>
        internal static DateTime CutoffDate = new DateTime(637109130821150072L);
        /// <summary>
        /// Key used when none is supplied. ClearFields resets Key to it, and IsLicenseValid parses
        /// it into the token whose license expiration is the revocation threshold.
        /// </summary>
        internal static string DefaultKey = @"<DEFAULT_LICENSE_KEY>";
        /// <summary>
        /// Read from a resource table when the type initializes; nothing else in this class reads
        /// it.
        /// </summary>
        internal static string LicenseFilePath = ResourceLookup.GetString(46519);

        /// <summary>
        /// Substring searched for in each uninstall entry's DisplayName by the uninstall registry
        /// probe.
        /// </summary>
        private static string DisplayNameFragment = @"NMath Premium 6.2 (x64)";
        /// <summary>
        /// File name looked up in the per-user, per-domain isolated store by the isolated storage
        /// probe.
        /// </summary>
        private static string IsolatedStorageFileName = @"CenterSpace.NMath.AnalysisServices.SSASProvider.dll";
        /// <summary>
        /// Wildcard matched against top-level folder names under the Program Files folders.
        /// </summary>
        private static string InstallDirectoryPattern = @"Centerspace NMath 6.2*";
        private static string DisplayNameValue = @"DisplayName";
        private static string UninstallPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        #endregion

        #region Fields

        /// <summary>
        /// True only when the constructor took the hex path. ToString then leaves out the seat,
        /// source and premium lines.
        /// </summary>
        internal bool IsLegacyKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Passes DefaultKey through the same dispatch as any other string, so its content decides
        /// whether it takes the token path or the hex path.
        /// </summary>
        internal License (Product product)
            : this (product, DefaultKey)
        { }

        /// <summary>
        /// Dispatch order matters: armored PGP text goes straight to a token. Other strings are
        /// tried as hex, and a failed parse (non-hex text, or more than 16 digits overflowing)
        /// falls to the catch, which treats the string as token text. An exception from the legacy
        /// ApplyLicense call also lands in that catch.
        /// </summary>
        internal License (Product product, string authString)
        {
            Product = product;
            ProductName = GetProductName(product);
            ProductNameVersioned = GetProductNameVersioned(product);
            // Reflects only the registry install path, not the other installation probes used by
            // ForProduct.
            IsInstalled = HasStoredLicense(product);

            if (authString.StartsWith (@"-----BEGIN PGP MESSAGE-----"))
            {

                NMathConfiguration.Log (@"Decrypting: " + Redact(authString));

                // Proper pgp authentication string
                ApplyLicense (new LicenseToken (authString, ExpectedTokenType));
                return;
            }

            try
            {
                // With HexNumber the value is read as two's complement, so sixteen digits with the
                // top bit set give a negative number.
                long hex = long.Parse (authString, NumberStyles.HexNumber);

                // Divisible by both 17 and 19 means divisible by 323. The quotient times 1001 is
                // used as a tick count for the maintenance date, and a tick count outside
                // DateTime's range throws and is caught below.
                if ((hex % 17) == 0 && (hex % 19) == 0)
                {
                    IsLegacyKey = true;
                    ApplyLicense (authString, new DateTime ((hex/17/19) * 1001));
                    return;
                }
                else
                {
                    IsLegacyKey = true;
                    // Any other hex key gets a maintenance date 1000 days before now, so
                    // IsMaintenanceExpired is true whenever that date falls before CutoffDate.
                    ApplyLicense (authString, DateTime.Now.Subtract (TimeSpan.FromDays(1000)));
                    return;
                }
            }
            catch (Exception)
            {
                // Exceptions thrown while parsing token fields here propagate to the caller.
                ApplyLicense (new LicenseToken (authString, ExpectedTokenType));
            }
        }

        #endregion

        #region Public Interface

        internal Product Product { get; set; }
        internal string ProductName { get; set; }
        internal string ProductNameVersioned { get; set; }
        internal bool IsInstalled { get; set; }
        /// <summary>
        /// The token's AuthKey, the legacy hex string, or DefaultKey after ClearFields.
        /// </summary>
        internal string Key { get; set; }
        internal string Account { get; set; }
        /// <summary>
        /// -1 means floating or unlimited seats. ClearFields sets 0, and the legacy path sets 1.
        /// </summary>
        internal int Seats { get; set; }
        internal bool HasSource { get; set; }
        internal bool IsPremium { get; set; }
        internal bool IsEnabled { get; set; }
        internal bool IsEval { get; set; }
        internal DateTime MaintenanceExpiration { get; set; }
        internal DateTime LicenseExpiration { get; set; }

        internal bool IsUnlimitedSeats
        {
            get
            {
                // The -1 sentinel comes from the third '#' field of the token tag.
                return Seats == -1;
            }
        }

        internal bool IsExpired
        {
            get
            {
                // DateTime.MaxValue means the license never expires. ReadLicenseExpiration returns
                // it for tokens that are neither node-locked nor evaluation, and the legacy path
                // always sets it.
                return LicenseExpiration != DateTime.MaxValue && LicenseExpiration <= DateTime.Now;
            }
        }

        internal bool IsMaintenanceExpired
        {
            get
            {
                // Evaluation licenses skip the maintenance check. After ClearFields IsEval is
                // true, so a cleared license is never maintenance-expired, but IsEnabled false
                // still keeps it unusable.
                return !IsEval && MaintenanceExpiration < CutoffDate;
            }
        }

        internal bool IsUsable
        {
            get
            {
                return IsEnabled && ! IsExpired && ! IsMaintenanceExpired;
            }
        }

        internal string LicenseExpirationText
        {
            get
            {
                if (IsExpired)
                    return @"Expired";
                if (LicenseExpiration == DateTime.MaxValue)
                    return @"Never";
                // Pattern prints year, then day, then month.
                return String.Format (@"{0:yyyy-dd-MM}", LicenseExpiration);
            }
        }

        internal string MaintenanceExpirationText
        {
            get
            {
                // Evaluation wins over any stored maintenance date.
                if (IsEval)
                    return @"Evaluation";

                return String.Format (@"{0:yyyy-dd-MM}", MaintenanceExpiration);
            }
        }

        /// <summary>
        /// Multi-line summary that ApplyLicense(LicenseToken) also writes to the log after parsing.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(@"-------------------" + Environment.NewLine);
            sb.Append(ProductNameVersioned + Environment.NewLine);
            sb.Append(String.Format(@"  Is Enabled         = {0}", IsEnabled) + Environment.NewLine);
            sb.Append(String.Format(@"  Is Installed       = {0}", IsInstalled) + Environment.NewLine);

            if (! IsLegacyKey)
            {
                sb.Append(String.Format(@"  Seats              = {0}",
                    IsUnlimitedSeats ? @"Floating" : Seats.ToString()) + Environment.NewLine);
                sb.Append(String.Format(@"  Has Source         = {0}", HasSource) + Environment.NewLine);
                sb.Append(String.Format(@"  Is Premium Edition = {0}", IsPremium) + Environment.NewLine);
            }

            sb.Append(String.Format(@"  Maintenance Expiry = {0}",
                MaintenanceExpirationText) + Environment.NewLine);

            sb.Append(String.Format(@"  License Expiry     = {0}",
                LicenseExpirationText) + Environment.NewLine);
            
            sb.Append(@"-------------------" + Environment.NewLine);

            return sb.ToString();
        }

        #endregion

        #region Initializers
        /// <summary>
        /// Legacy path: a single seat, premium, enabled, non-evaluation license that never expires.
        /// Only the maintenance date differs between keys.
        /// </summary>
        internal void ApplyLicense (string authString, DateTime maintenanceExpiration)
        {
            NMathConfiguration.Log(@"Parsing {0} license information ... ", ProductNameVersioned);

            // Resets every field first; the assignments below then overwrite all of them except
            // Key's default.
            ClearFields();

            Key = authString;
            
            NMathConfiguration.Log(@"Key set to: {0}", Redact(Key));

            Account = @"Evaluation Account";
            HasSource = false;
            Seats = 1;
            IsPremium = true;
            IsEnabled = true;
            IsEval = false;
            MaintenanceExpiration = maintenanceExpiration;
            
            NMathConfiguration.Log(@"Maintenance Expiration set to: {0}", MaintenanceExpirationText);

            LicenseExpiration = DateTime.MaxValue;

            NMathConfiguration.Log(@"License Expiration set to: {0}", LicenseExpirationText);


            NMathConfiguration.Log();
        }

        /// <summary>
        /// Token path. The tag is split on '#': field 0 is the account, 1 the has-source flag, 2
        /// the seat count, 3 the maintenance date and 4 the premium flag. Fields missing at the end
        /// keep their ClearFields defaults, while malformed boolean or integer text throws
        /// FormatException to the caller.
        /// </summary>
        internal void ApplyLicense (LicenseToken auth)
        {
            NMathConfiguration.Log(
                @"Parsing {0} license information ... ", ProductNameVersioned);

            ClearFields();

            // A null token or a foreign vendor returns with the cleared state: disabled,
            // evaluation and minimum dates.
            if (auth == null)
            {
                NMathConfiguration.Log(@"       N/A");
                return;
            }

            if (auth.Vendor != ExpectedTokenType)
            {
                NMathConfiguration.Log(@"Not distribution license key!");
                return;
            }

            string[] tokens = auth.Tag.Split('#');
            Key = auth.AuthKey;
            NMathConfiguration.Log(@"Key = {0}", Redact(Key));

            if (tokens.Length > 0)
            {
                string account = tokens[0];
                Account = account;
            }

            if (tokens.Length > 1)
            {
                bool hasSource = Boolean.Parse (tokens[1]);
                HasSource = hasSource;
                NMathConfiguration.Log(@"Has Source Code = {0}", HasSource);
            }

            if (tokens.Length > 2)
            {
                int seats = Int32.Parse (tokens[2]);
                Seats = seats;
                NMathConfiguration.Log(@"Seats = {0}", Seats == -1 ? @"Floating" : Seats.ToString());
            }
    
            IsPremium = ReadPremiumFlag(auth);
            NMathConfiguration.Log(@"Is Premium Edition = {0}", IsPremium);

            // Enabled only if the token's HasState accepts the product's numeric enum value;
            // IsLicenseValid applies the same test.
            IsEnabled = auth.HasState((int) Product);
            NMathConfiguration.Log(@"Is Enabled? = {0}", IsEnabled);

            IsEval = auth.CheckEvalType();
            NMathConfiguration.Log(@"EvalType? = {0}", IsEval);

            MaintenanceExpiration = ParseMaintenanceExpiration(auth);
            NMathConfiguration.Log(@"Maintenance Expiration set to: {0}", MaintenanceExpirationText);
            
            LicenseExpiration = ReadLicenseExpiration(auth);
            NMathConfiguration.Log(@"License Expiration set to: {0}", LicenseExpirationText);

            NMathConfiguration.Log(@"-------------------");            
            NMathConfiguration.Log(ToString());
            NMathConfiguration.Log();
        }

        /// <summary>
        /// Baseline state: default key, disabled, evaluation, zero seats and DateTime.MinValue for
        /// both dates.
        /// </summary>
        private void ClearFields()
        {
            Key = DefaultKey;
            Account = null;
            Seats = 0;
            HasSource = false;
            IsPremium = false;
            IsEnabled = false;
            IsEval = true;
            MaintenanceExpiration = DateTime.MinValue;
            LicenseExpiration = DateTime.MinValue;
        }

        /// <summary>
        /// Masks any non-empty key for logging, while null or empty input is returned as is.
        /// </summary>
        private static string Redact(string key)
        {
            return String.IsNullOrEmpty(key) ? key : @"***";
        }

        #endregion

        #region Initialize Helpers

        /// <summary>
        /// Search order is the key in NMathConfiguration, then the registry, then installation
        /// traces, then Mono. The first source with a non-empty key decides the result.
        /// </summary>
        internal static License ForProduct(Product product)
        {
            NMathConfiguration.Log(@"Searching license for {0} product ...", GetProductName(product));

            //
            // Check if license is in current domain.
            //

            if (! String.IsNullOrEmpty(NMathConfiguration.LicenseKey))
            {
                if (NMathConfiguration.LicenseKey.StartsWith(@"-----BEGIN PGP MESSAGE-----"))
                {
                    NMathConfiguration.Log(@"Found License Key in CurrentDomain: {0}", Redact(NMathConfiguration.LicenseKey));

                    // An armored key that fails validation yields a default license instead of an
                    // exception.
                    if (! IsLicenseValid(product, NMathConfiguration.LicenseKey))
                        return new License(product);
                    else
                        return new License(product, NMathConfiguration.LicenseKey);
                }
            }

            // A non-armored key set in configuration is used without IsLicenseValid.
            if (!String.IsNullOrEmpty(NMathConfiguration.LicenseKey))
            {
                NMathConfiguration.Log(@"Found License Key in CurrentDomain: {0}", Redact(NMathConfiguration.LicenseKey));
                return new License(product, NMathConfiguration.LicenseKey);
            }


            //
            // Check if license is in registry.
            //
            NMathConfiguration.Log(@"License Key not found in Current AppDomain, checking environment ...");

            string authString = FindAuthorizationStringInRegistry(product);

            if (! String.IsNullOrEmpty(authString))
            {
                if (authString.StartsWith(@"-----BEGIN PGP MESSAGE-----"))
                {
                    NMathConfiguration.Log(@"        Matching license found: " + Redact(authString));
                    NMathConfiguration.Log(@"         Matching username is: {0}", Redact(authString));

                    if (! IsLicenseValid(product, authString))
                        return new License(product);
                    else
                        return new License(product, authString);
                }
            }

            // A non-armored registry string is likewise used without validation.
            if (!String.IsNullOrEmpty(authString))
            {
                NMathConfiguration.Log(@"    Non-matching license found: " + Redact(authString));
                NMathConfiguration.Log(@"Found License Key in CurrentDomain: {0}", Redact(authString));
                return new License(product, authString);
            }

            NMathConfiguration.Log(@"   No license found on the machine ...");


            //
            // Check if Product is installed.
            //
            if (HasStoredLicense(product) || IsIntegrationServicesInstalled62())
            {
                NMathConfiguration.Log(@"Product installation folder found, assuming evaluation license ...");

                return new License(product);
            }

            if (NMathConfiguration.IsMono)
            {
                NMathConfiguration.Log(@"Running under mono, assuming evaluation license ...");
                return new License(product);
            }

            string msg = @"Couldn't find valid license for product: ";
            NMathConfiguration.Log(msg);

            // Reached only when no key exists, no installation trace is found and the runtime is
            // not Mono.
            throw new LicenseException(msg);
        }

        /// <summary>
        /// Strict checks run only when installation traces exist; otherwise any key passes
        /// unparsed. Checks run in order: product state, maintenance date against CutoffDate,
        /// expiry against the revoked token, and the premium flag. The first failing check returns
        /// false.
        /// </summary>
        private static bool IsLicenseValid(Product product, string key)
        {
            bool fromSource = HasStoredLicense(product) || IsIntegrationServicesInstalled62();

            if (!fromSource)
                return true;

            NMathConfiguration.Log(@"Checking license validity from source directory ... ");

            LicenseToken auth = new LicenseToken(key, ExpectedTokenType);

            // Verify that the license version is correct
            if (!auth.HasState((int) product))
            {
                NMathConfiguration.Log(@"Wrong license state found!");
                return false;
            }

            // Check Maintenance Expiration
            DateTime maint = ParseMaintenanceExpiration(auth);
            if (maint < CutoffDate)
            {
                NMathConfiguration.Log(@"Maintenance license check failed!");
                return false;
            }

            // Verify that we have an un-expired license when being run from a source directory
            DateTime license = ReadLicenseExpiration(auth);
            // Only expiring licenses (node-locked or evaluation) are compared. One expiring
            // earlier than the expiration read from the DefaultKey token counts as revoked.
            if (license < DateTime.MaxValue)
            {
                if (fromSource)
                {
                    // Check for the revoked authentcation string
                    LicenseToken revoked = new LicenseToken(
                        DefaultKey, ExpectedTokenType);

                    if (license < ReadLicenseExpiration(revoked))
                    {
                        NMathConfiguration.Log(@"License revoked!");
                        return false;
                    }
                }
                else
                {
                    NMathConfiguration.Log(
                        @"Non-evaluation {0} license does not expire but being run off source so skipping expiry check ...",
                        GetProductName(product));
                }
            }

            // Make sure the premium edition is installed
            if (! ReadPremiumFlag(auth))
            {
                NMathConfiguration.Log(@"Premium edition isn't installed!");
                return false;
            }

            NMathConfiguration.Log(@"License Check SUCCESS! ");
            return true;
        }

        /// <summary>
        /// Parses the fourth '#' field by trying yyMMdd, then yyyyMMdd, then general en-US parsing,
        /// then the current culture. A failed TryParse leaves DateTime.MinValue, which lies before
        /// CutoffDate and so reads as expired. Fewer than four fields also returns MinValue.
        /// </summary>
        internal static DateTime ParseMaintenanceExpiration (LicenseToken auth)
        {
            DateTime date = DateTime.MinValue;

            string[] tokens = auth.Tag.Split(new char[] { '#' });
            if (tokens.Length > 3)
            {
                try
                {
                    if (!DateTime.TryParseExact(tokens[3], 
                        @"yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        if (! DateTime.TryParseExact(tokens[3], 
                            @"yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                            if (! DateTime.TryParse(tokens[3], 
                                new CultureInfo(@"en-us"), DateTimeStyles.None, out date))
                                DateTime.TryParse(tokens[3], out date);
                }
                catch (Exception)
                {
                    NMathConfiguration.Log(
                        @"Could not parse maintenance expiration: {0}",
                        tokens[3]);
                }
            }
            return date;
        }

        /// <summary>
        /// Fewer than five fields gives false, and text that is not a boolean throws
        /// FormatException.
        /// </summary>
        internal static bool ReadPremiumFlag (LicenseToken auth)
        {
            string[] tokens = auth.Tag.Split(new char[] {'#'});
            if (tokens.Length <= 4)
                return false;

            return Boolean.Parse(tokens[4]);
        }

        /// <summary>
        /// Node-locked expiry takes precedence. An evaluation expiry is counted from the current
        /// time, so it moves forward on every call. Every other token never expires.
        /// </summary>
        internal static DateTime ReadLicenseExpiration (LicenseToken auth)
        {
            if (auth.NodeLocked)
                return auth.NodeLockedExpirationDate;

            if (auth.IsEval)
            {
                var eval = DateTime.Now;
                return eval.AddDays(auth.EvalDays);
            }

            return DateTime.MaxValue;
        }

        /// <summary>
        /// Installed means the registry holds a non-empty install path for the versioned name.
        /// Registry errors count as not installed.
        /// </summary>
        internal static bool HasStoredLicense(Product product)
        {
            string name = GetProductNameVersioned(product);
            string dir = null;

            try
            {
                dir = NMathConfiguration.ReadRegistryInstallPath(name);
            }
            catch (Exception)
            {
                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log(@"Couldn't open LocalMachine product install registry key!");
            }

            return !String.IsNullOrEmpty(dir);
        }

        /// <summary>
        /// Probes short-circuit in this order and stop at the first success. Each probe catches its
        /// own errors and reports false.
        /// </summary>
        private static bool IsIntegrationServicesInstalled62()
        {
            if (IsIntegrationServicesInstalled62WithUninstallRegistry()
                || IsIntegrationServicesInstalled62WithIsolatedStorageFile()
                || IsIntegrationServicesInstalled62WithProgramFilesDirectory()
                || IsIntegrationServicesInstalled62WithCurrentAssemblyDirectory())
                return true;

            return false;
        }

        private static bool IsIntegrationServicesInstalled62WithIsolatedStorageFile()
        {
            bool found = false;

            try
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForDomain())
                    found = store.FileExists(IsolatedStorageFileName);
            }
            catch (Exception ex)
            {
                found = false;

                NMathConfiguration.Log(@"Error checking for NMath installation using IsolatedStorageFile!");

                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log(ex);
            }

            if (! found)
                NMathConfiguration.Log(@"Couldn't find NMath product registration using IsolatedStorageFile!");

            return found;
        }

        private static bool IsIntegrationServicesInstalled62WithUninstallRegistry()
        {
            bool found = false;

            try
            {
                using (Microsoft.Win32.RegistryKey uninstallLookup
                    = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(UninstallPath))
                {
                    // OpenSubKey returns null when the path is missing, and the resulting
                    // exception is caught and reported as not found.
                    foreach (string subTokenName in uninstallLookup.GetSubKeyNames())
                    {
                        using (Microsoft.Win32.RegistryKey thisToken = uninstallLookup.OpenSubKey(subTokenName))
                        {
                            object productDetails = thisToken.GetValue(DisplayNameValue);

                            if (productDetails != null)
                            {
                                // Substring match, so any DisplayName containing the fragment
                                // counts.
                                if (productDetails.ToString().Contains(DisplayNameFragment))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }   
                    }   
                }
            }
            catch (Exception ex)
            {
                found = false;

                NMathConfiguration.Log(@"Error checking for NMath installation using Uninstall Registry!");

                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log(ex);
            }

            if (! found)
                NMathConfiguration.Log(@"Couldn't find NMath product registration using Uninstall Registry!");

            return found;
        }

        private static bool IsIntegrationServicesInstalled62WithProgramFilesDirectory()
        {
            bool found = false;

            try
            {
                // Checks the x86 folder first, then the native one; in a 32-bit process both can
                // resolve to the same folder.
                found = IsIntegrationServicesInstalled62WithProgramFilesDirectory(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86))
                    || IsIntegrationServicesInstalled62WithProgramFilesDirectory(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            }
            catch (Exception ex)
            {
                found = false;

                NMathConfiguration.Log(@"Error checking for NMath installation using ProgramFilesDirectory!");

                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log(ex);
            }

            if (! found)
                NMathConfiguration.Log(@"Couldn't find NMath product registration using ProgramFilesDirectory!");

            return found;
        }

        private static bool IsIntegrationServicesInstalled62WithProgramFilesDirectory(string programFiles)
        {
            bool found = false;

            try
            {
                // Only immediate child folders are matched. A missing folder throws, and that is
                // treated as not found.
                found = Directory.EnumerateDirectories(programFiles, InstallDirectoryPattern, SearchOption.TopDirectoryOnly).Any();
            }
            catch (Exception ex)
            {
                found = false;

                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log(ex);
            }

            return found;
        }

        private static bool IsIntegrationServicesInstalled62WithCurrentAssemblyDirectory()
        {
            try
            {
                // Looks beside the executing assembly for the file both without and with the dll
                // extension.
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                return File.Exists(Path.Combine(dir, @"CenterSpace.Math.NET"))
                    || File.Exists(Path.Combine(dir, @"CenterSpace.Math.NET.dll"));
            }
            catch (Exception ex)
            {
                if (NMathConfiguration.LogVerbose)
                    NMathConfiguration.Log(ex);

                return false;
            }
        }

        /// <summary>
        /// Registry errors are swallowed and give null, so ForProduct moves on to the installation
        /// checks.
        /// </summary>
        private static string FindAuthorizationStringInRegistry(Product product)
        {
            string name = GetProductName(product);

            string authProps = null;
            try
            {
                authProps = NMathConfiguration.ReadRegistryLicenseKey(name);
            }
            catch
            {
            }

            return authProps;
        }

        #endregion

        #region Static formatting methods

        /// <summary>
        /// Name used for the registry license lookup and in logs. Enum values not listed give
        /// "Unknown".
        /// </summary>
        internal static string GetProductName(Product product)
        {
            switch (product)
            {
                case Product.NMath:
                    return @"NMath";
                case Product.NMathStats:
                    return @"NMath Stats";
            }
            return @"Unknown";
        }

        /// <summary>
        /// Name used for the registry install path lookup; NMathStats has the same text here and in
        /// GetProductName.
        /// </summary>
        internal static string GetProductNameVersioned(Product product)
        {
            switch (product)
            {
                case Product.NMath:
                    return @"NMath Premium";
                case Product.NMathStats:
                    return @"NMath Stats";
            }
            return @"Unknown";
        }

        #endregion
    }
}
