/*
 * Platform abstraction that reports the device's total RAM in megabytes.
 */
namespace App2Win_2.Interfaces
{
    public interface IDeviceManager
    {
        int GetTotalRamInMb();
    }
}
