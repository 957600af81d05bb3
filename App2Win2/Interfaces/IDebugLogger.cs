namespace App2Win_2.Interfaces
{
    /// <summary>
    /// Debug log, implemented by each platform.
    /// </summary>
    public interface IDebugLogger
    {
        void Info(string text);
        void Error(string text);
    }
}
