using AutoMapper;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Common.Helpers;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Presentation.Resources;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mef.Composition;
using Prism.Mvvm;
using Prism.Regions;
using Task = System.Threading.Tasks.Task;
using Point = System.Windows.Point;
using Timer = System.Timers.Timer;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware,
        INotifyServiceFaultInfo
    {
    }
}
