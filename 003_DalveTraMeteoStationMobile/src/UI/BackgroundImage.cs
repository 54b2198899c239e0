/*
 * Shows one of a fixed set of crop photos as a background. The photo index is picked once, at
 * construction, by seeding a random generator with the clock. The image starts fully transparent.
 * The first time the control gets a parent, a background task waits one second. If the control is
 * still visible, it loads the file and fades it in on the main thread.
 */
using System;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class BackgroundImage : Image
    {
        /// <summary>
        /// Bundled image file names; Index points into this array.
        /// </summary>
        private readonly static string[] props =
        {
             "chamomile.jpg", "chamomile2.jpg", "chamomile3.jpg", "corn.jpg", "corn2.jpg", "grain.jpg",
             "grain2.jpg", "grape.jpg", "grape2.jpg", "grape3.jpg", "grass.jpg", "peppers.jpg", "pumpkin.jpg",
             "rapeseed.jpg", "rapeseed3.jpg", "rice.jpg", "sunflower.jpg", "sunflower2.jpg", "sunflower3.jpg", "tree.jpg"
        };
        
        public int Index { get; private set; }

        /// <summary>
        /// Seeded with the current minute, so every call within the same minute returns the same
        /// index.
        /// </summary>
        public static int RollTheDice() => new Random(DateTime.Now.Minute).Next(props.Length-1);
        public static int RollTheDiceSecond() => new Random(DateTime.Now.Second).Next(props.Length - 1);
        
        /// <summary>
        /// Set on the first parenting so the delayed load is scheduled only once, even if the
        /// control is re-parented later.
        /// </summary>
        private bool isInitialized = false;
        
        public BackgroundImage()
        {
            Index = RollTheDice();
            
            this.Opacity = 0;
        }
        
        protected override void OnParentSet()
        {
            base.OnParentSet();
            
            if (this.Parent != null && !isInitialized)
            {
                isInitialized = true;
                
                ETask.Run(async () =>
                {
                    await Task.Delay(1000);

                    // If the control is hidden at this point, no image is ever loaded, because
                    // isInitialized is already true.
                    if (this.IsVisible)
                    {
                        ImageSource source = ImageSource.FromFile(props[Index]);
                        
                        // The source is built on the background task, but Source and the fade must
                        // be set on the UI thread.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            this.Source = source;
                            this.FadeIn(false, 16, 500, false, null, 1);
                        });
                    }
                });
            }
        }
    }
}
