namespace App2Win_2.Interfaces
{
    /// <summary>
    /// Opens the contest's social channels, implemented by each platform.
    /// </summary>
    public interface ISocial
    {
        void OpenFacebook();
        void OpenYoutube();
        void OpenWebsite();
    }
}
