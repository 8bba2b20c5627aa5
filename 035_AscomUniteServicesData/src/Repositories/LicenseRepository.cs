namespace Ascom.Unite.Services.Data.Repositories {
  using Ascom.Unite.License.Utilities.Models;
  using Ascom.Unite.Services.Data.Converters;
  using Ascom.Unite.Services.Data.Models;
  using Ascom.Unite.Services.DataContracts;
  using Ascom.Unite.Services.Exceptions;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Configuration;
  using System.Data.Entity;
  using System.Diagnostics;
  using System.Globalization;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Text;
  using System.Xml.Linq;

  /// <summary>
  /// Every License row carries an HMAC over its key columns. Any change to Site, AddedDate,
  /// LastValidatedDate, LicenseData, Product or SignatureVersion must be followed by a new
  /// Signature, or GetLicenses logs the row as corrupt.
  /// </summary>
  public class LicenseRepository : Repository {
    #region Fields

    private const string LicenseType = "bLicType"; // Type of license (remote/local)
    private const int SignatureVersion = 2;

    #endregion Fields

    #region Constructors

    public LicenseRepository() : this( ConfigurationManager.ConnectionStrings[ "Context" ].ConnectionString ) {
    }

    public LicenseRepository( string connectionString ) : base( connectionString ) {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Adds the specified datacontract to the database
    /// </summary>
    /// <param name="xml">XML license data</param>
    /// <param name="data">Binary license data</param>
    /// <param name="clearCache">Method to call to clear the cache for an existing license (optional)</param>
    /// <returns>returns the LicenseDataContract for the license</returns>
    /// <exception cref="InvalidLicenseContentException">Thrown when the contents of the license do not represent a valid license file.</exception>
    public virtual LicenseDataContract AddOrUpdateLicense( XDocument xml, byte[] data, Action<LicenseDataContract> clearCache = null ) {
      // Across all products there must be exactly one bLicType entry. GetLicensedSiteFromDocument
      // relies on this because it selects a single product.
      Ascom.Unite.License.Utilities.LicenseDocument licenseDocument = Ascom.Unite.License.Utilities.LicenseDocument.LoadFromXml( xml );

      // Check for a valid license - must be something in license
      if ( licenseDocument.Products.SelectMany( item => item.LicenseEntries ).Count( item => item.Key == LicenseType ) != 1 ) {
        throw new InvalidLicenseContentException( "The license content does not contain a Key element with a name attribute with value bLicType." );
      }

      using( Context context = new Context( connectionString ) ) {
        // Resolve the site before the lookup, because an existing license is matched on both
        // product and site.
        Site site = GetLicensedSiteFromDocument( context, licenseDocument );

        // Get the product codes from the license.
        IEnumerable<string> productTypes = licenseDocument.Products.Select(product => product.Type);

        // See if this is an existing license.
        License license = context.Licenses.Where(lic => productTypes.Contains(lic.Product)).ToList().SingleOrDefault(lic => lic.Site == site);

        // If we have already stored this license, then update the internal license document from the new one that was passed in
        if(license == null) {
          license = new License();
          context.Licenses.Add(license);
        }
        else if(clearCache != null) {
          // Clear the cache for the license as it is about to change
          clearCache(LicenseConverter.Convert(license));
        }

        // Update everything else
        license.Product = licenseDocument.Products.First().Type;
        license.LicenseData = xml.ToString();
        license.AddedDate = RoundToSeconds( DateTime.UtcNow );
        license.FileContents = data;
        license.Site = site;
        license.SignatureVersion = SignatureVersion;
        // This must come after every hashed field, including SignatureVersion, has been set.
        // FileContents is not part of the current hash.
        license.Signature = ComputeSignatureHash( license );

        context.SaveChanges();

        return LicenseConverter.Convert( license );
      }
    }

    /// <summary>
    /// Returns all available datacontracts in the database
    /// </summary>
    /// <returns>returns all available LicenseDataContract's in the database</returns>
    public virtual IEnumerable<LicenseDataContract> GetLicenses() {
      using( Context context = new Context( connectionString ) ) {
        foreach( License item in context.Licenses.ToList() ) {
          // A row with a null Signature throws in ByteArrayCompare.
          if( !ByteArrayCompare( item.Signature, ComputeSignatureHash( item ) ) ) {
            bool isOk = true;

            // A row with no SignatureVersion that still matches the old hash is re-signed with the
            // current scheme and is not logged. SaveChanges below stores that upgrade.
            if( item.SignatureVersion == null && ByteArrayCompare( item.Signature, ComputeSignatureHashOld( item ) ) ) {
              isOk = false;
              item.SignatureVersion = SignatureVersion;
              item.Signature = ComputeSignatureHash( item );
            }

            // A license that fails verification is logged but still returned.
            if( isOk ) {
              string message = string.Format( CultureInfo.InvariantCulture, "The license for product code {0} on site {1} is corrupt and is invalid.", item.Product, (item.Site != null ? item.Site.Name : string.Empty) );
              LoggerSupport.Write( TraceEventType.Error, EventIds.LicenseError, "Error reading license", message );
            }
          }
        }

        context.SaveChanges();

        return context.Licenses.OrderBy( l => l.AddedDate ).ToList().Select(item => LicenseConverter.Convert(item));
      }
    }

    /// <summary>
    /// Returns the datacontract by the given id
    /// </summary>
    /// <param name="id">id of the datacontract to get from the database</param>
    /// <returns>returns the LicenseDataContract</returns>
    public virtual LicenseDataContract GetLicense( int id ) {
      using( Context context = new Context( connectionString ) ) {
        return LicenseConverter.Convert( context.Licenses.Single( license => license.Id == id ) );
      }
    }

    /// <summary>
    /// Deletes a license
    /// </summary>
    /// <param name="licenseId">id of license</param>
    public virtual void DeleteLicense( int licenseId ) {
      using( Context context = new Context( connectionString ) ) {
        License licenseToRemove = context.Licenses.Single( license => license.Id == licenseId );
        context.Entry( licenseToRemove ).State = EntityState.Deleted;
        context.SaveChanges();
      }
    }

    /// <summary>
    /// Sets the last validated date of the license
    /// </summary>
    /// <param name="id">id of the datacontract to get from the database</param>
    /// <returns>returns the LicenseDataContract</returns>
    public virtual LicenseDataContract UpdateLastValidated( int id ) {
      using(Context context = new Context(connectionString)) {
        License license = context.Licenses.Single(item => item.Id == id);

        // LastValidatedDate is part of the hash, so the row has to be signed again.
        license.LastValidatedDate = RoundToSeconds( DateTime.UtcNow );

        license.SignatureVersion = SignatureVersion;
        license.Signature = ComputeSignatureHash(license);

        context.SaveChanges();

        return LicenseConverter.Convert(license);
      }
    }

    /// <summary>
    /// Updates the site for a license
    /// </summary>
    /// <param name="licenseId">unique id of license to update</param>
    /// <param name="document">license from which site is obtained</param>
    public virtual void UpdateLicensedSiteFromDocument( int licenseId, Ascom.Unite.License.Utilities.LicenseDocument document ) {
      using( Context context = new Context( connectionString ) ) {
        License license = context.Licenses.Single( item => item.Id == licenseId );
        Site site = GetLicensedSiteFromDocument( context, document );

        // Site is part of the hash, so the row is signed again after it changes.
        license.Site = site;
        license.SignatureVersion = SignatureVersion;
        license.Signature = ComputeSignatureHash( license );

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Update the consumed instances count for a site and license keycode
    /// </summary>
    /// <param name="softwareType"></param>
    /// <param name="licenseKey"></param>
    /// <param name="consumedCount"></param>
    public virtual void StoreConsumedCount( string softwareType, string licenseKey, int consumedCount, int siteId ) {
      using( Context context = new Context( connectionString ) ) {
        // Update the consumed count of the record exists: else, create a new record
        LicenseUtilizationRecord licenseUtilizationRecord = context.LicenseUtilizationRecords.Include( "Site" ).SingleOrDefault( item => item.SoftwareType.Equals( softwareType, StringComparison.InvariantCultureIgnoreCase ) && item.LicenseKey.Equals( licenseKey, StringComparison.InvariantCultureIgnoreCase ) && item.Site.Id == siteId );

        if ( licenseUtilizationRecord != null ) {
          licenseUtilizationRecord.ConsumedCount = consumedCount;
        }
        else {
          // Single throws if siteId does not exist.
          licenseUtilizationRecord = new LicenseUtilizationRecord {
            ConsumedCount = consumedCount,
            SoftwareType = softwareType,
            LicenseKey = licenseKey,
            Site = context.Sites.Single( item => item.Id == siteId )
          };
          context.LicenseUtilizationRecords.Add( licenseUtilizationRecord );
        }

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Update the consumed instances count for a local license (no site) and license keycode
    /// </summary>
    /// <param name="softwareType"></param>
    /// <param name="licenseKey"></param>
    /// <param name="consumedCount"></param>
    public virtual void StoreConsumedCount( string softwareType, string licenseKey, int consumedCount ) {
      using( Context context = new Context( connectionString ) ) {
        // Update the consumed count of the record exists: else, create a new record
        LicenseUtilizationRecord licenseUtilizationRecord = context.LicenseUtilizationRecords.SingleOrDefault( item => item.SoftwareType.Equals( softwareType, StringComparison.InvariantCultureIgnoreCase ) && item.LicenseKey.Equals( licenseKey, StringComparison.InvariantCultureIgnoreCase ) && item.Site == null );

        if ( licenseUtilizationRecord != null ) {
          licenseUtilizationRecord.ConsumedCount = consumedCount;
        }
        else {
          licenseUtilizationRecord = new LicenseUtilizationRecord() { ConsumedCount = consumedCount, SoftwareType = softwareType, LicenseKey = licenseKey, Site = null };
          context.LicenseUtilizationRecords.Add( licenseUtilizationRecord );
        }

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Returns all available LicenseUtilizationRecordDataContracts in the database
    /// </summary>
    /// <returns>returns all available LicenseUtilizationRecordDataContract's in the database</returns>
    public virtual IEnumerable<LicenseUtilizationRecordDataContract> GetLicenseUtilizationRecords() {
      using( Context context = new Context( connectionString ) ) {
        return context.LicenseUtilizationRecords.Include( "Site" ).ToList().Select( item => LicenseUtilizationRecordConverter.Convert( item ) );
      }
    }

    /// <summary>
    /// Return the utilisation count of the specified license for specified site
    /// </summary>
    /// <param name="softwareType"></param>
    /// <param name="licenseKey"></param>
    /// <param name="siteId"></param>
    /// <returns></returns>
    public virtual LicenseUtilizationRecordDataContract GetLicenseUtilizationRecord( string softwareType, string licenseKey, int? siteId ) {
      LicenseUtilizationRecord licenseUtilizationRecord = null;

      using( Context context = new Context( connectionString ) ) {
        // A null siteId selects the local record with no site. Null is returned when nothing
        // matches, and more than one match throws.
        if ( siteId != null ) {
          licenseUtilizationRecord = context.LicenseUtilizationRecords.Include( "Site" ).SingleOrDefault( item => item.Site != null && item.Site.Id == siteId && item.SoftwareType.Equals( softwareType, StringComparison.InvariantCultureIgnoreCase ) && item.LicenseKey.Equals( licenseKey, StringComparison.InvariantCultureIgnoreCase ) );
        }
        else {
          licenseUtilizationRecord = context.LicenseUtilizationRecords.Include( "Site" ).SingleOrDefault( item => item.Site == null && item.SoftwareType.Equals( softwareType, StringComparison.InvariantCultureIgnoreCase ) && item.LicenseKey.Equals( licenseKey, StringComparison.InvariantCultureIgnoreCase ) );
        }
      }

      if ( licenseUtilizationRecord == null ) {
        return null;
      }

      return LicenseUtilizationRecordConverter.Convert( licenseUtilizationRecord );
    }

    /// <summary>
    /// A site is resolved only when the bLicType value parses as the integer 0. A missing product,
    /// text that does not parse, or any other value returns null.
    /// </summary>
    private static Site GetLicensedSiteFromDocument( Context context, Ascom.Unite.License.Utilities.LicenseDocument document ) {
      Site site = null;

      // Try to locate a site by the platform module associated with the license key.
      // For local licenses, the license type will be 0.
      Product product = document.Products.SingleOrDefault( candidate => candidate.LicenseEntries.ContainsKey( LicenseType ) );
      int licenseType;

      if ( product != null && Int32.TryParse( product.LicenseEntries[ LicenseType ].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out licenseType ) && licenseType == 0 ) {
        // Find out if a module key in the license matches a module key in the database.
        // There can be zero or more capabilities assigned to a module key for a product.
        // Since one license key could produce many module keys, we need to test them all.
        string moduleKey = product.ModuleKeyConstraint.TrimStart(new char[] { '0' });
        // Capabilities with a module are ordered by site id, and those without a module come last.
        // When several capabilities match, the lowest site id wins.
        UniteCapability uniteCapability = context.UniteCapabilities.OrderBy(item => item.Capability.Module != null ? item.Capability.Module.Site.Id : System.Int32.MaxValue).ToList().FirstOrDefault(item => item.ModuleKey.TrimStart(new char[] { '0' }) == moduleKey);

        // If we found one, then get the associated site.
        if ( uniteCapability != null && uniteCapability.Capability != null ) {
          site = ( uniteCapability.Capability.Module != null ) ? uniteCapability.Capability.Module.Site : null;
        }

        // If we did not find a capability for the module, then try to use the site.
        // We can do this when there is only one site in the database.
        if(site == null) {
          // The single-site fallback applies only when the database holds exactly one site.
          // Otherwise a LicenseNotFound validation error is raised.
          if(context.Sites.Count() == 1) {
            site = context.Sites.Single();
          }
          else {
            throw new LicenseValidationException( string.Format( CultureInfo.InvariantCulture, "Unable to find a single, matching site for module key {0}.", moduleKey ) ) { Reason = LicenseValidationReason.LicenseNotFound };
          }
        }
      }

      return site;
    }

    private static bool ByteArrayCompare( byte[] a1, byte[] a2 ) {
      // This compares element by element. a1 must not be null, and a null a2 compares unequal.
      return ( (IStructuralEquatable)a1 ).Equals( a2, StructuralComparisons.StructuralEqualityComparer );
    }

    private static byte[] ComputeSignatureHash( License lic ) {
      // The HMAC key must never change, or every stored signature fails to verify.
      byte[] saltSignature = new Guid( "E4B4164A-6DEC-42C0-870B-637D764DE7A7" ).ToByteArray();
      // A row without SignatureVersion hashes this fixed text, so its stored signature never
      // matches a hash computed from its data.
      byte[] licData = Encoding.Unicode.GetBytes( "invalid signature version" );

      // the lic.SignatureVersion is used to do a checksum of the lic.SignatureVersion column and any future added ones.
      // if more columns are added, the numbers used here need to be updated to concatenate the original column data with
      // the new column data and hashed with the hash, and then compared.

      if ( lic.SignatureVersion != null ) {
        // The fields are joined without separators, as UTF-16 text, with dates in whole seconds. A
        // missing Site or LastValidatedDate adds nothing. For example, site 7 contributes "7" and
        // a missing site contributes "". The order and formats must stay exactly as they are for
        // existing signatures to verify.
        licData = Encoding.Unicode.GetBytes( ( lic.Site != null ? lic.Site.Id.ToString( CultureInfo.InvariantCulture ) : string.Empty ) + lic.AddedDate.ToString( "yyyyMMddHHmmss", CultureInfo.InvariantCulture ) + ( lic.LastValidatedDate != null ? lic.LastValidatedDate.Value.ToString( "yyyyMMddHHmmss", CultureInfo.InvariantCulture ) : string.Empty ) + lic.LicenseData + lic.Product + lic.SignatureVersion.ToString() );
      }

      HMACSHA512 hmac = new HMACSHA512( saltSignature );
      // The result is 64 bytes.
      return hmac.ComputeHash( licData );
    }

    /// <summary>
    /// This hash code computation should never be used as it was corrupt and only still exists so that licenses signed with it will still validate
    /// </summary>
    /// <param name="lic"></param>
    /// <returns></returns>
    public static byte[] ComputeSignatureHashOld( License lic ) {
      byte[] saltSignature = new Guid( "E4B4164A-6DEC-42C0-870B-637D764DE7A7" ).ToByteArray();
      // Union keeps only the first occurrence of each byte value from the text and the
      // FileContents. Like the 12-hour "hh" format and the iteration count, it must stay as it is
      // for rows signed this way to match.
      PasswordDeriveBytes derived = new PasswordDeriveBytes( Encoding.Unicode.GetBytes( ( lic.Site != null ? lic.Site.Id.ToString( CultureInfo.InvariantCulture ) : string.Empty ) + lic.AddedDate.ToString( "yyyyMMddhhmmss", CultureInfo.InvariantCulture ) + ( lic.LastValidatedDate != null ? lic.LastValidatedDate.Value.ToString( "yyyyMMddhhmmss", CultureInfo.InvariantCulture ) : string.Empty ) + lic.LicenseData + lic.Product ).Union( lic.FileContents ).ToArray(), saltSignature );
      derived.IterationCount = 1237;
      TripleDESCryptoServiceProvider rc2CryptoServiceProvider = new TripleDESCryptoServiceProvider();
      // This derives a 24-byte key, which is compared directly with the stored Signature.
      return derived.CryptDeriveKey( "TripleDES", "SHA1", 192, rc2CryptoServiceProvider.IV );
    }

    /// <summary>
    /// The hash formats dates only to the second. Storing whole seconds leaves no fraction that
    /// could change the formatted value once stored. Sub-millisecond ticks are dropped and the
    /// result has Kind Unspecified.
    /// </summary>
    private static DateTime RoundToSeconds( DateTime dateTimeToRound ) {
      // Get the structure truncated to whole milliseconds
      DateTime datetimeWithoutMilliseconds = new DateTime( dateTimeToRound.Year, dateTimeToRound.Month, dateTimeToRound.Day, dateTimeToRound.Hour, dateTimeToRound.Minute, dateTimeToRound.Second, dateTimeToRound.Millisecond );

      // Move to the nearest second
      datetimeWithoutMilliseconds = datetimeWithoutMilliseconds.Millisecond > 499 ? datetimeWithoutMilliseconds.AddMilliseconds(1000 - datetimeWithoutMilliseconds.Millisecond) : datetimeWithoutMilliseconds.AddMilliseconds(-datetimeWithoutMilliseconds.Millisecond);

      // For example, .500 seconds rounds up to the next second, and .499 rounds down.
      return datetimeWithoutMilliseconds;
    }
    #endregion Methods
  }
}
