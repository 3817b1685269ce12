/*
 * Drives the app through text commands passed to Do and reads widgets back through Shown, covering
 * how a game is started, custom decks, the exercise screen and the community hub. Shown returns an
 * empty string for a view these tests treat as hidden, and Do returns a log in which dialogs,
 * toasts, ads and activity starts appear as "dialog:", "toast:", "ad:" and "activity:" lines. Each
 * test calls Start before its first command, and tests that restart the app see what earlier steps
 * wrote to strDataFolder. Static MainActivity flags are read directly, and one test sets a flag
 * itself, then restores it.
 */
using System.IO;
using Xunit;

namespace Android_AYP2.Tests
{
    public class PlayingTests : AppTest
    {
        /// <summary>
        /// Writes a small placeholder file named photo.jpg into strDataFolder and returns its path,
        /// so a "pick" command has an existing file to hand over.
        /// </summary>
        string Photo()
        {
            string p = Path.Combine(strDataFolder, "photo.jpg");
            File.WriteAllText(p, "jpg");
            return p;
        }

        void PickDeck(params int[] images)
        {
            // For each slot number, a "pick" of the photo is sent before the tap on DeckImage n,
            // so the tap finds a picked file waiting.
            foreach (int i in images) Do("pick " + Photo(), "tap DeckImage" + i);
        }

        [Fact]
        public void StartShowsTheTestChoice()
        {
            Start();
            Do("tap btnStart");
            Assert.Equal("", Shown("CentralLayout"));
            Assert.NotEqual("", Shown("ChooseTestLayout"));
            Assert.NotEqual("", Shown("btnStartOfficial"));
        }

        [Fact]
        public void StartOfficialNamesTheOfficialTest()
        {
            Start();
            Do("tap btnStart", "tap btnStartOfficial");
            Assert.Equal("", Shown("ChooseTestLayout"));
            Assert.Contains("\"Official Test\"", Shown("tboxTitle"));
            Assert.NotEqual("", Shown("btnShuffle"));
        }

        [Fact]
        public void StartPracticeNamesTheCardCountFromTheTextBox()
        {
            Start();
            // The count starts at 5, as the time-limit test's subtitle shows, so two down taps
            // bring it to 3.
            Do("tap btnStart", "tap btnPractice", "tap btnPracticeNumberDown", "tap btnPracticeNumberDown");
            Assert.Contains("\"3\"", Shown("tboxPracticeCardNumber"));
            Do("tap btnStartPractice");
            Assert.Contains("\"Practice Round\"", Shown("tboxTitle"));
            Assert.Contains("\"3 cards, no time limit\"", Shown("tboxSubtitle"));
        }

        [Fact]
        public void OnlineMultiplayerOfflineShowsDeviceOfflineAndLeavesFlagUnset()
        {
            Start();
            Do("tap btnStart", "tap btnStartMultiplayer", "net off");
            // Switching the network off before tapping makes the online button raise the offline
            // dialog instead of starting a match.
            Assert.Contains("dialog: Device Offline |", Do("tap btnOnlineMulti"));
            Assert.False(MainActivity.boolOnlineMultiplayer);
            Assert.Equal("", Shown("main_button_layout_wrapper"));
        }

        [Fact]
        public void OfflineMultiplayerStarts()
        {
            Start();
            Do("tap btnStart", "tap btnStartMultiplayer", "tap btnOfflineMulti");
            Assert.Contains("\"Multiplayer\"", Shown("tboxTitle"));
            Assert.Contains("Offline", Shown("tboxSubtitle"));
            Assert.False(MainActivity.boolOnlineMultiplayer);
        }

        [Fact]
        public void CustomDeckSavesOnlyWhenAllFiveImagesArePicked()
        {
            Start();
            Do("tap btnStart", "tap btnStartOfficial", "tap btnCreateDeck");
            PickDeck(1, 2, 3, 4);
            string strRefused = Do("tap btnSaveDeck");
            // Four of five slots are filled, so the refusal names slot 5 as the only missing one
            // and the details panel stays open.
            Assert.Contains("dialog: Deck Incomplete | Your deck needs five images. Missing: 5.", strRefused);
            Assert.DoesNotContain("Custom deck saved", strRefused);
            Assert.NotEqual("", Shown("custom_deck_details"));

            PickDeck(5);
            // The open dialog has to be closed before the save tap goes through.
            Assert.Contains("toast: Custom deck saved", Do("button Close", "tap btnSaveDeck"));
            Assert.Equal("", Shown("custom_deck_details"));
            Assert.NotEqual("", Shown("btnShuffle"));
        }

        [Fact]
        public void DeckImagesPersistReachTheCardsAndClearEmptiesThem()
        {
            Start();
            Do("tap btnStart", "tap btnStartOfficial", "tap btnCreateDeck");
            PickDeck(1, 2, 3, 4, 5);
            // A second tap with no pick queued leaves the slot's stored image in place.
            Do("tap DeckImage1");
            Assert.Contains("TestDeck_1.jpg", Shown("DeckImage1"));

            // Restarting shows that the picked images were kept on disk as TestDeck_n.jpg between
            // runs.
            Start();
            Do("tap btnStart", "tap btnStartOfficial", "tap btnCreateDeck");
            Assert.Contains("TestDeck_4.jpg", Shown("DeckImage4"));
            Do("tap btnSaveDeck", "tap btnShuffle");
            // Slots 1 to 5 map in order to the waves, star, square, circle and cross cards.
            Assert.Contains("TestDeck_1.jpg", Shown("waves"));
            Assert.Contains("TestDeck_2.jpg", Shown("star"));
            Assert.Contains("TestDeck_3.jpg", Shown("square"));
            Assert.Contains("TestDeck_4.jpg", Shown("circle"));
            Assert.Contains("TestDeck_5.jpg", Shown("cross"));

            Do("back", "tap btnCreateDeck", "tap btnClearDeck");
            Assert.DoesNotContain("image=", Shown("DeckImage2"));
            // Clearing deletes the stored files as well, so all five slots are reported missing
            // again.
            Assert.Empty(Directory.GetFiles(Path.Combine(strDataFolder, "files"), "TestDeck_*"));
            Assert.Contains("Missing: 1, 2, 3, 4, 5.", Do("tap btnSaveDeck"));
        }

        [Fact]
        public void PracticeTimeLimitIsNamedOnTheWelcomeScreen()
        {
            Start();
            Do("tap btnStart", "tap btnPractice");
            // Three up taps show 30 and one down tap then gives a 15-second limit, while the card
            // count stays at its default of 5.
            for (int i = 0; i < 3; i++) Do("tap btnPracticeTimeUp");
            Assert.Contains("\"30\"", Shown("tboxTimeLimit"));
            Do("tap btnPracticeTimeDown", "tap btnStartPractice");
            Assert.Contains("\"5 cards, 15 second time limit\"", Shown("tboxSubtitle"));
        }

        [Fact]
        public void OnlineMultiplayerNeedsTheServerAndThenStartsOnline()
        {
            Start();
            try
            {
                // boolMultiplayerActive is static, so the finally block puts it back to true for
                // every test that runs after this one.
                MainActivity.boolMultiplayerActive = false;
                Do("tap btnStart", "tap btnStartMultiplayer");
                Assert.Contains("dialog: Server Offline |", Do("tap btnOnlineMulti"));
                Assert.False(MainActivity.boolOnlineMultiplayer);

                MainActivity.boolMultiplayerActive = true;
                Do("button Close", "tap btnOnlineMulti");
                Assert.True(MainActivity.boolOnlineMultiplayer);
                Assert.Contains("\"Online match\"", Shown("tboxSubtitle"));
            }
            finally { MainActivity.boolMultiplayerActive = true; }
        }

        [Fact]
        public void EachExerciseOpensFocusPageNamingItAfterTheInterstitial()
        {
            string[] strImages = { "btnChooseCalm", "btnChooseFocus", "btnChooseMindfulness" };
            string[] strNames = { "Calm", "Focus", "Mindfulness" };
            for (int i = 0; i < 3; i++)
            {
                Start();
                Do("tap btnFocus", "tap " + strImages[i]);
                Assert.Contains("\"Start " + strNames[i] + "\"", Shown("btnChooseExercise"));
                Assert.DoesNotContain("alpha", Shown(strImages[i]));
                // (i + 1) % 3 picks the next exercise, wrapping from the last to the first; only
                // the chosen image loses its alpha.
                Assert.Contains("alpha=0.5", Shown(strImages[(i + 1) % 3]));

                string strRun = Do("tap btnChooseExercise");
                int intAd = strRun.IndexOf("ad: interstitial shown");
                // The ad line has to appear in the log before the FocusPage start, not just
                // somewhere in it.
                Assert.True(intAd >= 0 && intAd < strRun.IndexOf("activity: FocusPage"), strRun);
                Assert.Contains("\"" + strNames[i] + " Exercise\"", Shown("tboxExerciseTitle"));
            }
        }

        [Fact]
        public void CommunityHubListsFeedbackPostsNewestFirst()
        {
            Start();
            // A stored username makes each post show under "Ann" in the hub.
            WritePrefs("UserData", "username", "Ann");
            Do("tap btnOptions");
            foreach (string strPost in new[] { "older post", "newer post" })
                Do("tap btnFeedback", "type EditText " + strPost, "button Send", "button Close");

            Assert.Contains("activity: CommunityPage", Do("tap btnCommunityHub"));
            string strPosts = Shown("tboxCommunityPosts");
            Assert.Contains("Ann (", strPosts);
            int intNewer = strPosts.IndexOf("newer post");
            // Posts are sent oldest first, so "newer post" has to come earlier in the listing than
            // "older post".
            Assert.True(intNewer >= 0 && intNewer < strPosts.IndexOf("older post"), strPosts);
        }

        [Fact]
        public void CommunityHubIsRefusedOfflineAndSaysWhenEmpty()
        {
            Start();
            string strRun = Do("tap btnOptions", "net off", "tap btnCommunityHub");
            Assert.Contains("dialog: Device Offline |", strRun);
            Assert.DoesNotContain("activity: CommunityPage", strRun);

            // After the offline refusal, reconnecting opens the hub, and with no posts yet it
            // shows the empty message.
            Do("button Close", "net on", "tap btnCommunityHub");
            Assert.Contains("\"No posts yet.\"", Shown("tboxCommunityPosts"));
        }
    }
}
