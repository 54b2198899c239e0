using System.Text.RegularExpressions;
using CommonText = DalveTra.MeteoStation.Localization.Text.Common;

namespace DalveTra.MeteoStation.Tests;

/// <summary>
/// An alarm's page tells its state in words on its first row, as switching it off and muting it leave it.
/// </summary>
public class AlarmStateTests
{
    [Fact]
    public void AlarmStateRowTellsOffAndThenMutedFirst()
    {
        // Orchard's Frost alarm: switched off in its settings, then muted (muted is told before off)
        var output = SignedIn.Run("btnList", "Orchard", "ALARMS", "Frost", "SETTINGS", "5", "SAVE", "HISTORY", "btnMute", "Yes");

        var states = SignedIn.Screens(output, "GroupPage")
            .Select(x => Regex.Match(x, @"\[5\] - \* \| ([^\n]+)\n").Groups[1].Value)
            .Where(x => x.Length > 0)
            .Distinct()
            .ToArray();
        Assert.Equal(new[] { CommonText.ResourceManager.GetString("IsActive"), CommonText.ResourceManager.GetString("IsActiveNot"),
            CommonText.AlarmStateMuteDescription }, states);
    }
}
