/*
 * Entry subclass with no added behavior, usable wherever an Entry is.
 */
using Xamarin.Forms;

namespace App2Win_2.CustomControls
{
	public class AtwEntry : Entry
	{
		public AtwEntry()
		{
		}
	}
}
