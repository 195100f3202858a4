/*
 * Tints an Android ImageView with the colour of the TintImageEffect attached to its element. The
 * SrcIn filter gives every non-transparent pixel the effect colour and keeps transparency, so the
 * image becomes a one-colour silhouette.
 */
using System;
using System.Linq;
using TorveNia.App.Effects;
using TorveNia.App.Droid.Effects;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Runtime;

[assembly: ResolutionGroupName(TorveNia.App.Effects.TintImageEffect.GroupName)]
[assembly: ExportEffect(typeof(TorveNia.App.Droid.Effects.TintImageEffect), TorveNia.App.Effects.TintImageEffect.Name)]
namespace TorveNia.App.Droid.Effects
{
    public class TintImageEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // Any exception while applying the tint is caught and ignored, leaving the image
            // untinted.
            try
            {
                var effect = (TorveNia.App.Effects.TintImageEffect)Element.Effects.FirstOrDefault(e => e is TorveNia.App.Effects.TintImageEffect);
                if (effect == null || !(Control is ImageView control))
                    return;

                var filter = new PorterDuffColorFilter(effect.Color.ToAndroid(), PorterDuff.Mode.SrcIn);
                control.SetColorFilter(filter);

            }
            catch (Exception)
            {

            }
        }

        protected override void OnDetached()
        {
            
        }
    }
}
