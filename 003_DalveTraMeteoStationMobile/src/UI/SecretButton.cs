/*
 * Every click on any instance increments one static counter, which only this class can change.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

public class SecretButton : NavigationButton
{
    internal static int Counter { get; private set; }

    public SecretButton()
    {
        Clicked += SecretButton_Clicked;
    }

    private void SecretButton_Clicked(object sender, EventArgs e)
    {
        Counter++;
    }
}
