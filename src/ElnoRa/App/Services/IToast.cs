/*
 * Defines long and short toast messages for platform code to implement.
 */
namespace ElnoRa.App.Services
{
    public interface IToast
    {
        void Long(string message);
        void Short(string message);
    }
}
