/*
 * Label subclass that adds two bindable properties: IsBorder, a stored flag, and FontFace, which
 * defaults to BariolRegular and copies each value set on it into FontFamily.
 */
using System;

using Xamarin.Forms;

namespace App2Win_2.CustomControls
{
	public class AtwLabel : Label
	{

        public bool IsBorder
        {
            get { return (bool)GetValue(IsBorderProperty); }
            set { SetValue(IsBorderProperty, value); }
        }
        public string FontFace
        {
            get { return (string)GetValue(FontFaceProperty); }
            set { SetValue(FontFaceProperty, value); }
        }

        /// <summary>
        /// Defaults to false. The change handler writes the new value back, and that value equals
        /// the current one, so no second change event follows.
        /// </summary>
        public static readonly BindableProperty IsBorderProperty = BindableProperty.Create(
       propertyName: "IsBorder",
       returnType: typeof(bool),
       declaringType: typeof(AtwLabel),
       defaultValue: false,
       defaultBindingMode: BindingMode.TwoWay,
       validateValue: null,
       propertyChanged: (bindable, oldValue, newValue) => {
           if (newValue != null) { ((AtwLabel)bindable).IsBorder = newValue.Equals(true); }
       }

        );

        /// <summary>
        /// Change handlers do not run for a default value, so FontFamily takes the face only once
        /// FontFace is set to another value. For example, setting FontFace to X sets FontFamily to
        /// X as well.
        /// </summary>
        public static readonly BindableProperty FontFaceProperty = BindableProperty.Create(
        propertyName: "FontFace",
        returnType: typeof(string),
        declaringType: typeof(AtwLabel),
        defaultValue: "BariolRegular",
        defaultBindingMode: BindingMode.TwoWay,
        validateValue: null,
        propertyChanged: (bindable, oldValue, newValue) => {
            if (newValue != null) { ((AtwLabel)bindable).FontFace = newValue.ToString();
                ((AtwLabel)bindable).FontFamily = newValue.ToString();
            }
        }
 );

    }
}
