/*
 * Choice item for one multi-device mode. Its text is looked up by a key derived from the enum
 * name, and equality and hash follow that value only.
 */
using System.Reflection;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class MultiDeviceModeViewModel : ChoiceBaseViewModel
    {
        /// <summary>
        /// A separate ResourceManager is created per instance over this assembly's localization
        /// resources.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
        public MultiDeviceModeViewModel(MultiDeviceMode multiDeviceMode)
        {
            MultiDeviceMode = multiDeviceMode;
        }

        public MultiDeviceMode MultiDeviceMode { get; private set; }

        /// <summary>
        /// The key is "AlertMultiDeviceMode_" plus the member name, so enum and resource names must
        /// stay in step.
        /// </summary>
        public override string Text => resourceManager.GetStringSafe($"AlertMultiDeviceMode_{MultiDeviceMode}");

        /// <summary>
        /// Equal whenever the modes match, so a new instance can locate the matching entry in a
        /// list.
        /// </summary>
        public override bool Equals(object obj)
        {
            var m = obj as MultiDeviceModeViewModel;
            return m != null && MultiDeviceMode == m.MultiDeviceMode;
        }

        public override int GetHashCode()
        {
            return MultiDeviceMode.GetHashCode();
        }
    }
}
