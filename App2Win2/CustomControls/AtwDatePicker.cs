/*
 * Date picker that requests a fixed height of 48 when it is created.
 */
using Xamarin.Forms;

namespace App2Win_2.CustomControls
{
    public class AtwDatePicker : DatePicker
    {
        public AtwDatePicker()
        {
            this.HeightRequest = 48;
        }
    }
}
