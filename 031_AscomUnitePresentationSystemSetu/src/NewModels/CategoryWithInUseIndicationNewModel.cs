using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    /// <summary>
    /// <see cref="CategoryNewModel"/> with an additional Boolean property indicating if the category is in use or not.
    /// </summary>
    public class CategoryWithInUseIndicationNewModel : CategoryNewModel, 
        IMapFrom<CategoryWithInUseIndicationContract>, IMapFrom<CategoryWithInUseIndicationNewModel>, 
        IMapTo<AddCategoryCommand>, IMapTo<UpdateCategoryCommand>, IMapTo<DeleteCategoryCommand>
    {
        #region Fields

        /// <summary>
        /// Validation reports only once when this limit is reached; after that, parts beyond this
        /// count are neither added nor warned about again.
        /// </summary>
        private const int MaxNoOfCompositeParts = 9;

        private bool inUse; // indicates if "this" category is in use (or vice versa); the latest information can be found in CategoryWithInUseIndicationContract
        private bool isEditing; // indicates if "this" category is being edited or not
        private string saveErrorMessage; // the error message returned by invoking UpdateCategory from the Services
        private bool hasWarnedAboutMaxNoOfCompositeParts; // since some customers want to use more parts, but they are aware that the XMTP setup is no good. We only want to complain once.

        #endregion

        #region Properties

        public bool InUse
        {
            get { return inUse; }
            set
            {
                inUse = value;
                OnPropertyChanged(() => InUse);
                // CanDelete and CanEditService are computed from InUse, so bindings to them are
                // refreshed here as well.
                OnPropertyChanged(() => CanDelete); // when InUse is changed, notify that CanDelete might have been changed too
                OnPropertyChanged(() => CanEditService); // also notify that CanEditService might have been changed
            }
        }

        /// <summary>
        /// Indicates if the user allowed to (is currently) edit this category or not.
        /// </summary>
        [IgnoreMap]
        public bool IsEditing
        {
            get { return isEditing; }
            set
            {
                isEditing = value;
                OnPropertyChanged(() => IsEditing);
                // CanDelete and CanEditService also depend on IsEditing, so both are re-announced
                // here.
                OnPropertyChanged(() => CanDelete); // when IsEditing is changed, notify that CanDelete might have been changed too
                OnPropertyChanged(() => CanEditService); // also notify that CanEditService might have been changed
            }
        }

        /// <summary>
        /// Indicates if the user allowed to edit information about the service
        /// </summary>
        public bool CanEditService
        {
            // If the category is in use by someone, then we do not allow to edit it.
            // If the category is not in edit mode, then why to allow editing at all.
            get { return !InUse && IsEditing && !IsComposite; }
        }

        /// <summary>
        /// Indicates if the user allowed to delete this category or not.
        /// </summary>
        public bool CanDelete
        {
            // A category can only be deleted, if it is not in use, but only if IsEditing is false.
            // The purpose of telling if we can delete this Category, is that there should not be any Delete button, if this category is the one currently under edit.
            get { return !InUse && !IsEditing; }
        }

        /// <summary>
        /// Indicates if the Save button is enabled or not. 
        /// </summary>
        public bool CanSave
        {
            // This category can be some of; a new category (IsVirgin), a category that is still being edited (IsEditing) and if it has no error (InValid).
            get { return IsEditing && !IsVirgin && !HasErrors; }
        }

        /// <summary>
        /// SaveErrorMessage is UI feedback only and must not be carried over when mapping to or
        /// from commands and contracts.
        /// </summary>
        [IgnoreMap]
        public string SaveErrorMessage
        {
            get { return saveErrorMessage; }
            set
            {
                saveErrorMessage = value;
                OnPropertyChanged(() => SaveErrorMessage);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Call this after edits that change IsVirgin, since CanSave depends on it and neither
        /// raises a notification itself.
        /// </summary>
        public void RaiseCanSaveAndIsVirginChanged()
        {
            OnPropertyChanged(() => CanSave);
            OnPropertyChanged(() => IsVirgin);
        }

        /// <summary>
        /// Validates this category against the delivered list of categories in order to check if there are any duplicates in the list (regarding the value of the Name property).
        /// </summary>
        /// <param name="list">The list in which to check for duplicates.</param>
        public void ValidateIsUnique(IEnumerable<CategoryNewModel> list)
        {
            // If there is no Name, then this check make no sense.
            if (string.IsNullOrEmpty(Name))
            {
                return;
            }

            // Check for duplicates, but exclude c=itself.
            var duplicateNames = list.Any(item => item.Id != Id && !string.IsNullOrEmpty(item.Name) && item.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            // An empty or null name is skipped before this check, and the comparison ignores case,
            // so "Alarm" and "ALARM" count as duplicates.
            ValidateCondition(()=> duplicateNames, () => Name, LocalizationResource.Infrastructure_CategoryName_IsNotUnique);
        }

        /// <summary>
        /// Validates this category against the delivered list of categories in order to check if there are any missing properties or duplicates in the list.
        /// </summary>
        /// <param name="list"></param>
        public bool Validate(IEnumerable<CategoryWithInUseIndicationNewModel> list)
        {
            // The list is materialized once so that the checks below do not enumerate a lazy
            // sequence several times.
            var tmpList = list as IList<CategoryWithInUseIndicationNewModel> ?? list.ToList();

            // Make sure that we start with a clean error dictionary.
            ValidationErrors.Clear();

            // The logic in this method assumes that the Name must be validated before Ip or Service
            ValidateIsUnique(tmpList);

            // Check also if the Name is unique for all categories in edit mode. This way we will be able to discover duplicates even before the columns are sorted.
            foreach (var category in tmpList.Where(c => c.isEditing && c.Id != Id))
            {
                // Other categories still in edit mode are revalidated, so a duplicate is flagged
                // on both rows and not only on this one.
                category.ValidateIsUnique(tmpList);
            }

            // This order matters, because name errors are expected to exist before the Ip and
            // Service checks run.
            ValidateName();
            ValidateIp();
            ValidateService();
            ValidateServiceExtension();
            ValidateCompositeParts();
            ValidateBroadCast();
            // The return value is true when errors exist, not when the category is valid.
            return HasErrors;
        }
        
        public void Reset()
        {
            // IsEditing is set to false first and then back to true, so the CanDelete and
            // CanEditService bindings see a real change.
            IsEditing = false;
            Name = Ip = Service = ServiceExtension = null;
            BroadCast = MultiCast = false;
            ClearErrors(() => Name);
            ClearErrors(() => Ip);
            ClearErrors(() => Service);
            ClearErrors(() => BroadCast);
            // CompositeParts is set to null here, and AddOrDeleteBlankCompositePartIfNecessary
            // creates a new collection on its next call.
            CompositeParts = null;
            IsComposite = false;
            IsEditing = true;
            SaveErrorMessage = null;
            RaiseCanSaveAndIsVirginChanged();
        }

        /// <summary>
        /// This method adds or deletes a blank composite part if necessary.
        /// </summary>
        /// <param name="activeCompositePart"></param>
        /// <returns>True, unless the method wanted to warn the user about a too high number of composite parts*</returns>
        public bool AddOrDeleteBlankCompositePartIfNecessary(CategoryCompositePartNewModel activeCompositePart = null)
        {
            var continueNormally = true;

            // Parts are only adjusted for a composite category that is being edited; otherwise the
            // method returns true.
            if (!IsComposite || !IsEditing)
            {
                return continueNormally;
            }

            if (CompositeParts == null)
            {
                CompositeParts = new ObservableCollection<CategoryCompositePartNewModel>();
            }

            if (!CompositeParts.Any(cp => cp.IsVirgin || cp.HasErrors)) // If there is no blank CompositePart (there is no initial blank composite part), add it.
            {
                // With 9 parts and none blank, no new part is added and the method returns false
                // once; later calls return true silently.
                if (CompositeParts.Count() < MaxNoOfCompositeParts)
                {
                    CompositeParts.Add(new CategoryCompositePartNewModel());
                }
                else if (!hasWarnedAboutMaxNoOfCompositeParts)
                {
                    hasWarnedAboutMaxNoOfCompositeParts = true;
                    continueNormally = false;
                }
            }
            else
            {
                // The count excludes the one blank row that should stay; for example, 3 blank
                // parts gives 2 parts to remove.
                var noOfBlankCompositePart = CompositeParts.Count(cp => cp.IsBlank) - 1; // -1 because one is always supposed to exist
                if (CompositeParts.Any(cp => cp.HasErrors) && activeCompositePart != null && !activeCompositePart.IsBlank)
                {
                    // When the part being edited is not blank while another part has errors, one
                    // more blank part is allowed to be removed.
                    noOfBlankCompositePart += 1; // to handle the situation when there exist an "HasErrors" but it should not be included, for instance when the line is removed. 
                }
                while (noOfBlankCompositePart-- > 0) // If there is at least one blank Composite Part, remove it.
                {
                    // The active part is never removed, even if it is blank, so the row the user
                    // is typing in stays in place.
                    CompositeParts.Remove(CompositeParts.Last(cp => cp != activeCompositePart && cp.IsBlank)); //  Remove the last occurrence of any incomplete CategoryCompositePartNewModel
                }
            }

            // If there is only one Composite Part left whose Ip is null, then string.Empty it (so that the [Required] validation will find any empty value).
            if (CompositeParts.Count == 1 && CompositeParts[0].Ip == null)
            {
                // An empty string is used instead of null so that the Required check reports the
                // single remaining part.
                CompositeParts[0].Ip = string.Empty; 
            }

            return continueNormally;
        }

        public override string ToString()
        {
            // Placeholder {12} appears out of order in the format string; it still takes
            // IsComposite, the last argument.
            return string.Format("{0}, {1}, {2}, {3}, {4}, IsVirgin={5}, IsEditing={6}, CanDelete={7}, CanEditService={8}, IsComposite={12}, InUseIndication={9}, HasErrors={10}, SaveErrorMessage={11}", Id, Name, Ip, Service, ServiceExtension, IsVirgin, IsEditing, CanDelete, CanEditService, InUse, HasErrors, SaveErrorMessage, IsComposite);
        }

        protected void ValidateCompositeParts()
        {
            if (!IsComposite)
            {
                return;
            }

            // First, check that there is at least one Ip address for this composite category; since a composite category must have at leas one Ip address.
            if (ValidateCondition(() => IsComposite && (CompositeParts == null || !CompositeParts.Any() || CompositeParts.All(cp => cp.IsVirgin)), () => CompositeParts, "A composite category needs to have at least one Ip address"))
            {
                // If no part holds an address, the per-part checks below are skipped and only this
                // one error is reported.
                return; // no more validations are needed, unless there exists at least one Composite Ip address
            }

            // Next, validate all Composite Ip addresses. If there is just one that has a validation error, then there is not much more to do; i.e this category is invalid.
            foreach (var cp in CompositeParts)
            {              
                // Each part is validated against the whole collection, so checks that compare
                // parts see all of their siblings.
                cp.Validate(CompositeParts);
            }

            // Check if this category is invalid because there is at least one of the Composite Ip addresses that has a validation error.
            ValidateCondition(() => CompositeParts.Any(cp => cp.HasErrors), () => CompositeParts, "Some composite part has error(s)");
        }
        #endregion
    }
}
