/*
 * Holds gradient end points, stop locations and colors. GetWizardStyle builds the wizard
 * background from two WizardPage colors and picks the end points by orientation.
 */
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class LinearGradient
    {
        public Point Start { get; set; }
        public Point End { get; set; }
        public float[] Locations { get; set; }
        public Color[] Colors { get; set; }

        public static LinearGradient GetWizardStyle(float width, float height)
        {
            float startX;
            float startY;
            float endX;
            float endY;

            // Portrait example with width 300 and height 600: Start is (198, 0) and End is (0,
            // 600).
            if(height > width)
            {
                startX = height * 0.33f;
                startY = 0;
                endX = 0;
                endY = height;
            }
            else
            {
                // Landscape example with width 600 and height 300: Start is (399, -150) and End is
                // (201, 600).
                startX = width / 2 + ((width * 0.33f) / 2);
                startY = (height - width) / 2;
                endX = width / 2 - ((width * 0.33f) / 2);
                endY = width;
            }

            LinearGradient result = new LinearGradient();
            result.Start = new Point(startX, startY);
            result.End = new Point(endX, endY);
            // The two stops pair with the two colors, so the start color holds until 30%.
            result.Locations = new float[] { 0.3f, 1 };
            result.Colors = new Color[] { WizardPage.GradientStartColor, WizardPage.GradientEndColor };

            return result;

        }
    }
}
