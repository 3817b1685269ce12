/*
 * Seeds the stored score strings and a Firebase "users" tree, then checks the score pages, record
 * parsing, the debug dump, the options reset and the leaderboard. Seed and WritePrefs write the
 * records before the scores screen is opened, so that screen reads them when it is shown. User
 * writes per-life scores under users/name, and DatabaseJson reads the whole database back as JSON
 * for the checks. Several tests also inspect static MainActivity fields that the screens fill in.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Firebase.Database;
using Xunit;

namespace Android_AYP2.Tests
{
    public class ScoresTests : AppTest
    {
        // TestDataAnalysis's formats: date|time|score|weekday|..|..|..|..~ ; practice has a number 4th
        const string Tests = "27 Jan 2017|11:33 PM|5|Monday|1|2|200|25~28 Jan 2017|10:33 PM|1|Monday|2|2|50|6~28 Jan 2017|10:33 PM|7|Tuesday|4|3|180|12~";
        const string Practice = "27 Jan 2017|11:33 PM|5|4|1|2|3|5~28 Jan 2017|10:33 PM|2|1|3|3|4|10~";

        /// <summary>
        /// A null argument leaves that stored key unwritten, while an empty string stores an empty
        /// record list.
        /// </summary>
        void Seed(string tests, string practice, string scores)
        {
            if (tests != null) WritePrefs("TestStats", "TestRawData", tests);
            if (practice != null) WritePrefs("PracticeStats", "PracticeRawData", practice);
            if (scores != null) WritePrefs("Scores", "AllScores", scores);
        }

        static void User(string name, int s3, int s4, int s5)
        {
            var u = FirebaseDatabase.Instance.GetReference("users").Child(name);
            u.Child("3LifeScore").Child("score").SetValue(s3);
            u.Child("4LifeScore").Child("score").SetValue(s4);
            // A zero five-life score writes no 5LifeScore node at all, so that user has nothing to
            // rank on.
            if (s5 > 0) u.Child("5LifeScore").Child("score").SetValue(s5);
        }

        [Fact]
        public void PagesShowFiguresFromStoredRecords()
        {
            Start();
            Do("tap btnScores");
            Assert.Contains("\"No scores recorded.\"", Shown("AllScoresText"));

            Seed(Tests, Practice, "10 - 27 Jan 2017|9 - 28 Jan 2017|");
            Do("back", "tap btnScores");
            Assert.Contains("\"10 - 27 Jan 2017\\n9 - 28 Jan 2017\"", Shown("AllScoresText"));

            Do("tap btnNextAnalysis");
            // Practice scores 5 and 2 give (5 + 2) / 2 = 3.5.
            Assert.Contains("\"Practice rounds: 2\\nAverage score: 3.5\"", Shown("AllScoresText"));
            Do("tap btnNextAnalysis");
            // Test scores 5, 1 and 7 give 13 / 3, shown as 4.3, and the best is 7.
            Assert.Contains("\"Tests completed: 3\\nAverage score: 4.3\\nBest score: 7\"", Shown("AllScoresText"));
            Do("tap btnNextAnalysis");
            // Monday averages (5 + 1) / 2 = 3.0 and Tuesday 7.0, so Tuesday wins with its one
            // test.
            Assert.Contains("Your best day is Tuesday, with an average score of 7.0 over 1 test(s).", Shown("AllScoresText"));
            Assert.Contains("toast: No more analysis to display", Do("tap btnNextAnalysis"));
        }

        [Fact]
        public void RecordParsingSkipsWhatIsNotARecord()
        {
            Start();
            // malformed (7 fields, non-number score), then two good ones, the last without "~"
            Seed("28 Jan 2017|10:33 PM|9|Monday|1|2|3~28 Jan|x|nine|Monday|1|2|3|4~28 Jan 2017|10:33 PM|6|Friday|1|3|200|10~ 28 Jan 2017|10:33 PM|2|Friday|1|3|200|10", "", "7 - 1 Feb 2020");

            Do("tap btnScores");
            Assert.Contains("\"7 - 1 Feb 2020\"", Shown("AllScoresText"));
            Do("tap btnNextAnalysis");
            Assert.Contains("summary of your practice tests", Shown("AllScoresText"));
            Do("tap btnNextAnalysis");
            // The two kept records, 6 and 2, average 4.0, and the best is 6.
            Assert.Contains("\"Tests completed: 2\\nAverage score: 4.0\\nBest score: 6\"", Shown("AllScoresText"));
            Assert.Equal(2, MainActivity.intAllCompletedTestsCount);

            WritePrefs("Scores", "AllScores", "");
            // Going back two pages re-reads the emptied score key, so the empty message replaces
            // the earlier listing.
            Do("tap btnPreviousAnalysis", "tap btnPreviousAnalysis");
            Assert.Contains("\"No scores recorded.\"", Shown("AllScoresText"));
        }

        [Fact]
        public void DebugDumpShowsRawRecordsAfterFiveTapsOnTheLastPage()
        {
            Start();
            Seed(Tests, Practice, null);
            Do("tap btnScores", "tap btnNextAnalysis", "tap btnNextAnalysis");
            // A tap made before the last page does not count, because four more taps on the last
            // page still leave debug mode off.
            Do("tap tboxAnalysisSubtitle", "tap btnNextAnalysis");
            Do(Enumerable.Repeat("tap tboxAnalysisSubtitle", 4).ToArray());
            Assert.DoesNotContain("Debug mode", Shown("tboxAnalysisSubtitle"));

            Do("tap tboxAnalysisSubtitle");
            Assert.Contains("\"Debug mode\"", Shown("tboxAnalysisSubtitle"));
            string dump = Shown("AllScoresText");
            Assert.Contains("28 Jan 2017|10:33 PM|7|Tuesday|4|3|180|12\\n", dump);
            Assert.Contains("28 Jan 2017|10:33 PM|2|1|3|3|4|10\\n", dump);
        }

        [Fact]
        public void OptionsResetWritesStartScoresRebuildsDecksAndReturnsHome()
        {
            Start();
            WritePrefs("UserData", "username", "Zed");
            User("Zed", 9, 9, 9);
            // The decks are changed first to show that the reset rebuilds them rather than leaving
            // them as they were.
            MainActivity.MainCardList3.Clear();
            MainActivity.MainCardList5.Add(new Card(99, 1, 1));

            Do("tap btnOptions", "tap btnResetScore");
            Do("button Reset");

            var zed = JsonNode.Parse(DatabaseJson())["users"]["Zed"];
            foreach (string node in new[] { "3LifeScore", "4LifeScore", "5LifeScore", "PracticeScore", "AnaLifeScore" })
            {
                Assert.Equal(0, (int)zed[node]["score"]);
                Assert.Equal("0", (string)zed[node]["date"]);
            }
            // SpeedLifeScore is reset to 1200 rather than to 0 like the other nodes.
            Assert.Equal(1200, (int)zed["SpeedLifeScore"]["score"]);

            var decks = new[] { MainActivity.MainCardList1, MainActivity.MainCardList2, MainActivity.MainCardList3, MainActivity.MainCardList4,
                MainActivity.MainCardList5, MainActivity.MainCardList6, MainActivity.MainCardList7, MainActivity.MainCardList8 };
            Assert.All(decks, d => Assert.Equal(Enumerable.Range(0, 52), d.Select(c => c.intCardNumber)));
            Assert.All(decks, d => Assert.All(d, c => Assert.True(c.intValue == 7 && c.intHits == 0)));

            Assert.NotEqual("", Shown("CentralLayout"));
            Assert.Equal("", Shown("OptionLayout"));

            // An anonymous reset writes no node online
            WritePrefs("UserData", "username", "");
            Do("tap btnOptions", "tap btnResetScore", "button Reset");
            // With an empty username the reset adds no user node, so Zed stays the only user.
            Assert.Equal(new[] { "Zed" }, JsonNode.Parse(DatabaseJson())["users"].AsObject().Select(u => u.Key));
        }

        [Fact]
        public void LeaderboardRanksUsersFromTheDatabase()
        {
            Start();
            WritePrefs("UserData", "username", "Zed");
            User("Amy", 5, 6, 8);
            User("Bob", 1, 1, 12);
            User("Cat", 9, 9, 8);
            User("Dan", 20, 20, 0);

            Assert.DoesNotContain("dialog:", Do("tap btnLeaderBoard"));
            // Dan has no 5LifeScore and is left out, and of the two users tied on 8, Cat comes
            // before Amy.
            Assert.Contains("\"1. Bob\\n2. Cat\\n3. Amy\"", Shown("AllScoresText"));
            Assert.Contains("\"12\\n8\\n8\"", Shown("tboxAnalysisHits"));
            Assert.Equal(8, MainActivity.intCurrentLowestHits);
            // The last row, Amy, averages (5 + 6 + 8) / 3 = 19 / 3 over her three scores.
            Assert.Equal(19 / 3.0, MainActivity.doubleCurrentLowestAvg, 6);
        }

        [Fact]
        public void LeaderboardKeepsTenAndNeedsAConnectionAndAName()
        {
            Start();
            for (int i = 1; i <= 11; i++) User("U" + i, 0, 0, i);

            Do("net off");
            string off = Do("tap btnLeaderBoard");
            // Offline with no username, both the anonymous and the offline dialogs are raised, and
            // closing them leaves the analysis page hidden.
            Assert.Contains("dialog: User Anonymous", off);
            Assert.Contains("dialog: Device Offline", off);
            Do("button Close", "button Close");
            Assert.Equal("", Shown("AnalysisLayout"));

            // The username is still unset, so a dialog has to be closed after the board opens.
            Do("net on", "tap btnLeaderBoard", "button Close");
            string names = Shown("AllScoresText");
            Assert.Contains("1. U11\\n", names);
            Assert.Contains("10. U2\"", names);
            Assert.DoesNotContain("U1\\n", names);
            // Users U11 down to U2 fill the ten rows, U1 is cut off, and the lowest score on the
            // board is U2's 2.
            Assert.Equal(2, MainActivity.intCurrentLowestHits);
        }
    }
}
