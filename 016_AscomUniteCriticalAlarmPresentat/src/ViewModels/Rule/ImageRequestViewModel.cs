namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using AutoMapper;

    using Prism.Events;

    /// <summary>
    /// The ImageRequestViewModel class.
    /// Exted the functionality of the RouteNodeViewModel and perform the data
    /// specif for the image request node.
    /// </summary>
    public class ImageRequestViewModel : RouteNodeViewModel
    {
        /// <summary>
        /// The key is the label shown and the value is the string stored in Lead; the default "1"
        /// shows as "I".
        /// </summary>
        private static ObservableCollection<KeyValuePair<string, string>> leadOptions = new ObservableCollection<KeyValuePair<string, string>>()
        {
           new KeyValuePair<string, string>("I", "1"),
           new KeyValuePair<string, string>("II", "2"),
           new KeyValuePair<string, string>("III", "3"),
           new KeyValuePair<string, string>("V1", "4"),
           new KeyValuePair<string, string>("V2", "5"),
           new KeyValuePair<string, string>("V3", "6"),
           new KeyValuePair<string, string>("V4", "7"),
           new KeyValuePair<string, string>("V5", "8"),
           new KeyValuePair<string, string>("V6", "9"),
           new KeyValuePair<string, string>("AVF", "10"),
           new KeyValuePair<string, string>("AVL", "11"),
           new KeyValuePair<string, string>("AVR", "12")
        };

        private int timeout;
        private string lead;
        private string iPAddressIPS;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageRequestViewModel"/> class.
        /// </summary>
        public ImageRequestViewModel()
            : this(new EventAggregator(), RuleManagementFacade.Instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageRequestViewModel"/> class.
        /// This is the copy constructor.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public ImageRequestViewModel(ImageRequestViewModel model)
            : this()
        {
            // Copy for cancel; conditions are rebuilt as new objects while the scalar fields are
            // copied directly.
            this.Lead = model.Lead;
            this.Id = model.Id;
            this.Name = model.Name;
            this.Description = model.Description;

            foreach (var condition in model.Conditions)
            {
                this.Conditions.Add(new RouteNodeConditionModel()
                {
                    Id = condition.Id,
                    Condition = condition.Condition
                });
            }

            this.Timeout = model.Timeout;
            this.IPAddressIPS = model.IPAddressIPS;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageRequestViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="ruleManagementFacade">
        /// The rule management facade.
        /// </param>
        public ImageRequestViewModel(IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
            : base(eventAggregator, ruleManagementFacade)
        {
            RouteNodeSaveCompletedStatement = "ImageRequest.Save.Completed.Statement";
            // Sets the default lead to the first option.
            this.Lead = "1";

            // AutoMapper configurations
            Mapper.CreateMap<RouteNodeViewModel, RouteNodeViewModel>();
            // Maps the node onto itself while skipping private-setter members such as the
            // commands.
            Mapper.CreateMap<ImageRequestViewModel, ImageRequestViewModel>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .IncludeBase<RouteNodeViewModel, RouteNodeViewModel>();
        }

        /// <summary>
        /// Gets or sets the IP address of the IPS.
        /// </summary>
        public string IPAddressIPS
        {
            get
            {
                return this.iPAddressIPS;
            }

            set
            {
                if (this.iPAddressIPS != value)
                {
                    this.iPAddressIPS = value;
                    this.OnPropertyChanged(() => this.IPAddressIPS);
                }
            }
        }

        /// <summary>
        /// Gets the lead options.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> LeadOptions
        {
            get
            {
                return leadOptions;
            }
        }

        /// <summary>
        /// Gets or sets the lead.
        /// </summary>
        public string Lead
        {
            get
            {
                return this.lead;
            }

            set
            {
                // A null value is ignored, so Lead keeps its previous value instead of becoming
                // null.
                if (lead != value && value != null)
                {
                    this.lead = value;
                    this.OnPropertyChanged(() => this.Lead);
                }
            }
        }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        public int Timeout
        {
            get
            {
                return this.timeout;
            }

            set
            {
                if (this.timeout != value)
                {
                    this.timeout = value;
                    this.OnPropertyChanged(() => this.Timeout);
                }
            }
        }

        /// <summary>
        /// Restore/reverts the current viewmodel with new data
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        public override void Restore(RouteNodeViewModel viewModel)
        {
            base.Restore(viewModel);

            // return the data changed and not saved with the save button
            var vm = (ImageRequestViewModel)viewModel;
            this.IPAddressIPS = vm.IPAddressIPS;
            // A null Lead in the snapshot leaves the current lead unchanged because the setter
            // ignores null.
            this.Lead = vm.Lead;
            this.Timeout = vm.Timeout;
        }

        /// <summary>
        /// Copy the viewmodel for entering cancel mode and enable view in edit mode
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected override void Edit(RouteNodeViewModel node)
        {
            // keep a copy of the viewmodel in case of cancel is pressed
            this.OriginalModel = new ImageRequestViewModel((ImageRequestViewModel)node);
            base.Edit(node);
        }

        /// <summary>
        /// Convert the current viewmodel to a model used when saving the node
        /// </summary>
        /// <returns>
        /// The RouteNodeModel
        /// </returns>
        protected override RouteNodeModel Convert()
        {
            return Mapper.Map(this, new ImageRequestModel());
        }
    }
}
