/*
 * A create-or-edit dialog for a rounding timer. The constructor wires the commands and
 * synchronously loads source roles for the organization. It then copies the incoming model, or a
 * new precaution-type default, into EditedModel. The dialog edits EditedModel, and OK copies six
 * of its fields back to Model before calling closeAction(true). Cancel closes with false and
 * copies nothing. Every change on EditedModel re-checks whether OK is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Prism.Commands;
using Prism.Mvvm;
using Ascom.Unite.Services.Commands.Commands;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.RoundingTimer
{
    public class RoundingTimerViewModel : BindableBase
    {
        private string header;
        private RoundingTimerNewModel model;
        private IEnumerable<SourceRoleNewModel> sourceRoles;
        private readonly IEnumerable<PatientInformationPrecautionTypeEnumModel> precautionsSpecified;

        public RoundingTimerViewModel(string header, RoundingTimerNewModel model, IEnumerable<PatientInformationPrecautionTypeEnumModel> precautionsSpecified, Action<bool> closeAction, int organizationId)
        {
            this.precautionsSpecified = precautionsSpecified;
            CancelCommand = new DelegateCommand(() => closeAction(false));
            OkCommand = new DelegateCommand(() =>
            {
                // Only these six fields are written back; anything else changed on EditedModel,
                // such as RoundFor, stays out of Model.
                Model.Precaution = EditedModel.Precaution;
                Model.Role = EditedModel.Role;
                Model.Reason = EditedModel.Reason;
                Model.Interval = EditedModel.Interval;
                Model.ResetOnPresence = EditedModel.ResetOnPresence;
                Model.AutoStart = EditedModel.AutoStart;
                closeAction(true);
            }, OkToCreate);

            StartCommand = new DelegateCommand(() =>
            {
                // Targets the saved timer by Model.Id and the single LocationId set on this view
                // model.
                var command = new StartRoundingTimerCommand(Model.Id) { LocationIds = new [] {this.LocationId } };

                // Blocks until the command result is available; a faulted result only shows a
                // message box.
                var testResults = CommandFacade.Instance.SendCommand(command).Result;
                if (testResults.IsFaulted)
                {
                    System.Windows.MessageBox.Show($"Failed to start timer", "Error");
                }
            }, () => Model != null && Model.RoundFor == RoundType.Location);

            {
                var testResults = CommandFacade.SendQuery<SourceRoleQueryResult>(new SourceRoleQuery() { OrganizationId = organizationId}).Result;
                // Select is lazy, so the mapping runs again each time the sequence is enumerated;
                // assigning the field directly skips the SourceRoles change notification.
                sourceRoles = testResults.SourceRoles.Select(Mapper.Map<SourceRoleNewModel>);
            }

            Header = header;
            Model = model;
            // A null incoming model means create mode, which gets a fresh precaution-type timer
            // with NotSet precaution.
            if (this.model == null)
            {
                Model = new RoundingTimerNewModel(null, RoundType.Precaution, PatientInformationPrecautionTypeEnumModel.NotSet) {ActionText = "Create"};
            }
            else
            {
                Model.ActionText = "Update";
            }
            // A mapped copy keeps edits out of Model until OK is pressed.
            EditedModel = Mapper.Map<RoundingTimerNewModel>(Model);
            EditedModel.PropertyChanged += (sender, args) =>
            {
                OkCommand.RaiseCanExecuteChanged();
            };

            // NewTimer is computed from ActionText, so its notification is raised by hand once
            // ActionText is set.
            OnPropertyChanged(() => NewTimer);
        }

        public DelegateCommand OkCommand { get; }

        public DelegateCommand CancelCommand { get; }
        
        public DelegateCommand StartCommand { get; set; }

        public bool NewTimer => model.ActionText.Equals("Create");
        
        public RoundingTimerNewModel EditedModel { get; set; }

        public RoundingTimerNewModel Model
        {
            get => model;
            set
            {
                model = value;
                OnPropertyChanged(() => Model);
            }
        }

        public IEnumerable<SourceRoleNewModel> SourceRoles
        {
            get => sourceRoles;
            set
            {
                sourceRoles = value;
                OnPropertyChanged(() => SourceRoles);
            }
        }

        public IEnumerable<PatientInformationPrecautionTypeEnumModel> PrecautionTypeValues
        {
            get => Enum.GetValues(typeof(PatientInformationPrecautionTypeEnumModel)).Cast<PatientInformationPrecautionTypeEnumModel>().Where(p =>
            {
                // This is true when p is in precautionsSpecified; such a value stays only if it is
                // the current model's precaution. With specified {A, B} and Model.Precaution B,
                // every value except A is listed.
                if (!precautionsSpecified.All(ps => ps != p))
                {
                    return p == model?.Precaution;
                }

                return true;

            });
        }

        public int LocationId { get; set; }

        public string Header
        {
            get => header;
            set
            {
                header = value;
                OnPropertyChanged(() => Header);
            }
        }

        private bool OkToCreate()
        {
            // OK needs a non-empty Reason, an Interval that parses as int ("15" passes, "15m"
            // fails), and a Role. RoundFor must also be All, or Precaution with a precaution other
            // than NotSet; Location never qualifies.
            return (!string.IsNullOrEmpty(EditedModel?.Reason)
                    && !string.IsNullOrEmpty(EditedModel?.Interval)
                    && int.TryParse(EditedModel.Interval, out _)
            && EditedModel?.Role != null
            && ((EditedModel.RoundFor == RoundType.Precaution && EditedModel.Precaution != null && EditedModel.Precaution != PatientInformationPrecautionTypeEnumModel.NotSet)
                || EditedModel?.RoundFor == RoundType.All));            
        }
    }
}
