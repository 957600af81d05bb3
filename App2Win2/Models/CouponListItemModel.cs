/*
 * Display row for a coupon list: the source CouponModel plus text, colors stored as strings, and
 * an image.
 */
using Xamarin.Forms;

namespace App2Win_2.Models
{
    internal class CouponListItemModel
    {
        public CouponModel Original { get; set; }
        public string Text { get; set; }
        public string TextColor { get; set; }
        public string Detail { get; set; }
        public string DetailColor { get; set; }
        public ImageSource Image { get; set; }
    }

}
