using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class MessagingGroupSendKindConverter
    {
        /// <summary>
        /// Initializes the <see cref="MessagingGroupSendKindConverter"/> class.
        /// </summary>
        static MessagingGroupSendKindConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static MessagingGroupSendKindModel Convert(this MessagingGroupSendKindDataContract dataContract)
        {
            // A direct enum map with no team kind translation; that is done only in
            // MessagingGroupConverter.
            return AutoMapper.Mapper.Map<MessagingGroupSendKindModel>(dataContract);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MessagingGroupSendKindDataContract Convert(this MessagingGroupSendKindModel model)
        {
            // AssignmentTeam and ResponseTeam are Sequential groups on the wire; their team kind
            // travels apart, in MessagingGroupConverter.
            return model == MessagingGroupSendKindModel.AssignmentTeam || model == MessagingGroupSendKindModel.ResponseTeam
                ? MessagingGroupSendKindDataContract.Sequential
                : AutoMapper.Mapper.Map<MessagingGroupSendKindDataContract>(model);
        }
    }
}
