/*
 * Platform abstraction through which shared code plays a beep.
 */
namespace App2Win_2.Interfaces
{
    public interface ISound
    {
        void PlayBeep();
    }
}
