/*
 * Button subclass with no added behavior, usable wherever a Button is.
 */
using Xamarin.Forms;

namespace App2Win_2.CustomControls
{
    public class AtwButton : Button
    {
        public AtwButton()
        {
        }
    }
}
