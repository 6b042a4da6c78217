/*
 * Adds an attached TintColor property; setting it on a view makes sure the view carries a
 * TintEffect, a routing effect that resolves to the platform effect registered under its id.
 */
using System.Linq;
using Xamarin.Forms;

namespace DalviTro.Effects
{
    public class TintEffect : RoutingEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(TintEffect), Color.Default, propertyChanged: OnTintColorChanged);

        public TintEffect() : base("DalviTro.TintColorEffect")
        {
        }

        public static Color GetTintColor(BindableObject view)
        {
            return (Color)view.GetValue(TintColorProperty);
        }

        public static void SetTintColor(BindableObject view, Color value)
        {
            view.SetValue(TintColorProperty, value);
        }

        static void OnTintColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only View instances have an Effects list, and the Any check keeps later colour
            // changes from adding a second TintEffect to the same view.
            if (bindable is View view && !view.Effects.OfType<TintEffect>().Any())
            {
                view.Effects.Add(new TintEffect());
            }
        }
    }
}
