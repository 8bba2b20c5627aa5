/*
 * Declares an error store keyed by property name: messages are added, removed and read per
 * property, and HasErrors can be queried.
 */
namespace Ascom.Unite.Presentation
{
    using System.Collections.Generic;

    /// <summary>
    /// Validation messages per property name.
    /// </summary>
    public interface IDataErrorHolder
    {
        bool HasErrors { get; }

        void AddError(string propertyName, string message);

        void RemoveError(string propertyName);

        IReadOnlyCollection<string> GetErrors(string propertyName);
    }
}
