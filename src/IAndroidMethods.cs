/*
 * Declares one platform hook, CloseApp, which takes no arguments and returns nothing.
 */
namespace BrabeTia
{
    public interface IAndroidMethods
    {
        void CloseApp();
    }
}
