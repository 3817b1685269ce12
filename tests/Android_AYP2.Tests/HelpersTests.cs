using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Android_AYP2.Tests
{
    public class HelpersTests : AppTest
    {
        [Fact]
        public void MusicToggleStopsTheTrackAndRestartsTheOneOptionsCallsFor()
        {
            Start();
            Do("tap btnStart", "back", "tap btnOptions");

            // Options was opened from home, so the home theme is what stops; turning music on
            // again starts background_song rather than the stopped track.
            Assert.Equal("music stopped: home_theme", Do("tap ToggleMusic"));
            // While music is off, moving between screens reports no music change.
            Assert.DoesNotContain("music", Do("back", "tap btnOptions"));
            Assert.Equal("music: background_song", Do("tap ToggleMusic"));
        }

        [Fact]
        public void BackFromScoresReturnsHome()
        {
            Start();
            Do("tap btnScores");
            Assert.NotEqual("", Shown("AnalysisLayout"));

            Assert.Contains("music: home_theme", Do("back"));
            Assert.NotEqual("", Shown("CentralLayout"));
            Assert.Equal("", Shown("AnalysisLayout"));
        }

        [Fact]
        public void BackStepsOneScreenFromEachKindOfScreen()
        {
            Start();
            WritePrefs("UserData", "username", "Zed");
            Do("tap btnStart", "tap btnStartMultiplayer", "back");
            Assert.NotEqual("", Shown("testSelection"));
            Assert.Equal("", Shown("multiplayerMode"));

            Do("tap btnStartOfficial", "tap btnCreateDeck", "back");
            Assert.NotEqual("", Shown("welcome_screen_title_box"));
            Assert.Equal("", Shown("custom_deck_details"));
            Do("back");
            Assert.NotEqual("", Shown("CentralLayout"));

            // Each entry is joined into one command list, so "tap btnStart|tap btnPractice|tap
            // btnStartPractice|back" splits into four commands, the last a back.
            foreach (string strWelcome in new[] { "tap btnPractice|tap btnStartPractice", "tap btnStartMultiplayer|tap btnOnlineMulti", "tap btnStartMultiplayer|tap btnOfflineMulti" })
            {
                Do(("tap btnStart|" + strWelcome + "|back").Split('|'));
                Assert.NotEqual("", Shown("CentralLayout"));
                // One back from each of these screens lands on CentralLayout with
                // main_button_layout_wrapper no longer listed.
                Assert.Equal("", Shown("main_button_layout_wrapper"));
            }

            // No "not on screen" text in the output, so both buttons were there to tap.
            Assert.DoesNotContain("not on screen", Do("tap btnOptions", "tap btnRewarded"));
            Do("back");
            Assert.NotEqual("", Shown("OptionLayout"));
            Assert.Equal("", Shown("rewardedLayout"));

            Do("back");
            Assert.NotEqual("", Shown("CentralLayout"));
            Assert.Contains("app closed", Do("back"));
        }

        [Fact]
        public void FeedbackIsStoredWithTheUserAndDate()
        {
            Start();
            WritePrefs("UserData", "username", "Zed");
            Do("tap btnOptions", "tap btnFeedback", "type EditText hello");
            Assert.Contains("dialog: Thank you!", Do("button Send"));

            // Single requires exactly one entry under feedback, so one send stores one post.
            var post = JsonNode.Parse(DatabaseJson())["feedback"].AsObject().Single().Value;
            Assert.Equal("Zed", (string)post["user"]);
            Assert.Equal("hello", (string)post["text"]);
            // The stored date must match the local date written as day, short month name and
            // four-digit year.
            Assert.Equal(DateTime.Now.ToString("dd MMM yyyy"), (string)post["date"]);
        }

        [Fact]
        public void FeedbackIsNotStoredOfflineOrWhenCancelled()
        {
            Start();
            WritePrefs("UserData", "username", "Zed");
            Do("tap btnOptions", "net off");
            Assert.Contains("dialog: Device Offline", Do("tap btnFeedback"));
            Do("button Close", "net on", "tap btnFeedback", "type EditText hello", "button Cancel");
            Assert.DoesNotContain("[dialog]", Do("screen"));

            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(strDataFolder, "firebase", "database.json")));
        }

        [Fact]
        public void ChangedNameIsStoredAndEndsTheAnonymousWarningAndAnEmptyOneIsAnonymous()
        {
            Start();
            Do("tap btnOptions", "tap btnChangeName", "type editTextName Zed");
            Assert.Contains("dialog: Success!", Do("button Save"));
            // Saving sets strUniqueUserID to the new name, and the leaderboard then shows no
            // anonymous warning.
            Assert.Equal("Zed", MainActivity.strUniqueUserID);
            Assert.DoesNotContain("User Anonymous", Do("button Close", "back", "tap btnLeaderBoard"));

            Do("back", "tap btnOptions", "tap btnChangeName");
            Assert.Contains("\"Zed\"", Shown("editTextName"));
            // Typing with no text empties the field, and saving that makes the user Anonymous.
            Do("type editTextName", "button Save");
            Assert.Equal("Anonymous", MainActivity.strUniqueUserID);
        }

        [Fact]
        public void ContactByEmailSendsToTheSupportAddress()
        {
            Start();
            Assert.Contains("dialog: Contact Us", Do("tap btnOptions", "tap btnContact"));
            string strRun = Do("button Contact us via Email");
            Assert.StartsWith("intent: android.intent.action.SEND", strRun);
            Assert.Contains("EMAIL=support@psychic-app.example", strRun);
        }

        [Fact]
        public void PracticeArrowsKeepTheirRangesAndDimAtEachEnd()
        {
            Start();
            Do("tap btnStart", "tap btnPractice");
            // Start set the practice card number to 5, its top, so the up arrow is dimmed and a
            // tap leaves 5.
            Assert.Contains("\"5\"", Shown("tboxPracticeCardNumber"));
            Assert.Contains("alpha=0.5", Shown("btnPracticeNumberUp"));

            Do("tap btnPracticeNumberUp");
            Assert.Contains("\"5\"", Shown("tboxPracticeCardNumber"));
            Do("tap btnPracticeNumberDown");
            Assert.Contains("\"4\"", Shown("tboxPracticeCardNumber"));
            Assert.DoesNotContain("alpha", Shown("btnPracticeNumberUp"));

            // From 4 the three taps give 3, 2 and then 2 again: the floor is 2, so the number runs
            // from 2 to 5.
            Do("tap btnPracticeNumberDown", "tap btnPracticeNumberDown", "tap btnPracticeNumberDown");
            Assert.Contains("\"2\"", Shown("tboxPracticeCardNumber"));
            Assert.Contains("alpha=0.5", Shown("btnPracticeNumberDown"));
            Do("tap btnPracticeNumberUp");
            Assert.Contains("\"3\"", Shown("tboxPracticeCardNumber"));
            Assert.DoesNotContain("alpha", Shown("btnPracticeNumberDown"));

            // Start set the practice time to 0, shown as OFF, its lowest step, so down is dimmed
            // and a tap on it changes nothing.
            Assert.Contains("\"OFF\"", Shown("tboxTimeLimit"));
            Assert.Contains("alpha=0.5", Shown("btnPracticeTimeDown"));
            Do("tap btnPracticeTimeDown", "tap btnPracticeTimeUp");
            Assert.Contains("\"15\"", Shown("tboxTimeLimit"));
            Assert.NotEqual("", Shown("tboxPracticeSecondsText"));
            // Steps run OFF, 15, 30: from 15 the first up gives 30 and the second stays there with
            // up dimmed.
            Do("tap btnPracticeTimeUp", "tap btnPracticeTimeUp");
            Assert.Contains("\"30\"", Shown("tboxTimeLimit"));
            Assert.Contains("alpha=0.5", Shown("btnPracticeTimeUp"));
            Assert.DoesNotContain("alpha", Shown("btnPracticeTimeDown"));

            Do("tap btnPracticeTimeDown");
            Assert.Contains("\"15\"", Shown("tboxTimeLimit"));
            Assert.DoesNotContain("alpha", Shown("btnPracticeTimeUp"));
            // Dropping back to OFF also hides the seconds label again.
            Do("tap btnPracticeTimeDown");
            Assert.Contains("\"OFF\"", Shown("tboxTimeLimit"));
            Assert.Equal("", Shown("tboxPracticeSecondsText"));
            Assert.Contains("alpha=0.5", Shown("btnPracticeTimeDown"));
        }

        [Fact]
        public void GuideShowsUntilAcceptedThenStaysHiddenAfterARestart()
        {
            Start();
            Assert.NotEqual("", Shown("GuideNextLayout"));
            Assert.Contains("Welcome", Shown("tboxGuideTitle"));

            Do("tap btnGuideNext");
            Assert.Equal("", Shown("GuideNextLayout"));

            // A restart on the same data folder keeps the guide hidden, so accepting it was
            // stored.
            Start();
            Assert.Equal("", Shown("GuideNextLayout"));
        }
    }
}
