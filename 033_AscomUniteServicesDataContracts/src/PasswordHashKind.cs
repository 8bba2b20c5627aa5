namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Password hashing kinds.
    /// </summary>
    public enum PasswordHashKind
    {
        /// <summary>
        /// Unknown or unrecognized password hashing algorithm.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Verified supported.
        /// 
        /// It said Active Record Cryptfile.
        /// 
        /// No point in having two algorithms nor a system still using this. There is no documentation to recode from it.
        /// 
        /// Looking around a bit, online documentation for Ruby from 2008 or so, say that this old style uses Crypt3::
        /// https://ruby-doc.org/stdlib-1.8.7/libdoc/webrick/rdoc/WEBrick/HTTPAuth/Htpasswd.html
        /// 
        /// Remark: This was a snippet of Ruby (rails) code that in essence behaves like crypt3
        /// </summary>
        Crypt3,

        /// <summary>
        /// Verified supported.
        /// </summary>
        Pkcs5V2,
        Argon2,
    }
}
