/*
 * Tints an Android ImageView with a color taken from an attached property on the Forms element.
 * The filter is set when the effect attaches and reset whenever that property changes.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using Android.OS;
using Android.Views;

[assembly: Xamarin.Forms.ResolutionGroupName("DalviTro")]
[assembly: Xamarin.Forms.ExportEffect(typeof(DalviTro.Droid.Effects.TintColorEffect), nameof(DalviTro.Droid.Effects.TintColorEffect))]

namespace DalviTro.Droid.Effects
{
    public class TintColorEffect : PlatformEffect
    {
        ImageView control;

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            if (args.PropertyName == DalviTro.Effects.TintEffect.TintColorProperty.PropertyName)
            {
                UpdateColor();
            }
        }

        protected override void OnAttached()
        {
            // A non-ImageView control leaves this null, so the later SetColorFilter call throws
            // and the empty catch ignores it.
            control = this.Control as ImageView;
            UpdateColor();
        }

        protected override void OnDetached()
        {
            control = null;
        }

        private void UpdateColor()
        {
            try
            {
                var tintColor = DalviTro.Effects.TintEffect.GetTintColor(Element);
                // SrcIn keeps the image's alpha but replaces its color, so opaque pixels show the
                // tint and transparent ones stay clear.
                var filter = new PorterDuffColorFilter(tintColor.ToAndroid(), PorterDuff.Mode.SrcIn);
                control.SetColorFilter(filter);
            }
            catch { }
        }
    }
}
