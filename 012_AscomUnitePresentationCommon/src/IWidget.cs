/*
 * Contract for widgets whose focus state can be set and read back.
 */
namespace Ascom.Unite.Presentation.Common
{
    public interface IWidget
    {
        void SetFocus(bool state);

        bool GetFocus();
    }
}
