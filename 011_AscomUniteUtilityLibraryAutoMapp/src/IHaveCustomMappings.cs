/*
 * Lets a class register its own maps during assembly scanning.
 */
using AutoMapper;

namespace Ascom.Unite.UtilityLibrary.AutoMapperHelpers
{
    public interface IHaveCustomMappings
    {
        void CreateMappings(IConfiguration configuration);
    }
}
