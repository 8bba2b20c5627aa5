namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using Ascom.Unite.Presentation.Common;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Device type UI model with additional information for various UI needs.
    /// </summary>
    /// <seealso cref="DeviceTypeModel" />
    /// <seealso cref="IKnowMyPosition{TModel}" />
    public class DeviceTypeUiModel : DeviceTypeModel, IKnowMyPosition<DeviceTypeUiModel>, IKnowMyIndex
    {
        /// <summary>
        /// Gets the index of this item inside the underlying collection.
        /// </summary>
        public int MyIndex => (this as IKnowMyPosition<DeviceTypeUiModel>).IndexMethod?.Invoke(this) ?? -1;

        #region IKnowMyPosition

        /// <inheritdoc />
        System.Func<DeviceTypeUiModel, int> IKnowMyPosition<DeviceTypeUiModel>.IndexMethod { get; set; }

        /// <inheritdoc />
        System.Func<DeviceTypeUiModel, bool> IKnowMyPosition<DeviceTypeUiModel>.IsLastMethod { get; set; }

        #endregion

        /// <summary>
        /// Gets the flag indicating this item is the first item inside the underlying collection.
        /// </summary>
        public bool IsFirst => this.MyIndex == 0;

        /// <summary>
        /// Gets the flag indicating this item is the last item inside the underlying collection.
        /// </summary>
        public bool IsLast => (this as IKnowMyPosition<DeviceTypeUiModel>).IsLastMethod?.Invoke(this) ?? true;

        #region IKnowMyIndex

        /// <summary>
        /// Called by the owning collection after inserts, removes or moves, so the position-based
        /// properties rebind.
        /// </summary>
        void IKnowMyIndex.RaiseIndexChanged()
        {
            this.OnPropertyChanged(() => this.MyIndex);
            this.OnPropertyChanged(() => this.IsFirst);
            this.OnPropertyChanged(() => this.IsLast);
        }

        #endregion
    }
}
