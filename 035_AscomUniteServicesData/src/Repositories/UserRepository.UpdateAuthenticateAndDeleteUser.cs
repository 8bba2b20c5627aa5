namespace Ascom.Unite.Services.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.DirectoryServices.AccountManagement;
    using System.Globalization;
    using System.Linq;
    using System.Security.Claims;
    using System.ServiceModel;
    using System.Text;

    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Authorization;
    using Ascom.Unite.Services.Exceptions;
    using Ascom.Unite.UtilityLibrary.DotNet;
    using Ascom.Unite.UtilityLibrary.EntityFramework;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Claim = System.Security.Claims.Claim;

    /// <summary>
    /// User Repository
    /// </summary>
    /// <seealso cref="Ascom.Unite.Services.Data.Repositories.Repository" />
    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Updates the user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>
        /// The updated <see cref="UserDataContract"/> that was updated.
        /// </returns>
        public virtual UserDataContract UpdateUser(UserDataContract user)
        {
            using (var db = new Context(connectionString))
            {
                var dbUser = db.Users.Single(item => item.Id == user.Id);

                if (!dbUser.Timestamp.SequenceEqual(user.Timestamp))
                {
                    throw new UpdateConflictException(typeof(User), user.Id, user.Timestamp, dbUser.Timestamp);
                }

                if (user.UusId == 0)
                {
                    user.UusId = this.GetFreeUusid();
                }

                if (user.SipId.IsNullOrEmpty() && user.SipId != dbUser.SipId)
                {
                    // sip id removed
                    user.SipPassword = string.Empty;
                }

                if (!user.SipPassword.IsNullOrEmpty() && user.SipPassword != dbUser.SipPassword)
                {
                    var salt = HashHelper.CreateRandomSalt(16);
                    user.SipPassword = HashHelper.ByteArrayToString(HashHelper.EncryptSipPassword(user.SipPassword, this.sipKey, salt));
                }

                Converters.UserConverter.Populate(dbUser, user);

                if (user.UserName.IsNullOrEmpty())
                {
                    dbUser.PasswordHash = dbUser.PasswordSalt = string.Empty;
                    dbUser.PasswordHash2 = string.Empty;
                }

                db.SaveChanges();

                return Converters.UserConverter.Convert(dbUser);
            }
        }

        /// <summary>
        /// Resets the password.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        public virtual void ResetPassword(UserDataContract user, string password)
        {
            using (var db = new Context(connectionString))
            {
                var dbUser = db.Users.Single(u => u.Username == user.UserName);

                if (user.SidAd is null)
                {
                    if (dbUser.UusId == 0)
                    {
                        dbUser.UusId = this.GetFreeUusid();
                    }

                    var crypt3Hash = HashHelper
                        .GenerateCrypt3Hash(HashHelper.GenerateCrypt3Hash("at", user.UusId.ToStringInvariant()).Substring(11), password);

                    var saltOfUa = HashHelper.CreateRandomSalt(192);
                    var passwordHash = HashHelper.GeneratePkcs5Hash(saltOfUa, password);

                    dbUser.PasswordHash = HashHelper.ByteArrayToString(passwordHash);
                    dbUser.PasswordSalt = HashHelper.ByteArrayToString(saltOfUa);
                    dbUser.PasswordHash2 = crypt3Hash;
                }
                else
                {
                    // reset any Unite-stored passwords if we now use AD
                    dbUser.PasswordHash = null;
                    dbUser.PasswordSalt = null;
                }

                dbUser.Sid = user.SidAd;

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <exception cref="System.UnauthorizedAccessException">Invalid username or password</exception>
        public virtual void ChangePassword(string userName, string oldPassword, string newPassword)
        {
            using (var db = new Context(connectionString))
            {
                if (!this.Authenticate(userName, oldPassword).IsAuthenticated)
                {
                    throw new UnauthorizedAccessException("Invalid username or password");
                }

                var dbUser = db.Users.Single(u => u.Username == userName);

                if (dbUser.UusId == 0)
                {
                    dbUser.UusId = this.GetFreeUusid();
                }

                var crypt3Hash = HashHelper
                    .GenerateCrypt3Hash(HashHelper.GenerateCrypt3Hash("at", dbUser.UusId.ToStringInvariant()).Substring(11), newPassword);

                var saltOfUa = HashHelper.CreateRandomSalt(192);
                var passwordHash = HashHelper.GeneratePkcs5Hash(saltOfUa, newPassword);

                dbUser.PasswordHash = HashHelper.ByteArrayToString(passwordHash);
                dbUser.PasswordSalt = HashHelper.ByteArrayToString(saltOfUa);
                dbUser.PasswordHash2 = crypt3Hash;

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Resets the failed login attempts.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <exception cref="Ascom.Unite.Services.Exceptions.ItemNotFoundException">User with username: {0} does not exist in database.</exception>
        public void ResetFailedLoginAttempts(string username)
        {
            using (var context = new Context(connectionString))
            {
                var user = context.Users.FirstOrDefault(u => u.Username == username);
                if (user == null)
                {
                    throw new ItemNotFoundException($"User with username: {username} does not exist in database");
                }

                ResetFailedLoginAttempts(context, user);
            }
        }

        /// <summary>
        /// Resets the failed login attempts.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="user">The user.</param>
        private static void ResetFailedLoginAttempts(Context context, User user)
        {
            if (user.FailedLoginAttempts == 0)
            {
                return;
            }

            user.FailedLoginAttempts = 0;
            context.SaveChanges();
        }

        /// <summary>
        /// Determines whether [is user blocked] [the specified username].
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="pol">The pol.</param>
        /// <returns>
        ///   <c>true</c> if [is user blocked] [the specified username]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Method was called without a password policy.</exception>
        /// <exception cref="Ascom.Unite.Services.Exceptions.ItemNotFoundException">User with username: {0} does not exist in database.</exception>
        public bool IsUserBlocked(string username, PasswordPolicy pol)
        {
            using (var context = new Context(connectionString))
            {
                if (pol == null)
                {
                    throw new InvalidOperationException("Method was called without a password policy.");
                }

                var user = context.Users.FirstOrDefault(u => u.Username == username);
                if (user == null)
                {
                    throw new ItemNotFoundException($"User with username: {username} does not exist in database.");
                }

                return IsUserBlocked(user, pol);
            }
        }

        /// <summary>
        /// Determines whether [is user blocked] [the specified user].
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="pol">The pol.</param>
        /// <returns>
        ///   <c>true</c> if [is user blocked] [the specified user]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsUserBlocked(User user, PasswordPolicy pol)
        {
            return pol != null && pol.FailedLoginLimit != 0 && pol.FailedLoginLimit <= user.FailedLoginAttempts;
        }

        /// <summary>
        /// Gets the blocked until time.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns>date time when the user will be unblocked</returns>
        /// <exception cref="System.InvalidOperationException">User is blocked; Manually.</exception>
        /// <exception cref="Ascom.Unite.Services.Exceptions.ItemNotFoundException">
        /// User with username: {0} does not exist in database.
        /// or
        /// No password policy assigned to user site.
        /// </exception>
        public DateTime GetBlockedUntilTime(string username)
        {
            using (var context = new Context(connectionString))
            {
                var user = context.Users.FirstOrDefault(u => u.Username == username);
                if (user == null)
                {
                    throw new ItemNotFoundException($"User with username: {username} does not exist in database.");
                }

                if (user.Site == null)
                {
                    user.Site = context.Sites.FirstOrDefault();
                }

                var pol = context.PasswordPolicies.SingleOrDefault(p => p.Site.Id == user.Site.Id);
                if (pol == null)
                {
                    throw new ItemNotFoundException("No password policy assigned to user site.");
                }

                if (user.FailedLoginAttempts < pol.FailedLoginLimit)
                {
                    throw new InvalidOperationException("User is not blocked.");
                }

                if (pol.BlockingPeriod.Ticks == 0)
                {
                    throw new InvalidOperationException("User is blocked; Manually.");
                }

                return user.BlockedUntil;
            }
        }

        /// <summary>
        /// Validates the specified user name and password.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <returns>True if the user name and password are valid, otherwise false.</returns>
        public virtual AuthenticateResult Authenticate(string userName, string password)
        {
            return this.Authenticate(userName, password, false, true);
        }

        /// <summary>
        /// Validates the specified user name and password.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="rethrowAllExceptions">if set to <c>true</c> [rethrow all exceptions].</param>
        /// <param name="auditSuccess">if set to <c>true</c> [audit success].</param>
        /// <returns>
        /// True if the user name and password are valid, otherwise false.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">InternalError</exception>
        public virtual AuthenticateResult Authenticate(string userName, string password, bool rethrowAllExceptions, bool auditSuccess)
        {
            var result = new AuthenticateResult();
            try
            {
                using (var context = new Context(connectionString))
                {
                    if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.EmptyUsernameOrPassword;
                        this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    var user = context.Users.Include(u => u.Site).SingleOrDefault(u => u.Username == userName);
                    PasswordPolicy pol = null;
                    var polExists = false;
                    if (user == null)
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.UserDoesNotExistInDatabase;
                        this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    // Check if the user is blocked
                    if (user.Site == null)
                    {
                        user.Site = context.Sites.FirstOrDefault();
                    }

                    if (user.Site != null)
                    {
                        result.SiteId = user.Site.Id;

                        // we only need to check blocking status if the user has any failed login attempts
                        if (user.FailedLoginAttempts > 0)
                        {
                            pol = context.PasswordPolicies.SingleOrDefault(p => p.Site.Id == user.Site.Id);
                            polExists = pol?.FailedLoginLimit > 0;
                        }
                    }

                    // if password policy exists and failed login limit is non-zero and user is blocked
                    if (pol != null && polExists && IsUserBlocked(user, pol))
                    {
                        // if blocking period is zero, user is blocked permanently,
                        // if blocked until is later than current time, user is still blocked for x minutes
                        if (pol.BlockingPeriod.Ticks == 0 || user.BlockedUntil > DateTime.UtcNow)
                        {
                            result.IsAuthenticated = false;
                            result.AuthenticateResultEnum = AuthenticateResultEnum.UserIsBlocked;
                            result.UserBlockedUntilUtc = pol.BlockingPeriod.Ticks == 0 ? DateTime.MaxValue : user.BlockedUntil;
                            this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                            return result;
                        }

                        // user should now be unblocked, so reset failed login attempts and continue to successful login attempt
                        ResetFailedLoginAttempts(context, user);
                    }

                    if (!(user.Sid is null))
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.ManagedByActiveDirectory;
                        this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    if (user.PasswordHash is null && user.PasswordHash2 is null)
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.WrongPassword;
                        this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    if (!(user.PasswordHash is null || string.IsNullOrEmpty(user.PasswordHash)))
                    {
                        // new hash algorithm (this is how it will be done)
                        if (user.PasswordSalt.Length == 2)
                        {
                            // in the interim we have to handle the two dual versions correctly
                            result.IsAuthenticated = password.Length < 9 && user.PasswordHash == HashHelper.GenerateCrypt3Hash(user.PasswordSalt, password);
                        }
                        else
                        {
                            var saltOfUa = HashHelper.StringToByteArray(user.PasswordSalt);
                            result.IsAuthenticated = user.PasswordHash == HashHelper.ByteArrayToString(HashHelper.GeneratePkcs5Hash(saltOfUa, password));
                        }
                    }
                    else if (!string.IsNullOrEmpty(user.PasswordHash2))
                    {
                        var crypt3Salt = user.PasswordHash2.Substring(0, 2);
                        result.IsAuthenticated = password.Length < 9 && user.PasswordHash2 == HashHelper.GenerateCrypt3Hash(crypt3Salt, password);
                    }
                    else
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.WrongHashKind;
                        this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    if (!result.IsAuthenticated)
                    {
                        // check old implementation as last resort
                        if (user.PasswordSalt != null)
                        {
                            var bytesOfUa1 = Encoding.Unicode.GetBytes(user.PasswordSalt);
                            result.IsAuthenticated = user.PasswordHash == HashHelper.ByteArrayToStringOld(HashHelper.GeneratePkcs5HashOld(bytesOfUa1, password));
                        }

                        // if we could login with old implementation hash then return login succesful
                        if (result.IsAuthenticated)
                        {
                            result.AuthenticateResultEnum = AuthenticateResultEnum.Success;
                            ResetFailedLoginAttempts(context, user);
                        }
                        else
                        {
                            IncrementFailedLoginAttempts(context, user, ref pol);
                            result.AuthenticateResultEnum = IsUserBlocked(user, pol) ? AuthenticateResultEnum.UserIsBlocked : AuthenticateResultEnum.WrongPassword;
                        }

                        if (!result.IsAuthenticated || auditSuccess)
                        {
                            this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        }

                        return result;
                    }

                    // after login reset failed login attempts
                    result.IsAuthenticated = true;
                    result.AuthenticateResultEnum = AuthenticateResultEnum.Success;

                    // we only audit successfull login attempts when specified
                    if (auditSuccess)
                    {
                        this.AuditLoginAttempt(userName, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                    }

                    ResetFailedLoginAttempts(context, user);
                    return result;
                }
            }
            catch (System.Data.SqlClient.SqlException)
            {
                if (rethrowAllExceptions)
                {
                    throw;
                }

                throw new FaultException("InternalError");
            }
            catch (System.Data.Entity.Core.EntityException)
            {
                if (rethrowAllExceptions)
                {
                    throw;
                }

                throw new FaultException("InternalError");
            }
        }

        /// <summary>
        /// validates the specified user name and password.
        /// </summary>
        /// <param name="numericalUserId">user name.</param>
        /// <param name="pin">The password.</param>
        /// <param name="rethrowAllExceptions">if set to <c>true</c> [rethrow all exceptions].</param>
        /// <param name="auditSuccess">if set to <c>true</c> [audit success].</param>
        /// <returns>
        /// True if the user name and password are valid, otherwise false.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">InternalError.</exception>
        public virtual AuthenticateResult AuthenticateNumerical(string numericalUserId, string pin, bool rethrowAllExceptions, bool auditSuccess)
        {
            var result = new AuthenticateResult();
            try
            {
                using (var context = new Context(connectionString))
                {
                    if (string.IsNullOrWhiteSpace(numericalUserId) || string.IsNullOrWhiteSpace(pin))
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.EmptyUsernameOrPassword;
                        this.AuditNumericalLoginAttempt(numericalUserId, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    var user = context.Users.Include(u => u.Site).SingleOrDefault(u => u.NumericalUserId == numericalUserId);
                    PasswordPolicy pol = null;
                    var polExists = false;
                    if (user == null || user.UusId == 0)
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.UserDoesNotExistInDatabase;
                        this.AuditNumericalLoginAttempt(numericalUserId, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    if (user.Site == null)
                    {
                        user.Site = context.Sites.FirstOrDefault();
                    }

                    if (user.Site != null)
                    {
                        result.SiteId = user.Site.Id;

                        // we only need to check blocking status if the user has any failed login attempts
                        if (user.FailedLoginAttempts > 0)
                        {
                            pol = context.PasswordPolicies.SingleOrDefault(p => p.Site.Id == user.Site.Id);
                            polExists = pol?.FailedLoginLimit > 0;
                        }
                    }

                    // if password policy exists and failed login limit is non-zero and user is blocked
                    if (pol != null && polExists && IsUserBlocked(user, pol))
                    {
                        // if blocking period is zero, user is blocked permanently,
                        // if blocked until is later than current time, user is still blocked for x minutes
                        if (pol.BlockingPeriod.Ticks == 0 || user.BlockedUntil > DateTime.UtcNow)
                        {
                            result.IsAuthenticated = false;
                            result.AuthenticateResultEnum = AuthenticateResultEnum.UserIsBlocked;
                            result.UserBlockedUntilUtc = pol.BlockingPeriod.Ticks == 0 ? DateTime.MaxValue : user.BlockedUntil;
                            this.AuditNumericalLoginAttempt(numericalUserId, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                            return result;
                        }

                        // user should now be unblocked, so reset failed login attempts and continue to successful login attempt
                        ResetFailedLoginAttempts(context, user);
                    }

                    if (user.PinHash == null)
                    {
                        result.IsAuthenticated = false;
                        result.AuthenticateResultEnum = AuthenticateResultEnum.WrongPassword;
                        this.AuditNumericalLoginAttempt(numericalUserId, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                        return result;
                    }

                    var crypt3Salt = HashHelper.GenerateCrypt3Hash("at", user.UusId.ToStringInvariant()).Substring(11);
                    result.IsAuthenticated = user.PinHash == HashHelper.GenerateCrypt3Hash(crypt3Salt, pin);

                    if (result.IsAuthenticated)
                    {
                        result.AuthenticateResultEnum = AuthenticateResultEnum.Success;
                        ResetFailedLoginAttempts(context, user);
                    }
                    else
                    {
                        IncrementFailedLoginAttempts(context, user, ref pol);
                        result.AuthenticateResultEnum = IsUserBlocked(user, pol) ? AuthenticateResultEnum.UserIsBlocked : AuthenticateResultEnum.WrongPassword;
                    }

                    if (!result.IsAuthenticated || auditSuccess)
                    {
                        this.AuditNumericalLoginAttempt(numericalUserId, result.IsAuthenticated, result.AuthenticateResultEnum.ToString());
                    }

                    return result;
                }
            }
            catch (System.Data.SqlClient.SqlException)
            {
                if (rethrowAllExceptions)
                {
                    throw;
                }

                throw new FaultException("InternalError");
            }
            catch (System.Data.Entity.Core.EntityException)
            {
                if (rethrowAllExceptions)
                {
                    throw;
                }

                throw new FaultException("InternalError");
            }
        }

        /// <summary>
        /// Gets the user claims.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>A list of all the claims of the user.</returns>
        public virtual IEnumerable<Claim> GetUserClaims(string userName)
        {
            var result = new List<Claim>
            {
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userName ?? string.Empty)
            };

            if (this.TryGetUserByUserNameSlim(userName, out var user))
            {
                result.Add(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname", string.IsNullOrEmpty(user.FirstName) ? string.Empty : user.FirstName));
                result.Add(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname", string.IsNullOrEmpty(user.LastName) ? string.Empty : user.LastName));
                result.Add(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/sid", user.Id.ToString(CultureInfo.InvariantCulture)));
                result.Add(new Claim(AscomClaimTypes.MiddleName, string.IsNullOrEmpty(user.MiddleName) ? string.Empty : user.MiddleName));
                result.Add(new Claim(AscomClaimTypes.Initials, string.IsNullOrEmpty(user.Initials) ? string.Empty : user.Initials));

                result.AddRange(user.Organizations.Select(organizationId => new Claim(AscomClaimTypes.Organization, organizationId.ToString(CultureInfo.InvariantCulture))));

                this.AddUserModuleAuthorizationsIfAny(user.Id, result);

                var userRoleAssociations = this.GetRoleAssociationsFromUser(user.Id, 0, int.MaxValue).Result;
                foreach (var association in userRoleAssociations)
                {
                    var claims = association.Roles.SelectMany(role => role.Claims);
                    var unrestricted = association.OrganizationScopes.Any(organizationScope => organizationScope.All);
                    var organizations =
                        association.OrganizationScopes.SelectMany(item => item.Organizations).ToList();

                    foreach (var claim in claims)
                    {
                        var sentinelFlagForConcretelyScopedClaims = false;

                        if (unrestricted)
                        {
                            var label = string.Format(CultureInfo.InvariantCulture, "{0}@*", claim.Value);
                            AddClaimMaybe(result, new Claim(claim.ClaimType, label, claim.ValueType));
                            sentinelFlagForConcretelyScopedClaims = true;
                        }

                        foreach (var organization in organizations)
                        {
                            var label = string.Format(CultureInfo.InvariantCulture, "{0}@{1}", claim.Value, organization.Id);
                            AddClaimMaybe(result, new Claim(claim.ClaimType, label, claim.ValueType));
                            sentinelFlagForConcretelyScopedClaims = true;
                        }

                        if (!sentinelFlagForConcretelyScopedClaims)
                        {
                            AddClaimMaybe(result, new Claim(claim.ClaimType, claim.Value, claim.ValueType));
                        }
                    }
                }

                // add default user claim
                AddClaimMaybe(result, new Claim("urn:claim:unite/service", "UserRead@Self"));
            }

            return result;
        }

        /// <summary>
        /// Adds the user module authorizations if any.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="result">The result.</param>
        public virtual void AddUserModuleAuthorizationsIfAny(int userId, List<Claim> result)
        {
            using (var context = new Context(connectionString))
            {
                var userModuleAuthorizationsForUser = context.UserModuleAuthorizations.Where(uma => uma.UserId == userId).Select(uma => uma.ModuleId).ToList();

                if (userModuleAuthorizationsForUser.Any())
                {
                    result.Add(new Claim(AscomClaimTypes.UserModuleAuthorizations, string.Join(",", userModuleAuthorizationsForUser.Select(item => item.ToStringInvariant()))));
                }
            }
        }

        /// <summary>
        /// Gets user dependencies for the specified tables
        /// </summary>
        /// <param name="id">Id of the user</param>
        /// <returns>Returns a collection of dependencies</returns>
        public virtual IEnumerable<UserDependenciesDataContract> GetUserDependencies(int id)
        {
            List<UserDependenciesDataContract> dependencies = new List<UserDependenciesDataContract>();

            using (var context = new Context(connectionString))
            {
                // Get the user
                var user = context.Users.First(u => u.Id == id);
                var tableDependencies = DependencyHelper.GetDependenciesForEntity(context, user);

                dependencies.AddRange(tableDependencies.Select(dependency =>
                    new UserDependenciesDataContract()
                    {
                        Name = dependency.Name,
                        NumberOfRows = dependency.NumberOfRows,
                        IsDependentOnUserTable = dependency.IsDependentOnUserTable
                    }));
            }

            return dependencies;
        }

        /// <summary>
        /// Gets a list of data links that are specific for the user table
        /// </summary>
        /// <param name="id">Id of the user</param>
        public virtual IEnumerable<DataLinkDataContract> GetUserDataLinks(int id)
        {
            var dataLinkRepo = new DataLinkRepository();

            using (var context = new Context(connectionString))
            {
                return dataLinkRepo.GetLinks<UserDataContract>(id, context);
            }
        }

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="id">The id.</param>
        public virtual void DeleteUser(int id)
        {
            var dataLinkRepo = new DataLinkRepository();
            dataLinkRepo.AssertAndEffectuateDataLink<UserDataContract>(id);

            using (var db = new Context(connectionString))
            {
                ClearAnyUserReferencesInUniteMessageArchiveItems(id, db);

                var dbUser = db.Users.Single(user => user.Id == id);
                AssertUserIsNotSuperAdmin(dbUser);

                db.Entry(dbUser).State = System.Data.Entity.EntityState.Deleted;
                db.SaveChanges();
            }
        }
    }
}
