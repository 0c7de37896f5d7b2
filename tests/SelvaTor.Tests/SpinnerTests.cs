using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelvaTor;
using Xunit;

public class SpinnerTests
{
    [Fact]
    public void UpAndDownShowTheNewValueBeforeTheirChangeHandlersRun()
    {
        var spinner = new Spinner();
        spinner.Populate(new List<string> { "low", "mid", "high" }, new List<int> { 0, 5, 10 });
        var seen = new List<string>();
        spinner.Change += (s, e) => seen.Add(spinner.GetDisplayValue() + "=" + spinner.GetReturnValue());

        Button up = (Button)spinner.Controls.Find("spinnerUp", true).Single();
        Button down = (Button)spinner.Controls.Find("spinnerDown", true).Single();
        up.PerformClick();
        up.PerformClick();
        down.PerformClick();
        Assert.Equal(new[] { "mid=5", "high=10", "mid=5" }, seen);
    }
}
