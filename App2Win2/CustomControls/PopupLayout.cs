/*
 * Shows an overlay popup by adding a half-transparent black ContentView that covers the whole
 * layout. Inside it, a white card is centred vertically and holds an image 60 units high, a bold
 * centred title, the text and a button. The popup is added last, so it sits above the earlier
 * children. Clicking the button removes that popup and then runs the command with a null
 * parameter.
 */
using Xamarin.Forms;

namespace App2Win_2.CustomControls
{
    /// <summary>
    /// RelativeLayout that can show a simple popup over its own children.
    /// </summary>
    public class PopupLayout : RelativeLayout
    {
        /// <summary>
        /// The button closes the popup and then runs command, when there is one.
        /// </summary>
        public void ShowSimplePopup(ImageSource image, string title, string text, string buttonText, Command command)
        {
            var button = new AtwButton { Text = buttonText };
            var popup = new ContentView
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.5),
                Padding = 30,
                Content = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Padding = 20,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Image { Source = image, HeightRequest = 60 },
                        new AtwLabel { Text = title, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center },
                        new AtwLabel { Text = text, HorizontalTextAlignment = TextAlignment.Center },
                        button
                    }
                }
            };
            // The handler captures this popup instance, so it removes only its own overlay; a
            // popup that the command opens afterwards stays shown.
            button.Clicked += (s, e) =>
            {
                Children.Remove(popup);
                command?.Execute(null);
            };
            // Placed at 0,0 and sized to the layout's width and height, re-evaluated whenever the
            // layout is laid out again.
            Children.Add(popup,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((parent) => parent.Width),
                Constraint.RelativeToParent((parent) => parent.Height));
        }
    }
}
