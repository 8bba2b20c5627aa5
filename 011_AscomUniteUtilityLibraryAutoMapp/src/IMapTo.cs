namespace Ascom.Unite.UtilityLibrary.AutoMapperHelpers
{
    /// <summary>
    /// Implement this on a type to have a map registered from that type to T.
    /// </summary>
    public interface IMapTo<T>
    {
    }
}
