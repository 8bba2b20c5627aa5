/*
 * Holds one competence title as a bindable model with id, name, abbreviation, optional level,
 * site, server endpoint and an in-use flag, raising change notifications as values are set. The
 * Name and Abbreviation setters first check the new value against its StringLength attribute
 * through ValidateProperty. A failing value is recorded in Error and Errors and rethrown, so it is
 * never stored. Level and LevelText share one field, and IsEditable is derived from IsInUse.
 * CreateMappings configures AutoMapper to map a CompetenceTitleContract onto this model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ascom.Unite.Presentation.Facades.Models;
using AutoMapper;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class CompetenceTitleNewModel : TimestampModel, IMapTo<CompetenceTitleContract>, IHaveCustomMappings 
    {
        private int id;
        private string name;
        private string abbreviation;
        private int? level;
        private ServerEndpointModel serverEndpoint;
        private SiteModel site;
        private string error;
        private bool isInUse;

        public CompetenceTitleNewModel()
        {
            // Errors must exist before Name or Abbreviation is first set, because ValidateProperty
            // reads and writes it.
            this.Errors = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Errors { get; set; }

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// MinimumLength 1 makes an empty string invalid, while a 50-character name passes and a
        /// 51-character name fails.
        /// </summary>
        [StringLength(50, ErrorMessage = "Name must be between 1 and 50 characters", MinimumLength = 1)]
        public string Name
        {
            get { return this.name; }
            set
            {
                // Validation runs before assignment, so an invalid value throws here, the old name
                // stays in place and no notification is raised.
                ValidateProperty(() => Name, value);
                this.name = value;
                OnPropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// For example, "ABCDE" passes and "ABCDEF" fails at six characters.
        /// </summary>
        [StringLength(5, ErrorMessage = "Abbreviation must be between 1 and 5 characters", MinimumLength = 1)]
        public string Abbreviation
        {
            get
            {
                return abbreviation;
            }

            set
            {
                ValidateProperty(() => Abbreviation, value);
                this.abbreviation = value;
                OnPropertyChanged(() => this.Abbreviation);
            }
        }

        public int? Level
        {
            get { return level; }
            set
            {
                // Notifications fire only on a real change, and LevelText is included because it
                // reads the same field.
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
            // A null level yields an empty string.
            get { return level.ToString(); }
            set
            {
                int parsedLevel;
                // For example, "3" stores 3, while "abc" or an empty string stores null; both
                // notifications are raised whether or not the value changed.
                if (Int32.TryParse(value, out parsedLevel))
                {
                    level = parsedLevel;
                }
                else
                {
                    level = null;
                }
                OnPropertyChanged(()=>Level);
                OnPropertyChanged(() => LevelText);
            }
        }

        public SiteModel Site
        {
            get { return this.site; }
            set
            {
                this.site = value;
                OnPropertyChanged(() => this.Site);
            }
        }

        public ServerEndpointModel ServerEndpoint
        {
            get { return this.serverEndpoint; }
            set
            {
                this.serverEndpoint = value;
                OnPropertyChanged(() => this.ServerEndpoint);
            }
        }

        public string Error
        {
            get { return this.error; }
            set
            {
                this.error = value;
                OnPropertyChanged(() => this.Error);
            }
        }

        public bool IsInUse
        {
            get { return this.isInUse; }
            set
            {
                this.isInUse = value;
                OnPropertyChanged(() => this.IsInUse);
                // IsEditable is computed from IsInUse, so bindings to it are refreshed here.
                OnPropertyChanged(() => this.IsEditable);
            }
        }

        public bool IsEditable
        {
            get
            {
                return !IsInUse;
            }
        }

        /// <summary>
        /// The explicit mapping of the attributes of the entity model and the attributes of the UI model.
        /// </summary>
        /// <param name="configuration">
        /// The configuration.
        /// </param>
        public void CreateMappings(IConfiguration configuration)
        {
            // Error, Errors and LevelText are not touched by mapping; LevelText follows whatever
            // Level receives.
            configuration.CreateMap<CompetenceTitleContract, CompetenceTitleNewModel>()
                .ForMember(d => d.Error, opt => opt.Ignore())
                .ForMember(d => d.Errors, opt => opt.Ignore())
                .ForMember(d=>d.LevelText,opt=>opt.Ignore());
        }

        public override bool Equals(object obj)
        {
            var compare = obj as CompetenceTitleNewModel;

            if (compare == null)
            {
                return false;
            }

            // Two models with the same Id are equal even if every other property differs.
            return Id.Equals(compare.Id);
        }

        private void ValidateProperty(Expression<Func<object>> expression, object value)
        {
            var body = expression.Body as MemberExpression;

            // If the expression body is not a plain member access, nothing is validated and
            // nothing is thrown.
            if (body != null)
            {
                var memberName = body.Member.Name;
                try
                {
                    Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = memberName });

                    // On success, any earlier message for this member is removed from Errors;
                    // Error keeps its last value.
                    if (this.Errors.ContainsKey(body.Member.Name))
                    {
                        this.Errors.Remove(body.Member.Name);
                    }
                }
                catch (ValidationException ex)
                {
                    this.Error = ex.Message;
                    // An existing entry is not overwritten, so Errors keeps the first message per
                    // member while Error holds the latest.
                    if (!this.Errors.ContainsKey(body.Member.Name))
                    {
                        this.Errors.Add(body.Member.Name, ex.Message);
                    }

                    // Rethrowing aborts the calling setter before it stores the value.
                    throw new ValidationException(ex.Message, ex);
                }
            }

        }
    }
}
