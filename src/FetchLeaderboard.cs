/*
 * Builds the online top 10 from one read of the users node and keeps it for display.
 * getLeaderboard starts the read; OnDataChange ranks and trims the list, stores it in
 * listMonthlyTop and writes the last place's hits and average to MainActivity. showLeaderBoard
 * only formats whatever listMonthlyTop holds, so before a read has finished it shows the empty
 * message.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Firebase.Database;
using Android_AYP2;

namespace AreYouPsychic
{
    //The online board: every user under "users" ranked by their 5-life score (hits), best first,
    //ties by the average of their 3/4/5-life scores; users without a 5-life score are left off; top 10.
    public class FetchLeaderboard : Java.Lang.Object, IValueEventListener
    {
        public class LeaderboardEntry
        {
            public string strName;
            public int intHits;
            public double doubleAvg;
        }

        public List<LeaderboardEntry> listMonthlyTop = new List<LeaderboardEntry>();
        const int intBoardSize = 10;

        public void getLeaderboard()
        {
            FirebaseDatabase.Instance.GetReference("users").AddListenerForSingleValueEvent(this);
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            var list = new List<LeaderboardEntry>();
            foreach (DataSnapshot user in snapshot.Children)
            {
                int intHits = ReadScore(user, "5LifeScore");
                if (intHits > 0)
                {
                    // Missing 3- or 4-life scores add 0: hits 12 with scores 6 and 9 give (6 + 9 +
                    // 12) / 3.0 = 9.0, and dividing by 3.0 rather than 3 keeps the fraction.
                    double doubleAvg = (ReadScore(user, "3LifeScore") + ReadScore(user, "4LifeScore") + intHits) / 3.0;
                    list.Add(new LeaderboardEntry { strName = user.Key, intHits = intHits, doubleAvg = doubleAvg });
                }
            }

            // Comparing b to a gives descending order, so 12 hits with 9.0 rank above 12 hits with
            // 8.5; List.Sort is not stable, so entries equal on both keys land in no fixed order.
            list.Sort((a, b) => a.intHits != b.intHits ? b.intHits.CompareTo(a.intHits) : b.doubleAvg.CompareTo(a.doubleAvg));
            if (list.Count > intBoardSize)
            {
                // With 14 ranked users this is RemoveRange(10, 4), dropping the four lowest.
                list.RemoveRange(intBoardSize, list.Count - intBoardSize);
            }
            listMonthlyTop = list;

            //the last entry is the one a new score has to beat, -1 while the board is empty
            MainActivity.intCurrentLowestHits = list.Count > 0 ? list[list.Count - 1].intHits : -1;
            MainActivity.doubleCurrentLowestAvg = list.Count > 0 ? list[list.Count - 1].doubleAvg : -1;
        }

        public void OnCancelled(DatabaseError error)
        {
            // A failed read leaves the previous board and the lowest values in MainActivity as
            // they were.
            Console.Error.WriteLine("Leaderboard not loaded: " + error.Message);
        }

        //a missing or unreadable score counts as 0
        private static int ReadScore(DataSnapshot user, string node)
        {
            try
            {
                // Reads users/{key}/{node}/score, so node names one of the n-LifeScore children.
                return Convert.ToInt32(user.Child(node).Child("score").Value);
            }
            catch
            {
                return 0;
            }
        }

        public void showLeaderBoard(TextView text, TextView names, TextView hits)
        {
            text.Text = "Top 5-Life Scores";
            names.Text = "No scores on the leaderboard yet.";
            hits.Text = "";

            string strNames = "";
            string strHits = "";
            for (int i = 0; i < listMonthlyTop.Count; i++)
            {
                strNames += (i + 1) + ". " + listMonthlyTop[i].strName + System.Environment.NewLine;
                strHits += listMonthlyTop[i].intHits + System.Environment.NewLine;
            }

            if (strNames != "")
            {
                names.Text = strNames.TrimEnd();
                hits.Text = strHits.TrimEnd();
            }
        }
    }
}
