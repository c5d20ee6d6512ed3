using System.Threading.Tasks;
using Metis.Framework;
using Metis.Graphics;
using Metis.Services;
using Metis.Tween;

namespace Metis.Scripting.Libraries
{
    /// <summary>
    /// The script's images: made on the top layer, and faded.
    /// </summary>
    public class ImageLibrary
    {
        public IImageDrawable CreateImage(string name)
        {
            // Alpha 1 shows the image at once; the transparent variant starts at 0 so it can be
            // faded in.
            return AddToTopLayer(MetisServices.Get<IImageFactory>().CreateImage(name), 1);
        }

        public IImageDrawable CreateTransparentImage(string name)
        {
            return AddToTopLayer(MetisServices.Get<IImageFactory>().CreateImage(name), 0);
        }

        /// <summary>
        /// Fades the image to the alpha, and returns when the fade is done.
        /// </summary>
        public void FadeTo(IImageDrawable image, float alpha, float seconds)
        {
            // Blocks until the tween ends, so this must not run on the thread that updates
            // TweenManager.
            image.Fade(alpha, seconds).Wait();
        }

        public Task FadeToAsync(IImageDrawable image, float alpha, float seconds)
        {
            return image.Fade(alpha, seconds);
        }

        private static IImageDrawable AddToTopLayer(IImageDrawable image, float alpha)
        {
            image.Alpha = alpha;
            MetisServices.Get<LayerManager>().AddToTopLayer(image);
            return image;
        }
    }

    public static class ImageExtensions
    {
        /// <summary>
        /// Tweens the image's Alpha over the seconds of game time; the task is done when it stands at the alpha.
        /// </summary>
        public static Task Fade(this IImageDrawable image, float alpha, float seconds)
        {
            var faded = new TaskCompletionSource<bool>();
            var tween = new Tweener(image.Alpha, alpha, seconds, Linear.EaseInOut);
            tween.PositionChanged += value => {
                image.Alpha = value;
                // The result is set once, on the change at which the tween reports finished.
                if (tween.Finished) {
                    faded.SetResult(true);
                }
            };
            // Driven by TweenManager, so the task completes only while that manager is updated.
            MetisServices.Get<TweenManager>().Add(tween);
            return faded.Task;
        }
    }
}
