/*
 * Page that, after building its XAML, points Browser at Constants.REGOLAMENTO_URL.
 */
using Xamarin.Forms;

namespace App2Win_2.Pages
{
	public partial class RegolamentoPage : ContentPage
	{
		public RegolamentoPage()
		{
			InitializeComponent();
			this.Browser.Source = Constants.REGOLAMENTO_URL;
		}
	}
}
