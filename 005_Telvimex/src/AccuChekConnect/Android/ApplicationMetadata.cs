using System;
using System.Globalization;
using System.Linq;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using AndroidX.Core.Content;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using UserInterfaceType = Telvimex.AccuChekConnect.Core.UserInterfaceType;

namespace Telvimex.AccuChekConnect.Android
{
    /// <summary>
    /// Android specific implementation of <see cref="IApplicationMetadata"/>.
    /// </summary>
    public class ApplicationMetadata : IApplicationMetadata
    {
        /// <summary>
        /// AC360 Application ID prefix
        /// </summary>
        private const string Ac360AppIdPrefix = "2.16.840.1.113995.4.100.4.2.";

        /// <summary>
        /// Default value if no SIM or other country identifier is available on device.
        /// </summary>
        private const string DefaultCountryCode = "default";

        /// <summary>
        /// Settings storage handle used to fetch OID and client ID.
        /// </summary>
        private readonly IUserSettingsStorage _settingsStorage;

        /// <summary>
        /// UI context handle used to fetch context for external information.
        /// </summary>
        private readonly Context _context;

        /// <summary>
        /// Returns the GTIN for this app from either the manifest of the AP (Android) or the info.plist of the IP (iOS).
        /// </summary>
        public string GTIN => "00365702700017";

        /// <summary>
        /// Returns the version set in the package manifest or info.plist file.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                // Any failure of the lookup ends in an empty string instead of an exception, so
                // callers must handle "".
                try
                {
                    // Android $versionname
                    return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionName;
                }
                catch (PackageManager.NameNotFoundException e)
                {
                    Console.Error.WriteLine(e);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }

                // Reached only when the package lookup threw.
                return string.Empty;
            }
        }

        /// <summary>
        /// Indicates if current device is a Phone or a Tablet.
        /// Because of the specific nature of the Android ecosystem, this value could change between
        /// calls considering that some devices, usually tablet, could end up making phone calls.
        /// </summary>
        public UserInterfaceType UserInterfaceType
        {
            get
            {
                // Without the phone state permission the telephony type is never queried and the
                // device is reported as a phone.
                if (ContextCompat.CheckSelfPermission(this._context, Manifest.Permission.ReadPhoneState) == Permission.Granted)
                {
					// A phone type of None means the device has no telephony radio, which is taken
					// as a tablet.
					return ((TelephonyManager)this._context.GetSystemService(Context.TelephonyService)).PhoneType == PhoneType.None ?
                        UserInterfaceType.Tablet :
                        UserInterfaceType.Phone;
                }
                else
                {
                    return UserInterfaceType.Phone;
                }
            }
        }

        /// <summary>
        /// Should return an unique identifier: 3GUID (android) / IDFV (ios)
        /// </summary>
        public string AppInstallUniqueId
        {
            get
            {
                // Null here means the key was never written; only then is a new identifier
                // generated.
                var appInstallUniqueId = _settingsStorage.GetString("congo_APP_INSTALL_UNIQUE_ID", null);
                if (appInstallUniqueId == null)
                {
                    // as this is only a temporary solution and has no special meaning
                    // no special database version provided for this information
                    appInstallUniqueId = GenerateOID();
                    // Persisting before returning makes every later read, including after a
                    // restart, return the same identifier until the storage is cleared or the
                    // setter overwrites it.
                    SetAppInstallUniqueId(appInstallUniqueId);
                }

                return appInstallUniqueId;
            }
        }

        /// <summary>
        /// Sets an unique identifier for 3GUID support, setter only needed in ApplicationMetaDataTests
        /// </summary>
        /// <param name="id">Unique Identifier for an app install (mapping to 3GUID and IDFV)</param>
        public void SetAppInstallUniqueId(string id)
        {
            // Overwrites any identifier the getter generated; the getter returns this value from
            // then on.
            _settingsStorage.SetString("congo_APP_INSTALL_UNIQUE_ID", id);
        }

        /// <summary>
        /// Should return generated device OID.
        /// </summary>
        public string DeviceOID
        {
            get
            {
                // Null here means the key was never written; only then is a new OID generated.
                var deviceOID = _settingsStorage.GetString("congo_APP_DEVICE_OID", null);
                if (deviceOID == null)
                {
                    // as this is only a temporary solution and has no special meaning
                    // no special database version provided for this information
                    deviceOID = GenerateOID();
                    // Persisting before returning makes every later read, including after a
                    // restart, return the same OID until the storage is cleared or the setter
                    // overwrites it.
                    SetDeviceOID(deviceOID);
                }

                return deviceOID;
            }
        }

        /// <summary>
        /// Sets a Device OID, setter only needed in ApplicationMetaDataTests
        /// </summary>
        /// <param name="id">OID for mobile device</param>
        public void SetDeviceOID(string id)
        {
            // Overwrites any OID the getter generated; the getter returns this value from then on.
            _settingsStorage.SetString("congo_APP_DEVICE_OID", id);
        }

        /// <summary>
        /// Should return application specific OID
        /// </summary>
        public string ClassId => "2.16.840.1.113995.4.100.3.2.9.1";

        /// <summary>
        /// Gets the country code of the current locale configuration.
        /// Returns the ISO-3166 country code in all capital:
        /// A-2 format e.g. DE for Germany
        /// </summary>
        public string CountryCode => this._context.Resources.Configuration
                                        .Locale
                                        .Country;

        /// <summary>
        /// Generate a three letter country code (ISO-3166) from the default locale i.e. the current region.
        /// Emits string "default" in case of failure as defined in AC-1669/AC-1449.
        /// </summary>
        public string GetThreeLetterISOCountryCode()
        {
            string countryCode;

            // An empty or blank region name skips the three-letter lookup and falls straight back
            // to "default".
            if (RegionInfo.CurrentRegion.Name.Trim().Length == 0)
            {
                countryCode = DefaultCountryCode;
            }
            else
            {
                try
                {
                    // This property may throw for regions without an ISO code; the catch below
                    // maps that to "default" as well.
                    countryCode = RegionInfo.CurrentRegion.ThreeLetterISORegionName;
                }
                catch (Exception)
                {
                    countryCode = DefaultCountryCode;
                }
            }

            return countryCode;
        }

        /// <summary>
        /// Initializes a new ApplicationMetadata.
        /// </summary>
        /// <param name="settingsStorage">The settings storage handle to read/save data</param>
        /// <param name="context">The context handle used to obtain information about the device</param>
        public ApplicationMetadata(IUserSettingsStorage settingsStorage, Context context)
        {
            _settingsStorage = settingsStorage;
            _context = context;
        }

        /// <summary>
        /// Generates a org id and returns it.
        /// </summary>
        /// <returns>Generated OID in string format.</returns>
        private string GenerateOID()
        {
            // A fresh random UUID on every call, so an identifier only stays the same because the
            // getters persist the first one generated.
            var uuid = Java.Util.UUID.RandomUUID();
            long lsb = uuid.MostSignificantBits;
            long msb = uuid.LeastSignificantBits;
            byte[] loArray = BitConverter.GetBytes(lsb);
            byte[] hiArray = BitConverter.GetBytes(msb);
            // The 16 bytes are read by Java's BigInteger as one signed big-endian number, so the
            // result can be negative.
            var bigint = new Java.Math.BigInteger(loArray.Concat(hiArray).ToArray());

            // A leading minus sign is replaced by "1" so the suffix stays all digits; e.g. a value
            // of -4711 gives the prefix followed by "14711".
            return $"{Ac360AppIdPrefix}{bigint.ToString().Replace("-", "1")}";
        }

        /// <summary>
        /// Checks if in in use input method is a propriarity input method (an customized input method)
        /// </summary>
        /// <param name="resolver">content resolver handle for a secure settings check</param>
        /// <returns>True if it is e.g. an htc or lge input method, false otherwise</returns>
        public static bool IsInputMethodProprietary(ContentResolver resolver)
        {
            // The LGE check runs only when the HTC check returned false.
            return IsInputMethodHtcSense(resolver) || IsInputMethodLge(resolver);
        }

        /// <summary>
        /// Checks if in in use input method is Htc Sense (an propriarity input method (an customized input method))
        /// </summary>
        /// <param name="resolver">content resolver handle for a secure settings check</param>
        /// <returns>True if it is e.g. an htc input method, false otherwise</returns>
        private static bool IsInputMethodHtcSense(ContentResolver resolver)
        {
            // Substring match: any default input method whose identifier contains "com.htc"
            // anywhere counts.
            return IsInputMethodOfType(resolver, "com.htc");
        }

        /// <summary>
        /// Checks if in in use input method is Lge Sense (an propriarity input method (an customized input method))
        /// </summary>
        /// <param name="resolver">content resolver handle for a secure settings check</param>
        /// <returns>True if it is e.g. an lge input method, false otherwise</returns>
        private static bool IsInputMethodLge(ContentResolver resolver)
        {
            // Substring match: any default input method whose identifier contains "com.lge"
            // anywhere counts.
            return IsInputMethodOfType(resolver, "com.lge");
        }

        /// <summary>
        /// Checks if in in use input method is of certain type
        /// </summary>
        /// <param name="resolver">content resolver handle for a secure settings check</param>
        /// <param name="type">type to test for</param>
        /// <returns>True if it is e.g. a lge input method, false otherwise</returns>
        private static bool IsInputMethodOfType(ContentResolver resolver, string type)
        {
            // matching default_input_method to currently in use input method
            return Settings.Secure.GetString(resolver, Settings.Secure.DefaultInputMethod).Contains(type);
        }
    }
}
