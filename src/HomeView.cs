using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Firebase.Database;
using static AYP.Theories;

namespace Android_AYP2
{
    //Fills the home screen's views for MainActivity
    public class HomeView : Java.Lang.Object, IValueEventListener
    {
        Activity activity;

        public HomeView(Activity activity)
        {
            this.activity = activity;
        }

        //colours in a card image img1..img5 for each level index earned
        public void updateCardMonkey(int intBeginner, int intIntermediate, int intAdvanced, int intExpert, int intProfessional, bool colorBlind)
        {
            int[] indexes = { intBeginner, intIntermediate, intAdvanced, intExpert, intProfessional };
            int[] images = { Resource.Id.img1, Resource.Id.img2, Resource.Id.img3, Resource.Id.img4, Resource.Id.img5 };

            //unearned cards stay faded, more so for colour-blind players
            float flFaded = colorBlind ? 0.2f : 0.5f;
            for (int i = 0; i < images.Length; i++)
            {
                activity.FindViewById(images[i]).Alpha = indexes[i] > 0 ? 1f : flFaded;
            }
        }

        //back home: hides the sub-screens, greets the user and rereads the general settings
        public void goCentral(string name, DatabaseReference dbGeneral)
        {
            int[] layouts = { Resource.Id.OptionLayout, Resource.Id.FocusLayout, Resource.Id.AnalysisLayout, Resource.Id.ChooseTestLayout,
                Resource.Id.testSelection, Resource.Id.multiplayerMode, Resource.Id.PracticeSelectionLayout, Resource.Id.ShuffleLayout, Resource.Id.rewardedLayout };
            foreach (int id in layouts)
            {
                View layout = activity.FindViewById(id);
                if (layout != null)
                {
                    layout.Visibility = ViewStates.Gone;
                }
            }

            activity.FindViewById<TextView>(Resource.Id.tboxStudyGoalInitial).Text = string.IsNullOrEmpty(name) ? "Welcome back!" : "Welcome back, " + name + "!";
            dbGeneral.AddListenerForSingleValueEvent(this);
        }

        //fills the analysis text for the question asked
        public void refreshScoreLine(int question)
        {
            if (question == (int)Question.ScoreLine)
            {
                //saved scores are "score - day|" entries: one a line
                var prefs = Application.Context.GetSharedPreferences("Scores", FileCreationMode.Private);
                string s = prefs.GetString("AllScores", "");
                activity.FindViewById<TextView>(Resource.Id.AllScoresText).Text = s == "" ? "No scores recorded." : s.TrimEnd('|').Replace("|", System.Environment.NewLine);
            }
        }

        //title of the n-th practice round, e.g. "2nd Practice Round:"
        public string getNthPracticeText(int n)
        {
            string strSuffix = "th";
            if (n % 100 < 11 || n % 100 > 13)
            {
                if (n % 10 == 1) { strSuffix = "st"; }
                else if (n % 10 == 2) { strSuffix = "nd"; }
                else if (n % 10 == 3) { strSuffix = "rd"; }
            }
            return n + strSuffix + " Practice Round:";
        }

        //warns that the opponent is rated at or below the lowest rating worth playing
        public void defeatableOpponentText(TextView text, string opponent, float threshold, string name)
        {
            text.Text = "Hey " + name + ", " + opponent + " is rated " + threshold.ToString("0.#") +
                " or lower, so a win may not raise your rating. Proceed anyway?";
        }

        //name button shows the user's name, power users get every focus exercise; general settings reread
        public void updateButtonLabels(LinearLayout options, LinearLayout focus, DatabaseReference dbGeneral, bool powerUser, string name)
        {
            options.FindViewById<Button>(Resource.Id.btnUpdateName).Text = string.IsNullOrEmpty(name) ? "Set Username" : "Username: " + name;

            float flAlpha = powerUser ? 1f : 0.5f;
            focus.FindViewById(Resource.Id.btnChooseFocus).Alpha = flAlpha;
            focus.FindViewById(Resource.Id.btnChooseMindfulness).Alpha = flAlpha;

            dbGeneral.AddListenerForSingleValueEvent(this);
        }

        //general settings: the server can switch online multiplayer off
        public void OnDataChange(DataSnapshot snapshot)
        {
            if (snapshot.HasChild("multiplayerActive"))
            {
                MainActivity.boolMultiplayerActive = Convert.ToBoolean(snapshot.Child("multiplayerActive").Value);
            }
        }

        public void OnCancelled(DatabaseError error)
        {
        }
    }
}
