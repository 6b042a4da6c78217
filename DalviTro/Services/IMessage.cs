/*
 * Platform-neutral contract for showing a text notice; the Android implementation uses a long
 * toast.
 */
namespace DalviTro.Services
{
    public interface IMessage
    {
        void Longtime(string message);
    }
}
