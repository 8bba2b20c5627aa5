using AutoMapper;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Helpers;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.MappingModels;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation.Common.Enums;
using Ascom.Unite.Presentation.Common.Events;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Common.Helpers;
using Ascom.Unite.Presentation.Common.IntegrationExtensions;
using Ascom.Unite.Presentation.Common.Mediators;
using Ascom.Unite.Presentation.Common.Voalte;
using Ascom.Unite.Presentation.Common.Wpf.Adapters;
using Ascom.Unite.Presentation.Common.Wpf.Events;
using Ascom.Unite.Presentation.Common.Wpf.Helpers;
using Ascom.Unite.Presentation.DataContracts.Settings;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Infrastructure;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Presentation.Interfaces.Voalte;
using Ascom.Unite.Presentation.Resources;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Wpf.Events;
using Ascom.Unite.Presentation.UniteGui.Wpf.Interfaces;
using Ascom.Unite.Presentation.Wpf.Events;
using Ascom.Unite.Services.Constants;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.CatchNet;
using Ascom.Unite.Services.DataContracts.Integration;
using Ascom.Unite.Services.DataContracts.Notification.CatchNetNotification;
using Ascom.Unite.Services.DataContracts.Server.Voalte;
using Ascom.Unite.Services.DataContracts.Settings;
using Ascom.Unite.Services.DataContracts.Telligence;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mef.Composition;
using Prism.Mvvm;
using Prism.Regions;
using Task = System.Threading.Tasks.Task;
using Point = System.Windows.Point;
using Toolbox = Ascom.Unite.Presentation.Common.Wpf.Helpers.Toolbox;
using Timer = System.Timers.Timer;
using Ascom.Unite.Presentation.Common.DataContracts;
using Ascom.Unite.Presentation.Helpers;
using Ascom.Unite.Presentation.Errors;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Properties;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware,
        INotifyServiceFaultInfo
    {
    }
}
