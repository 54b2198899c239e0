/*
 * Shows one of twenty image files, picked at random for each instance, one second after the
 * control first gets a parent. The control starts fully transparent and loads its image in a
 * background task. The image source is then set and faded in on the main thread.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class BackgroundImage : Image
    {
        #region Fields

        /// <summary>
        /// The file names the picker chooses from. The random index always falls within this
        /// array's length.
        /// </summary>
        private readonly static string[] props = new string[] {
            "bg01.jpg", "bg02.jpg", "bg03.jpg", "bg04.jpg", "bg05.jpg",
            "bg06.jpg", "bg07.jpg", "bg08.jpg", "bg09.jpg", "bg10.jpg",
            "bg11.jpg", "bg12.jpg", "bg13.jpg", "bg14.jpg", "bg15.jpg",
            "bg16.jpg", "bg17.jpg", "bg18.jpg", "bg19.jpg", "bg20.jpg"
        };

        private int index;
        private bool isInitialized;

        #endregion

        #region Constructors and Destructor 

        public BackgroundImage()
        {
            // The seed is only the current minute (0–59). Two instances created within the same
            // minute get the same seed and so show the same image.
            index = new Random(DateTime.Now.Minute).Next(props.Length);
            // The control stays invisible until FadeIn runs after the source is assigned.
            Opacity = 0;
        }

        #endregion

        #region Methods
    
        protected override void OnParentSet()
        {
            base.OnParentSet();

            // The flag limits loading to one time. Removing the control and adding it to a parent
            // again does not pick or load another image.
            if (Parent != null && !isInitialized)
            {
                isInitialized = true;

                ETask.Run(async () =>
                {
                    await Task.Delay(1000);

                    // If the control is hidden when the delay ends, no image is loaded and it
                    // stays transparent.
                    if (IsVisible)
                    {
                        var source = ImageSource.FromFile(props[index]);

                        // Setting Source and starting the animation touch the UI, so both are
                        // moved to the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Source = source;
                            this.FadeIn();
                        });
                    }
                });
            }
        }

        #endregion
    }
}
