namespace App2Win_2.CustomControls
{
    /// <summary>
    /// Rounded entry of the login, profile and shopper pages; the Android renderer draws it.
    /// </summary>
    public class AtwRoundedEntry : AtwEntry
    {
        /// <summary>
        /// What was typed, or null when nothing was.
        /// </summary>
        public string GetInputValue()
        {
            return string.IsNullOrEmpty(Text) ? null : Text;
        }
    }
}
