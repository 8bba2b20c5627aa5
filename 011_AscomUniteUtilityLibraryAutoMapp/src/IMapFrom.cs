namespace Ascom.Unite.UtilityLibrary.AutoMapperHelpers
{
    /// <summary>
    /// Implement this on a type to have a map registered from T to that type.
    /// </summary>
    public interface IMapFrom<T>
    {
    }
}
