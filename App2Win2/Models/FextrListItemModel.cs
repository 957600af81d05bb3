/*
 * Display row for a participation list: the source FextrModel plus text, colors stored as strings,
 * and an image.
 */
namespace App2Win_2.Models
{
    using Xamarin.Forms;

    internal class FextrListItemModel
    {
        public FextrModel Original { get; set; }
        public string Text { get; set; }
        public string TextColor { get; set; }
        public string Detail { get; set; }
        public string DetailColor { get; set; }
        public ImageSource Image { get; set; }
    }

}
