/*
 * Shows the page at Constants.PRIVACY_URL in the Browser view and sizes it to the page width on
 * the first layout only.
 */
using Xamarin.Forms;

namespace App2Win_2.Pages
{
	public partial class Privacy : ContentPage
	{
		bool _drawed;

		public Privacy()
		{
			InitializeComponent();
			this.Browser.Source = Constants.PRIVACY_URL;
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			if(!_drawed)
			{
				_drawed = true;
				this.Browser.WidthRequest = width;
			}
			base.OnSizeAllocated(width, height);
		}
	}
}
