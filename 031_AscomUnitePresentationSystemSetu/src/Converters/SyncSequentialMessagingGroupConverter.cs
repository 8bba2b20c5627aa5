/*
 * Maps a sequential messaging group facade model to its UI model through UiMapper, copying
 * same-named members with AutoMapper's dynamic map and returning null for a null model.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts a <see cref="SyncSequentialMessagingGroupModel"/> to a <see cref="SyncSequentialMessagingGroupUiModel"/>.
    /// </summary>
    public static class SyncSequentialMessagingGroupConverter
    {
        public static SyncSequentialMessagingGroupUiModel Convert(SyncSequentialMessagingGroupModel model)
        {
            return UiMapper.Map<SyncSequentialMessagingGroupModel, SyncSequentialMessagingGroupUiModel>(model);
        }
    }
}
