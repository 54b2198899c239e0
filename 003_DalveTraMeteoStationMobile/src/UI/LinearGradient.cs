/*
 * Builds the wizard background gradient from a view's width and height: two colour stops and start
 * and end points that depend on whether the view is portrait.
 */
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI;

public class LinearGradient
{
    /// <summary>
    /// Looked up once, when the class is first used. Each key must hold a Color or the cast fails.
    /// </summary>
    public static readonly Color WizardGradientStartColor = (Color)Application.Current.Resources["colorWizardGradientStart"];
    public static readonly Color WizardGradientEndColor = (Color)Application.Current.Resources["colorWizardGradientEnd"];

    public Point Start { get; set; }
    public Point End { get; set; }
    public float[] Locations { get; set; }
    public Microsoft.Maui.Graphics.Color[] Colors { get; set; }



    public static LinearGradient GetWizardStyle(float width, float height)
    {
        float startX, startY, endX, endY;

        // In portrait the gradient runs from the top edge to the bottom-left corner. For example,
        // 300x600 gives (198,0) to (0,600).
        if (height > width)
        {
            startX = height * 0.33f;
            startY = 0;

            endX = 0;
            endY = height;
        }
        else
        {
            // Otherwise the points sit in a width-sized square centred vertically. For example,
            // 600x300 gives (399,-150) to (201,600).
            startX = width / 2 + (width * 0.33f) / 2;
            startY = (height - width) / 2;

            endX = (width / 2) - (width * 0.33f) / 2;
            endY = width;
        }

        LinearGradient gradient = new()
        {
            Start = new Point(startX, startY),
            End = new Point(endX, endY),
            Locations = new float[] { 0.30f, 1 },
            Colors = new Microsoft.Maui.Graphics.Color[]
            {
                WizardGradientStartColor,
                WizardGradientEndColor
            }
        };

        return gradient;
    }
}
