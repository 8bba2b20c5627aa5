/*
 * Holds one competence title for data binding: an integer Id, a Name and an Abbreviation checked
 * against their StringLength attributes, a nullable Level that can be edited as a number or as
 * text, plus the site, the server endpoint and an in-use flag. Each setter stores its field and
 * raises change notification through the inherited OnPropertyChanged. LevelText and IsEditable are
 * computed, so they are also notified whenever the value they read changes. The Name and
 * Abbreviation setters call ValidateProperty before storing, so a rejected value throws and the
 * old value stays in place. Equality depends on Id alone.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class CompetenceTitleModel : TimestampModel
    {
        public CompetenceTitleModel()
        {
            // Created empty here so that ValidateProperty can look up, add and remove entries
            // without a null check.
            Errors = new Dictionary<string, string>();
        }

        /// <summary>
        /// Maps a property name to its current validation message. ValidateProperty adds an entry
        /// when validation fails and removes it when that property later passes, so an empty
        /// dictionary means no validated property is failing.
        /// </summary>
        public Dictionary<string, string> Errors { get; set; }

        private int id;
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private string name;
        /// <summary>
        /// Setting "" throws because MinimumLength is 1. A null value passes, since StringLength
        /// accepts null.
        /// </summary>
        [StringLength(50, MinimumLength = 1, ErrorMessage = "Name must be between 1 and 50 characters")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Runs before the assignment, so a rejected value never reaches the field and
                // raises no change notification.
                ValidateProperty(() => Name, value);
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        private string abbreviation;
        /// <summary>
        /// Example: "ABCDEF" has 6 characters and is rejected; "ICU" passes.
        /// </summary>
        [StringLength(5, MinimumLength = 1, ErrorMessage = "Abbreviation must be between 1 and 5 characters")]
        public string Abbreviation
        {
            get
            {
                return abbreviation;
            }
            set
            {
                ValidateProperty(() => Abbreviation, value);
                abbreviation = value;
                OnPropertyChanged(() => Abbreviation);
            }
        }

        private int? level;
        public int? Level
        {
            get
            {
                return level;
            }
            set
            {
                // Notifies only when the value really changes. LevelText is raised as well because
                // it is computed from the same field.
                if (level != value)
                {
                    level = value;
                    OnPropertyChanged(() => Level);
                    OnPropertyChanged(() => LevelText);
                }
            }
        }

        public string LevelText
        {
            get
            {
                // A null level gives an empty string, because Nullable<int>.ToString returns ""
                // when there is no value.
                return level.ToString();
            }
            set
            {
                // Writes the field directly and skips the Level setter's change check, so both
                // notifications fire on every assignment. Example: "12" sets Level to 12, while
                // "", "abc" or a number outside the int range set it to null.
                int result;
                if (Int32.TryParse(value, out result))
                {
                    level = result;
                }
                else
                {
                    level = null;
                }
                OnPropertyChanged(() => Level);
                OnPropertyChanged(() => LevelText);
            }
        }

        private SiteModel site;
        public SiteModel Site
        {
            get
            {
                return site;
            }
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        private ServerEndpointModel serverEndpoint;
        public ServerEndpointModel ServerEndpoint
        {
            get
            {
                return serverEndpoint;
            }
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

        private string error;
        public string Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
                OnPropertyChanged(() => Error);
            }
        }

        private bool isInUse;
        public bool IsInUse
        {
            get { return isInUse; }
            set
            {
                isInUse = value;
                OnPropertyChanged(() => IsInUse);
                // IsEditable is derived from isInUse, so it must be notified here, or bound views
                // keep the stale value.
                OnPropertyChanged(() => IsEditable);
            }
        }

        public bool IsEditable
        {
            get { return !isInUse; }
        }

        /// <summary>
        /// Two models with the same Id are equal whatever their other properties hold, so models
        /// that share Id 0 are also equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            CompetenceTitleModel other = obj as CompetenceTitleModel;

            if (other == null)
            {
                return false;
            }

            return Id.Equals(other.Id);
        }

        /// <summary>
        /// Takes the property as a lambda such as () =&gt; Name to read the member name, then
        /// validates the candidate value against that property's attributes, using this instance as
        /// context. If the lambda body is not a plain member access, no validation happens. On
        /// success, any stored message for the member is removed. On failure, the message goes to
        /// Error and Errors (an existing entry is kept, not overwritten), and a new
        /// ValidationException wrapping the original is thrown to the setter's caller.
        /// </summary>
        private void ValidateProperty(Expression<Func<object>> expression, object value)
        {
            MemberExpression memberExpression = (expression.Body as MemberExpression);

            if (memberExpression != null)
            {
                string memberName = memberExpression.Member.Name;

                try
                {
                    Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = memberName });

                    if (Errors.ContainsKey(memberExpression.Member.Name))
                    {
                        Errors.Remove(memberExpression.Member.Name);
                    }
                }
                catch (ValidationException ex)
                {
                    Error = ex.Message;

                    if (!Errors.ContainsKey(memberExpression.Member.Name))
                    {
                        Errors.Add(memberExpression.Member.Name, ex.Message);
                    }

                    throw new ValidationException(ex.Message, ex);
                }
            }
        }
    }
}
