/*
 * Checks that Start lands on the home layout and that the options toggles reflect the static
 * MainActivity option fields as they stand when the options screen is opened.
 */
using Xunit;

namespace Android_AYP2.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void StartShowsHomeAndOptionsShowsTogglesFromTheOptionFields()
        {
            string strStart = Start();
            Assert.Contains("activity: MainActivity", strStart);
            Assert.NotEqual("", Shown("CentralLayout"));
            Assert.Equal("", Shown("OptionLayout"));

            // The fields are set after Start, so the toggles have to read them when Options is
            // tapped.
            MainActivity.boolVibrationOn = false;
            MainActivity.boolHideResult = true;
            Do("tap btnOptions");

            Assert.Equal("", Shown("CentralLayout"));
            Assert.NotEqual("", Shown("OptionLayout"));
            Assert.EndsWith("checked", Shown("ToggleMusic"));
            Assert.EndsWith("checked", Shown("ToggleSound"));
            Assert.DoesNotContain("checked", Shown("ToggleVibration"));
            Assert.DoesNotContain("checked", Shown("ToggleRandomDeck"));
            Assert.EndsWith("checked", Shown("ToggleHideResult"));
        }
    }
}
