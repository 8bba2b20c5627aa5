/*
 * Validates the fields of an alert template for WPF error display, with one rule per property.
 * Most Validate methods wrap a predicate in a local function and pass it to ValidateInternal,
 * which records or removes that property's error in the shared DataErrors store. Most rules apply
 * only when the matching "Predefined" or location flag is set, and several indication and
 * time-to-live rules are also waived when HasSelectedResponseTeamRecipient is true. The two
 * message checks are built as ValidationRule objects so that ValidateMultipleRules can run them
 * together under the single Message key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using AutoMapper;

using Prism.Mvvm;

using Ascom.Unite.Presentation.Common.WPF.Extensions;
using Ascom.Unite.Presentation.Common.WPF.Utilities;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.UtilityLibrary.Extensions;

using StringExtensions = Ascom.Unite.UtilityLibrary.Extensions.StringExtensions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public partial class AlertTemplateViewModel
        : BindableBase, IMapTo<AlertTemplateViewModel>, IHaveCustomMappings, INotifyDataErrorInfo
    {
        private ValidationRule CreateCheckMessageAndSubjectRule(string message)
        {
            // These three flags are computed when the rule is created, not when its predicate
            // runs, so the rule keeps the flag and subject values from that moment. For example,
            // MessagePredefined true, message "", SubjectPredefined true and Subject "Fire" makes
            // only the third flag true, so the rule passes.
            var isOkIfSetByOperator = !MessagePredefined;
            var isOkIfMessageTextIsSet = MessagePredefined && !string.IsNullOrWhiteSpace(message);
            var isOkIfMessageTextIsEmptyButSubjectTextIsSet = MessagePredefined && SubjectPredefined && !string.IsNullOrWhiteSpace(Subject) && string.IsNullOrWhiteSpace(message);

            return new ValidationRule(() => isOkIfSetByOperator || isOkIfMessageTextIsSet || isOkIfMessageTextIsEmptyButSubjectTextIsSet, nameof(Message), LocalizationResource.AlertTemplate_ValidationError_EnterMessage);
        }

        private ValidationRule CreateCheckMessageMaxLengthRule(string message)
        {
            // A null or empty message always passes; otherwise its length is measured with
            // StringExtensions.Utf8Length rather than string.Length. The message is captured here,
            // but MessageBodyMaxLength is read only when the predicate runs.
            return new ValidationRule(() => string.IsNullOrEmpty(message) || StringExtensions.Utf8Length(message) <= MessageBodyMaxLength, nameof(Message), string.Format(LocalizationResource.AlertTemplate_ValidationError_MessageTooLong, MessageBodyMaxLength));
        }

        private void ValidateCategoryProperty(CategoryBaseViewModel value)
        {
            bool PerformValidation()
            {
                // The predicate reads the Category property directly, so a category is required
                // only while CategoryPredefined is set.
                return !CategoryPredefined || Category != null;
            }

            ValidateInternal(PerformValidation, nameof(Category), LocalizationResource.AlertTemplate_ValidationError_SelectCategory);
        }

        private void ValidateColorProperty(AlertColorChoiceViewModel value)
        {
            bool PerformValidation()
            {
                return !ColorPredefined || Color != null;
            }

            ValidateInternal(PerformValidation, nameof(Color), LocalizationResource.AlertTemplate_ValidationError_SelectColor);
        }

        private void ValidateRecipientsProperty(ObservableCollection<RecipientSearchHitViewModel> recipients)
        {
            bool PerformValidation()
            {
                return !RecipientsPredefined || Recipients.Any();
            }

            // The error is recorded under the RecipientsPredefined key, so it is shown on whatever
            // is bound to that property.
            ValidateInternal(PerformValidation, nameof(RecipientsPredefined), LocalizationResource.AlertTemplate_ValidationError_SelectRecipient);
        }

        private void ValidateLocations(ICollection<NodeBaseViewModel> treeNodes)
        {
            bool PerformValidation()
            {
                return !LocationLimitedToSubSet || HasAnyOrganizationOrLocationBeenSelected(treeNodes);
            }

            // Uses the literal key "Locations" because there is no single property that holds the
            // location selection.
            ValidateInternal(PerformValidation, "Locations", LocalizationResource.AlertTemplate_ValidationError_SelectOrganizationOrLocation);
        }

        /// <summary>
        /// Requires exactly two top nodes. The first is read as an OrganizationTopNodeViewModel and
        /// the last as a LocationTopNodeViewModel, and the search succeeds if either subtree has
        /// any selection.
        /// </summary>
        private bool HasAnyOrganizationOrLocationBeenSelected(ICollection<NodeBaseViewModel> treeNodes)
        {
            if (treeNodes == null)
            {
                throw new ArgumentNullException(nameof(treeNodes));
            }

            if (treeNodes.Count != 2)
            {
                throw new ArgumentException("Expected 2 top nodes.", nameof(treeNodes));
            }

            var topNodeOrganizations = treeNodes.First() as OrganizationTopNodeViewModel;
            var topNodeLocations = treeNodes.Last() as LocationTopNodeViewModel;

            return HasAnyOrganizationBeenSelected(topNodeOrganizations.Organizations) || HasAnyLocationBeenSelected(topNodeLocations.Locations);
        }

        /// <summary>
        /// Searches depth-first and returns at the first node that is selected or has
        /// SelectAllChildLocations set, at any depth. An empty collection returns false.
        /// </summary>
        private bool HasAnyOrganizationBeenSelected(IReadOnlyCollection<OrganizationNodeViewModel> organizationTree)
        {
            foreach (var organizationNode in organizationTree)
            {
                if (organizationNode.IsSelected || organizationNode.SelectAllChildLocations || HasAnyOrganizationBeenSelected(organizationNode.Organizations))
                {
                    return true;
                }
            }

            return false;
        }

        private bool HasAnyLocationBeenSelected(IReadOnlyCollection<LocationNodeViewModel> locationTree)
        {
            foreach (var locationNode in locationTree)
            {
                // For locations, IncludeChildren plays the same role that SelectAllChildLocations
                // plays for organizations.
                if (locationNode.IsSelected || locationNode.IncludeChildren || HasAnyLocationBeenSelected(locationNode.Locations))
                {
                    return true;
                }
            }

            return false;
        }

        private void ValidateLocationFreeTextProperty(string value)
        {
            bool PerformValidation()
            {
                // The text is checked only when the location is included and limited to free text.
                // It must then be non-blank and at most 100 characters, so "   " fails and a
                // 101-character string fails.
                return !IncludeLocation || !LocationLimitedToFreeText || (!string.IsNullOrWhiteSpace(value) && value.Length <= 100);
            }

            ValidateInternal(PerformValidation, nameof(LocationFreeText), LocalizationResource.AlertTemplate_ValidationError_EnterLocationFreeText);
        }

        private void ValidateShowSenderProperty(YesNoViewModel value)
        {
            bool PerformValidation()
            {
                return !ShowSenderPredefined || ShowSender != null;
            }

            ValidateInternal(PerformValidation, nameof(ShowSender), LocalizationResource.AlertTemplate_ValidationError_SelectShowSender);
        }

        private void ValidateMessageResponseOptionProperty(MessageResponseOptionViewModel value)
        {
            bool PerformValidation()
            {
                return !MessageResponseOptionPredefined || MessageResponseOption != null;
            }

            ValidateInternal(PerformValidation, nameof(MessageResponseOption), LocalizationResource.AlertTemplate_ValidationError_SelectResponseOption);
        }

        private void ValidateSoundIndicationProperty(SoundIndicationViewModel value)
        {
            bool PerformValidation()
            {
                // Choosing a response-team recipient removes the need for a sound indication.
                return !IndicationPredefined || SoundIndication != null || HasSelectedResponseTeamRecipient;
            }

            ValidateInternal(PerformValidation, nameof(SoundIndication), LocalizationResource.AlertTemplate_ValidationError_SelectSoundIndication);
        }

        private void ValidateNumberOfIndicationsProperty(string value)
        {
            bool PerformValidation()
            {
                if (IndicationPredefined)
                {
                    // The value must parse as an integer from 1 to 999, so "0", "1000" and "abc"
                    // all fail. A failing value is accepted only when a response-team recipient is
                    // selected.
                    var isNoOfIndicationsValid = !string.IsNullOrWhiteSpace(value) && int.TryParse(value, out var noOfIndicationsAsNumber) && noOfIndicationsAsNumber > 0 && noOfIndicationsAsNumber <= 999;
                    if (!isNoOfIndicationsValid)
                    {
                        return HasSelectedResponseTeamRecipient;
                    }
                }

                return true;
            }

            ValidateInternal(PerformValidation, nameof(NumberOfIndications), LocalizationResource.AlertTemplate_ValidationError_EnterNoOfIndications);
        }

        private void ValidateSecondsInbetweenIndicationsProperty(string value)
        {
            // Parsing happens before the predicate is built, using the same 1 to 999 range as the
            // number of indications.
            var isSecondsInbetweenValid = !string.IsNullOrWhiteSpace(value) && int.TryParse(value, out var secondsAsNumber) && secondsAsNumber > 0 && secondsAsNumber <= 999;

            bool PerformValidation()
            {
                // A seconds value is needed only when there is more than one indication. If
                // neither NumberOfIndicationsIsEqualToOne nor NumberOfIndicationsIsGreaterThanOne
                // is true, the check fails unless a response-team recipient is selected.
                return !IndicationPredefined || NumberOfIndicationsIsEqualToOne || (NumberOfIndicationsIsGreaterThanOne && isSecondsInbetweenValid) || HasSelectedResponseTeamRecipient;
            }

            ValidateInternal(PerformValidation, nameof(SecondsInbetweenIndications), LocalizationResource.AlertTemplate_ValidationError_EnterTimeInbetween);
        }

        private void ValidateTimeToLiveProperty(TimeToLiveViewModel value)
        {
            bool PerformValidation()
            {
                // Like the sound indication, a missing time to live is accepted when a
                // response-team recipient is selected.
                return !TimeToLivePredefined || TimeToLive != null || HasSelectedResponseTeamRecipient;
            }

            ValidateInternal(PerformValidation, nameof(TimeToLive), LocalizationResource.AlertTemplate_ValidationError_EnterTimeToLive);
        }

        /// <summary>
        /// Runs several rules for one property. Every failing rule adds its own message, and the
        /// property's error is removed only when all rules pass.
        /// </summary>
        private void ValidateMultipleRules(IEnumerable<ValidationRule> validationRules)
        {
            if (validationRules == null)
            {
                throw new ArgumentNullException(nameof(validationRules));
            }

            if (!validationRules.Any())
            {
                throw new ArgumentException("Squence contains no elements.", nameof(validationRules));
            }

            var checkPropertyName = validationRules.First().PropertyName;
            // All rules must share one property name, because the single RemoveError call below
            // clears errors under the first rule's name only.
            if (validationRules.Any(r => r.PropertyName != checkPropertyName))
            {
                throw new InvalidOperationException("All rules must check the same property.");
            }

            var isEveryRuleValid = true;

            // Every rule is evaluated without stopping at the first failure, so two failing rules
            // record two messages.
            foreach (var validationRule in validationRules)
            {
                if (!validationRule.ValidationFunc())
                {
                    isEveryRuleValid = false;
                    DataErrors.AddError(validationRule.PropertyName, validationRule.InvalidMessage);
                }
            }

            if (isEveryRuleValid)
            {
                DataErrors.RemoveError(checkPropertyName);
            }
        }

        /// <summary>
        /// Unpacks a ValidationRule into the predicate, key and message that the core overload
        /// expects.
        /// </summary>
        private void ValidateInternal(ValidationRule validationRule)
        {
            ValidateInternal(validationRule.ValidationFunc, validationRule.PropertyName, validationRule.InvalidMessage);
        }

        private void ValidateInternal(Func<bool> isValidIfTrue, string propertyName, string messageWhenInvalid)
        {
            // Calls the predicate exactly once. A true result clears the property's error, and a
            // false result records the given message under that property name.
            if (isValidIfTrue())
            {
                DataErrors.RemoveError(propertyName);
            }
            else
            {
                DataErrors.AddError(propertyName, messageWhenInvalid);
            }
        }
    }
}
