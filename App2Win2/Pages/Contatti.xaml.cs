/*
 * Page that only loads its layout defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages
{
	public partial class Contatti : ContentPage
	{
		public Contatti ()
		{
			InitializeComponent ();
		}
	}
}
