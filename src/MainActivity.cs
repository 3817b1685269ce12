/*
 * Runs the home screen of a card-guessing intuition app and the layouts reached from it.
 * Delegations wires the home screen's buttons. Moving between layouts is done by toggling
 * visibility or by slide and fade animations, while intCurrentLayout records which layout is open.
 * OnBackPressed, MusicSettings and GetGlobalScores read intCurrentLayout to decide where Back
 * goes, which track plays and whether to refresh. Score and practice history sit in
 * SharedPreferences as "|" and "~" delimited strings, and retrieveData parses them into records
 * for the analysis pages. The activity also loads banner, interstitial and rewarded ads, sells an
 * ad-free purchase and stores custom deck photos in the app's files directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Ads;
using Java.Util;
using Android.Text;
using Xamarin.Essentials;
using static Android.Gms.Ads.Initialization.IOnInitializationCompleteListener;
using Android.Gms.Ads.Initialization;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Android.Gms.Ads.Rewarded;
using Android.Views.Animations;
using Android.Text.Method;
using Android.Print;
using Android.Preferences;
using Android.Graphics;
using Android.Util;
using Plugin.StoreReview;
using Plugin.InAppBilling;
using Android.Content.PM;
using Plugin.Share;
using AYP;
using static MainPage.Ads;
using static AYP.Mindfulness;
using static AYP.Theories;
using static AreYouPsychic.AdManager;
using static MainPage.LevelTree;
using AreYouPsychic;
using Firebase;
using MainPage;
using Android.Hardware.Display;

namespace Android_AYP2
{
    [Activity(Label = "Are You Psychic", MainLauncher = true, Icon = "@drawable/newLogo", Theme = "@style/MyTheme.Splash", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class MainActivity : Activity, IOnInitializationCompleteListener
    {
        //options
        public static int intCurrentTopScore = 0;
        /// <summary>
        /// Practice deck size, moved in steps of 5 by the number arrows in Delegations; the down
        /// arrow refuses to go below 5.
        /// </summary>
        public static int intPracticeCardNumber = 5;
        /// <summary>
        /// Practice time limit in seconds, moved in steps of 60; 0 means no limit, as
        /// TransitionInitialLayout shows on the welcome subtitle.
        /// </summary>
        public static int intPracticeTime = 0;
        /// <summary>
        /// When set, OnInitializationComplete hides the banner instead of loading it, and
        /// CallInterstitial returns without loading an ad.
        /// </summary>
        public static bool boolAdFree = false;
        /// <summary>
        /// TransitionInitialLayout checks this before boolMultiplayer, so a practice round wins the
        /// welcome title even if the multiplayer flag is still set.
        /// </summary>
        public static bool boolPracticeRound = false; //true = practice round, false = test round
        /// <summary>
        /// Compared against intTaskPractice, intTaskStandard and intTaskMulti to pick what the
        /// guide's Next button runs after a round.
        /// </summary>
        public static int intNextTask = 0;
        /// <summary>
        /// True only for the offline multiplayer path; the online path sets boolOnlineMultiplayer
        /// instead and leaves this false.
        /// </summary>
        public static bool boolMultiplayer = false;
        public static bool boolOnlineMultiplayer = false;
        public static bool boolAnalysisComplete = false;
        /// <summary>
        /// Flipped by btnChooseCalm; toggleCalmState and changeCalmImages read it to show or hide
        /// the calm captions and dim the calm icon.
        /// </summary>
        public static bool calmVisible = false;
        public static bool boolRewardCurrent = false;
        public static bool boolStoreActive = true;
        public static bool boolMultiplayerActive = true;
        public static bool boolPromoValid = false;
        public static bool boolHideResult = false;
        /// <summary>
        /// Persisted with the other toggles by saveOptions under the "Options" preferences.
        /// </summary>
        public static bool boolRandomDeck = false;
        public static bool boolVerified = false;

        /// <summary>
        /// Called once the home layout is in place: finds every view it needs, resets visibilities
        /// to the home state and attaches the click handlers, so each handler captures the local
        /// view references found here.
        /// </summary>
        private void Delegations()
        {
            // Home is layout 0; OnBackPressed and MusicSettings read this value to decide where
            // Back goes and which track plays.
            intCurrentLayout = 0;

            //Buttons
            var btnScores = FindViewById<Button>(Resource.Id.btnScores);
            var btnStart = FindViewById<Button>(Resource.Id.btnStart);
            var btnStartOfficial = FindViewById<Button>(Resource.Id.btnStartOfficial);
            var btnStartMultiplayer = FindViewById<Button>(Resource.Id.btnStartMultiplayer);
            // The back arrow is hidden on the home screen and shown by each handler that leaves
            // it.
            var btnBack = FindViewById<ImageView>(Resource.Id.btnBack); btnBack.Visibility = ViewStates.Gone;
            var btnOptions = FindViewById<Button>(Resource.Id.btnOptions);
            var btnRemoveAds = FindViewById<Button>(Resource.Id.btnRemoveAds);
            var btnRewarded = FindViewById<Button>(Resource.Id.btnRewarded);
            var btnYoo = FindViewById<Button>(Resource.Id.btnYoo);
            var btnResetScore = FindViewById<Button>(Resource.Id.btnResetScore);
            var btnLeaderBoard = FindViewById<Button>(Resource.Id.btnLeaderBoard);
            var btnFeedback = FindViewById<Button>(Resource.Id.btnFeedback);
            var lblOnlyChooseOne = FindViewById<Button>(Resource.Id.lblOnlyChooseOne);
            var lblHowTo = FindViewById<Button>(Resource.Id.lblHowTo);
            var btnStartPractice = FindViewById<Button>(Resource.Id.btnStartPractice);
            var btnFocus = FindViewById<Button>(Resource.Id.btnFocus);
            var btnChooseExercise = FindViewById<Button>(Resource.Id.btnChooseExercise);
            var btnUpdateName = FindViewById<Button>(Resource.Id.btnUpdateName);
            var btnCommunityHub = FindViewById<Button>(Resource.Id.btnCommunityHub);
            var btnOnlineMulti = FindViewById<Button>(Resource.Id.btnOnlineMulti);
            var btnOfflineMulti = FindViewById<Button>(Resource.Id.btnOfflineMulti);

            var btnChooseCalm = FindViewById<ImageView>(Resource.Id.btnChooseCalm);
            var btnChooseFocus = FindViewById<ImageView>(Resource.Id.btnChooseFocus);
            var btnChooseMindfulness = FindViewById<ImageView>(Resource.Id.btnChooseMindfulness);
            var btnPrivacyPolicy = FindViewById<ImageView>(Resource.Id.btnPrivacyPolicy);
            var btnContact = FindViewById<ImageView>(Resource.Id.btnContact);

            var btnPracticeTimeUp = FindViewById<ImageView>(Resource.Id.btnPracticeTimeUp);
            var btnPracticeTimeDown = FindViewById<ImageView>(Resource.Id.btnPracticeTimeDown);
            var btnPracticeNumberUp = FindViewById<ImageView>(Resource.Id.btnPracticeNumberUp);
            var btnPracticeNumberDown = FindViewById<ImageView>(Resource.Id.btnPracticeNumberDown);
            var btnNextAnalysis = FindViewById<ImageView>(Resource.Id.btnNextAnalysis);
            var btnPreviousAnalysis = FindViewById<ImageView>(Resource.Id.btnPreviousAnalysis);

            var btnPractice = FindViewById<Button>(Resource.Id.btnPractice);
            var btnGuideNext = FindViewById<ImageView>(Resource.Id.btnGuideNext);

            var imgShare = FindViewById<ImageView>(Resource.Id.imageShare);

            //Rate card images
            var img1 = FindViewById<ImageView>(Resource.Id.img1);
            var img2 = FindViewById<ImageView>(Resource.Id.img2);
            var img3 = FindViewById<ImageView>(Resource.Id.img3);
            var img4 = FindViewById<ImageView>(Resource.Id.img4);
            var img5 = FindViewById<ImageView>(Resource.Id.img5);

            //Layouts
            var CentralLayout = FindViewById<LinearLayout>(Resource.Id.CentralLayout);
            var ChooseTestLayout = FindViewById<LinearLayout>(Resource.Id.TestSelection);
            var GuideNextLayout = FindViewById<LinearLayout>(Resource.Id.GuideNextLayout);
            var OptionLayout = FindViewById<LinearLayout>(Resource.Id.OptionLayout);
            var ShuffleLayout = FindViewById<LinearLayout>(Resource.Id.shuffleLayout);
            var ChooseExerciseLayout = FindViewById<LinearLayout>(Resource.Id.ChooseExerciseLayout);
            var PracticeSelectionLayout = FindViewById<LinearLayout>(Resource.Id.practiceSelectionLayout);
            var AnalysisLayout = FindViewById<LinearLayout>(Resource.Id.analysisLayout);
            var FocusLayout = FindViewById<LinearLayout>(Resource.Id.FocusLayout);
            var yooLayout = FindViewById<RelativeLayout>(Resource.Id.yooLayout);
            var rewardedLayout = FindViewById<LinearLayout>(Resource.Id.rewardedLayout);
            var multiplayerMode = FindViewById<LinearLayout>(Resource.Id.multiplayerMode);
            var testSelection = FindViewById<LinearLayout>(Resource.Id.TestSelection);

            //Toggles
            var toggleSound = FindViewById<ToggleButton>(Resource.Id.toggleSound);
            var toggleMusic = FindViewById<ToggleButton>(Resource.Id.toggleMusic);
            var toggleVibration = FindViewById<ToggleButton>(Resource.Id.toggleVibration);
            var toggleRandomDeck = FindViewById<ToggleButton>(Resource.Id.toggleRandomDeck);
            var toggleHideResult = FindViewById<ToggleButton>(Resource.Id.toggleHideResult);

            //New rewarded buttons
            var btnGetRR = FindViewById<Button>(Resource.Id.btnGetRR);
            var btnGetPMG = FindViewById<Button>(Resource.Id.btnGetPMG);

            // Start from the home state: only the central layout is visible, every sub-layout is
            // gone.
            CentralLayout.Visibility = ViewStates.Visible;
            OptionLayout.Visibility = ViewStates.Gone;
            FocusLayout.Visibility = ViewStates.Gone;
            rewardedLayout.Visibility = ViewStates.Gone;
            testSelection.Visibility = ViewStates.Gone;
            ChooseExerciseLayout.Visibility = ViewStates.Gone;
            PracticeSelectionLayout.Visibility = ViewStates.Gone;
            ShuffleLayout.Visibility = ViewStates.Gone;
            AnalysisLayout.Visibility = ViewStates.Gone;
            GuideNextLayout.Visibility = ViewStates.Gone;
            yooLayout.Visibility = ViewStates.Gone;
            multiplayerMode.Visibility = ViewStates.Gone;

            var tboxStudyGoal = FindViewById<TextView>(Resource.Id.tboxStudyGoal);
            var num_results_save = FindViewById<TextView>(Resource.Id.num_results_save);
            var tboxPracticeCardNumber = FindViewById<TextView>(Resource.Id.tboxNumberCards);
            var tboxTimeLimit = FindViewById<TextView>(Resource.Id.tboxTimeLimit);
            var tboxPracticeSecondsText = FindViewById<TextView>(Resource.Id.tboxPracticeSecondsText);
            var tboxGuideText = FindViewById<TextView>(Resource.Id.tboxGuideText);
            var tboxStudyGoalInitial = FindViewById<TextView>(Resource.Id.tboxStudyGoalInitial);

            var tboxGuideTitle = FindViewById<TextView>(Resource.Id.tboxGuideTitle);
            var lblAdFree = FindViewById<TextView>(Resource.Id.lblAdFree);

            ScrollView svMorse = FindViewById<ScrollView>(Resource.Id.svMorseText);
            ScrollView svCaption = FindViewById<ScrollView>(Resource.Id.svCaptionText);
            ScrollView svButtonGroup = FindViewById<ScrollView>(Resource.Id.svButtonGroup);

            var tboxVersion = FindViewById<TextView>(Resource.Id.tboxVersion);
            // Re-syncs the option toggles with the stored settings without changing layout, since
            // it passes the current intCurrentLayout back in.
            tboxVersion.Click += delegate
            {
                OptionsSetUp(intCurrentLayout);
            };

            //Assign typefaces
            var tfJulian = Typeface.CreateFromAsset(Assets, "ARJULIAN.TTF");
            btnScores.Typeface = tfJulian;
            btnStart.Typeface = tfJulian;
            btnOptions.Typeface = tfJulian;
            tboxStudyGoal.Typeface = tfJulian;
            btnLeaderBoard.Typeface = tfJulian;
            btnCommunityHub.Typeface = tfJulian;
            lblHowTo.Typeface = tfJulian;
            btnStartPractice.Typeface = tfJulian;
            btnPractice.Typeface = tfJulian;
            lblOnlyChooseOne.Typeface = tfJulian;
            btnFocus.Typeface = tfJulian;
            tboxGuideText.Typeface = tfJulian;
            tboxStudyGoalInitial.Typeface = tfJulian;
            tboxGuideTitle.Typeface = tfJulian;
            lblAdFree.Typeface = tfJulian;

            // Placeholder label until a rewarded ad is ready.
            btnRewarded.Text = "Loading";

            // The intent is started from the application context rather than the activity, which
            // Android only allows with the NewTask flag.
            btnFeedback.Click += delegate //Open messaging page
            {
                Intent myintent = new Intent("android.intent.action.VIEW", Android.Net.Uri.Parse("https://m.me/ExampleStudio"));
                myintent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(myintent);
            };

            // Resets to layout 0 and opens the exercise choice rather than the test choice.
            btnChooseExercise.Click += delegate
            {
                OptionsSetUp(0);
                SetUpTree((int)TreeItem.Focus);
            };

            // Asks for a name of up to 10 characters in a dialog; OK stores it on the save file
            // and persists it through SaveName.
            btnUpdateName.Click += delegate
            {
                var txtField = new EditText(this);
                txtField.Hint = "Name required";

                // The length filter stops typing at 10 characters, so longer names can't be
                // entered.
                int charLimit = 10;
                InputFilterLengthFilter filter = new InputFilterLengthFilter(charLimit);
                txtField.SetFilters(new IInputFilter[] { filter });

                // Pre-fills the field with the current name so the user edits rather than retypes
                // it.
                if (file.strUserName != null)
                {
                    txtField.Text = file.strUserName;
                }

                var builder = new AlertDialog.Builder(this);
                builder.SetTitle("Username Pop-Up");
                builder.SetView(txtField);
                builder.SetPositiveButton("OK", delegate
                {
                    // An empty entry is stored as an empty string; the hint only shows while the
                    // field is blank.
                    file.strUserName = txtField.Text;
                    SaveName();
                });
                var msdialog = builder.Create();
                msdialog.Show();
            };

            // No upper bound: each tap adds 5, so 5 becomes 10, then 15.
            btnPracticeNumberUp.Click += delegate
            {
                intPracticeCardNumber = intPracticeCardNumber + 5;
                tboxPracticeCardNumber.Text = intPracticeCardNumber.ToString();
            };

            btnPracticeNumberDown.Click += delegate
            {
                // Only values of 10 or more may drop, so the count never goes under 5: 10 becomes
                // 5, and a tap at 5 shows the popup instead.
                if (intPracticeCardNumber >= 10)
                {
                    intPracticeCardNumber = intPracticeCardNumber - 5;
                    tboxPracticeCardNumber.Text = intPracticeCardNumber.ToString();
                }
                else
                {
                    ShowPopup("Hey!", "Minimum 5 then");
                }
            };

            // Each tap adds a minute; timeConvert shows 120 as "2:00".
            btnPracticeTimeUp.Click += delegate
            {
                intPracticeTime = intPracticeTime + 60;
                tboxTimeLimit.Text = timeConvert(intPracticeTime);
            };

            btnPracticeTimeDown.Click += delegate
            {
                // Values move in steps of 60 from 0, so 120 drops to 60, while 60 or 0 shows the
                // popup and stays put.
                if (intPracticeTime >= 80)
                {
                    intPracticeTime = intPracticeTime - 60;
                    tboxTimeLimit.Text = timeConvert(intPracticeTime);
                }
                else
                {
                    ShowPopup("Hey!", "Minimum 60 seconds then");
                }
            };

            // Sets the guide title and the insight text for a finished scored test; the title
            // counts from 1, so intCurrentResult 0 reads "Test Done: 1".
            void nextResult()
            {
                strGuideTitle = "Test Done: " + (intCurrentResult + 1).ToString();
                tboxGuideTitle.Text = strGuideTitle;

                strInsightTitle = "Test Summary:";
                // The first result gets the general test summary text; later ones get a
                // congratulation that quotes intCurrentResult itself, e.g. 3 gives "Test Done: 4"
                // with "your 3th test".
                if (intCurrentResult == 0)
                {
                    strInsightMessage = strTestSummary;
                }
                else
                {
                    strInsightMessage = "Congrats on completing your " + intCurrentResult.ToString() + "th test! Remember you can check your analysis any time.";
                }
            }

            // Same as nextResult but for practice rounds: the first round uses the fixed practice
            // summary, later rounds take their title from view.getNthPracticeText.
            void nextPractice()
            {
                if (file.intPracticeCompletes == 0)
                {
                    strGuideTitle = "Practice Round:";
                    tboxGuideTitle.Text = strGuideTitle;

                    strInsightTitle = "Practice Round Summary:";
                    strInsightMessage = strPracticeSummary;
                }
                else
                {
                    // Passes the number of the round just finished, one more than the completes
                    // counted before it.
                    strGuideTitle = view.getNthPracticeText(file.intPracticeCompletes + 1);
                    tboxGuideTitle.Text = strGuideTitle;

                    strInsightTitle = "Practice Round Summary:";
                    strInsightMessage = "Total " + file.strUserName + "! Round 2 done." +
                            "" + System.Environment.NewLine + 
                            "Remember to consider the numbers pattern for brand new cards" + 
                            " you don't need the image. The numbers should work for" +  
                            " any brand new card." + System.Environment.NewLine +  
                            "" + System.Environment.NewLine +
                            "Experienced card-shuffling professionals may select the shuffle option to increase practice time.";
                }
            }

            // Refreshes the score labels, then returns to the home screen from any layout;
            // view.goCentral runs only when the central layout isn't already showing.
            btnBack.Click += delegate //exit button on central layout
            {
                updateScoreLabels();
                btnBack.Visibility = ViewStates.Gone;
                if (CentralLayout.Visibility == ViewStates.Visible)
                {
                    btnBack.Visibility = ViewStates.Gone;
                }
                else
                {
                    view.goCentral(file.strUserName, dbGeneral);
                }
                // openCentral always runs, so Back also resets intCurrentLayout to 0 and switches
                // to the home music.
                openCentral();
            };
            // Explains the ad-free state or how many tokens are still needed; with ads on and 50
            // or more tokens, this handler shows nothing.
            btnRemoveAds.Click += delegate
            {
                if (boolAdFree)
                {
                    
                    var builder = new AlertDialog.Builder(this);
                    builder.SetTitle("Ad Free Active");
                    builder.SetMessage("You can play the game ad-free for the next 24 hours.");

                    //give text on yes button
                    builder.SetNegativeButton("OK", (senderAlert, args) => { });

                    //Create and show the popup!
                    Dialog dialog = builder.Create();
                    dialog.Show();
                }
                else if (file.intRewardTokens < 50)
                {
                    // A negative token count is raised to 0 and stored, so the message never
                    // quotes a negative amount.
                    if (file.intRewardTokens < 0)
                    {
                        file.intRewardTokens = 0;
                    }

                    var builder = new AlertDialog.Builder(this);
                    builder.SetTitle("Play Ad Free");
                    builder.SetMessage("You have " + file.intRewardTokens.ToString() + " " + RewardToken + ".  50 " + RewardToken + " will allow you to play the game Ad Free for 24-hours. You can earn "+ RewardToken  +"s and return to Ad Free status by watching videos.");

                    //give text on yes button
                    builder.SetNegativeButton("OK", (senderAlert, args) => { });

                    //Create and show the popup!
                    Dialog dialog = builder.Create();
                    dialog.Show();
                }
            };

            ImageView btnDone = FindViewById<ImageView>(Resource.Id.btnDone);
            ImageView imgGuide = FindViewById<ImageView>(Resource.Id.imgGuide);
            ImageView nextCard = FindViewById<ImageView>(Resource.Id.analysisNextCard);
            ImageView imgAnalysisGuide = FindViewById<ImageView>(Resource.Id.analysisGuideImg);

            // Disables the Next button before dispatching, so a second tap can't run the follow-up
            // twice.
            btnGuideNext.Click += delegate
            {
                btnGuideNext.Clickable = false;

                void afterGuideNext()
                {
                    // intNextTask picks the follow-up: practice summary, scored test summary, or
                    // nothing for multiplayer and other tasks.
                    if (intNextTask == intTaskPractice)
                    {
                        nextPractice();
                    }
                    else if (intNextTask == intTaskStandard)
                    {
                        nextResult();
                    }
                }

                afterGuideNext();
            };

             // Only hides the central layout and shows Back; no other layout is made visible here.
             btnYoo.Click += delegate
             {
                CentralLayout.Visibility = ViewStates.Gone;
                 btnBack.Visibility = ViewStates.Visible;
            };

            lblHowTo.Click += delegate
            {
                btnBack.Visibility = ViewStates.Visible;
              CentralLayout.Visibility = ViewStates.Gone;
            };

            // Opens the test selection panel over the hidden central layout.
            btnOptions.Click += delegate //opens Options
            {
                btnBack.Visibility = ViewStates.Visible;
                testSelection.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;
            };

            // Prepares a scored, non-Morse test and opens the test selection with Options shown
            // and the practice start hidden.
            btnStart.Click += delegate //opens test
            {                
                boolMorseMode = false;
                boolPracticeRound = false;
                // Shows the review prompt once at least one result has been finished.
                getRRbutton();

                //Color in the correct number of cards when monkey up top
                view.updateCardMonkey(file.intRewardReBeginnerIndex, file.intRewardReIntermediateIndex, file.intRewardReAdvancedIndex, file.intRewardReExpertIndex, file.intRewardReProfessionalIndex, boolColorBlind);
               
                btnOptions.Visibility = ViewStates.Visible;
                btnStartPractice.Visibility = ViewStates.Gone;

                btnBack.Visibility = ViewStates.Visible;
                testSelection.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;
            };

            btnStartOfficial.Click += delegate
            {
                try
                {
                    // The intNextTask value decides which summary the guide shows when the round
                    // ends.
                    intNextTask = intTaskStandard; //Make sure query methods return Standard
                    boolMultiplayer = false; //this is not multiplayer mode

                    updateScoreLabels();

                    ChooseTestLayout.Visibility = ViewStates.Visible;
                    CentralLayout.Visibility = ViewStates.Gone;
                    OptionLayout.Visibility = ViewStates.Visible;
                    FocusLayout.Visibility = ViewStates.Gone;
                    rewardedLayout.Visibility = ViewStates.Gone;
                    testSelection.Visibility = ViewStates.Gone;

                    // Shows the test choice and hides the exercise choice inside the tree.
                    SetUpTree((int)TreeItem.Sequence);
                    btnBack.Visibility = ViewStates.Visible;
                }
                catch
                {

                }
            };

            // Online match: the online flag is set while boolMultiplayer stays false, and the task
            // is the multiplayer one.
            btnOnlineMulti.Click += delegate
            {
                boolOnlineMultiplayer = true;
                intNextTask = intTaskMulti;
                boolMultiplayer = false;

                updateScoreLabels();
                boolMorseMode = false;
                boolPracticeRound = false;

                //Color in the correct number of cards when monkey up top
                view.updateCardMonkey(file.intRewardReBeginnerIndex, file.intRewardReIntermediateIndex, file.intRewardReAdvancedIndex, file.intRewardReExpertIndex, file.intRewardReProfessionalIndex, boolColorBlind);

                multiplayerMode.Visibility = ViewStates.Gone;
                ChooseTestLayout.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;
                OptionLayout.Visibility = ViewStates.Visible;
                FocusLayout.Visibility = ViewStates.Gone;
                rewardedLayout.Visibility = ViewStates.Gone;
                testSelection.Visibility = ViewStates.Gone;

                btnBack.Visibility = ViewStates.Visible;
            };

            // Offline match against latestRRMaths; a strong opponent first raises a warning the
            // player can back out of.
            btnOfflineMulti.Click += delegate
            {
                boolOnlineMultiplayer = false;
                intNextTask = intTaskMulti;
                boolMultiplayer = true;

                int intRatingDropDown = 10;

                // New players get a smaller margin: 0 practice games gives 10, 1 gives 7, 2 gives
                // 4; from 3 games on it stays 10.
                if(file.intPracticeGames < 3)
                {
                    intRatingDropDown = 10 - (file.intPracticeGames * 3);
                }

                // With a current rating of 100 and one practice game the threshold is 93: an
                // opponent rated 95 goes straight in, one rated 90 raises the popup.
                if (latestRRMaths.RR > (file.doubleRRRatingCurrent - intRatingDropDown))
                {
                    updateScoreLabels();
                    boolMorseMode = false;
                    boolPracticeRound = false;

                    //Color in the correct number of cards when monkey up top
                    view.updateCardMonkey(file.intRewardReBeginnerIndex, file.intRewardReIntermediateIndex, file.intRewardReAdvancedIndex, file.intRewardReExpertIndex, file.intRewardReProfessionalIndex, boolColorBlind);

                    multiplayerMode.Visibility = ViewStates.Gone;
                    ChooseTestLayout.Visibility = ViewStates.Visible;
                    CentralLayout.Visibility = ViewStates.Gone;
                    OptionLayout.Visibility = ViewStates.Visible;
                    FocusLayout.Visibility = ViewStates.Gone;
                    rewardedLayout.Visibility = ViewStates.Gone;
                    testSelection.Visibility = ViewStates.Gone;

                    btnBack.Visibility = ViewStates.Visible;
                }
                else
                {
                    // Passes the opponent's name, the threshold as a float and the player's name
                    // to view.defeatableOpponentText, which fills the popup text.
                    View popup_view = LayoutInflater.Inflate(Resource.Layout.defeatable_popup, null);
                    var text = popup_view.FindViewById<TextView>(Resource.Id.DefeatableText);
                    view.defeatableOpponentText(text, latestRRMaths.username, (float)(file.doubleRRRatingCurrent - intRatingDropDown), file.strUserName);
                    using (Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this))
                    {
                        alert.SetView(popup_view);
                        alert.SetPositiveButton("Back", (o, e) => { });
                        // Proceed repeats the same setup as the direct path, except the back
                        // arrow's visibility is left as it was.
                        alert.SetNegativeButton("Proceed", (o, e) => {
                            updateScoreLabels();
                            boolMorseMode = false;
                            boolPracticeRound = false;

                            //Color in the correct number of cards when monkey up top
                            view.updateCardMonkey(file.intRewardReBeginnerIndex, file.intRewardReIntermediateIndex, file.intRewardReAdvancedIndex, file.intRewardReExpertIndex, file.intRewardReProfessionalIndex, boolColorBlind);

                            multiplayerMode.Visibility = ViewStates.Gone;
                            ChooseTestLayout.Visibility = ViewStates.Visible;
                            CentralLayout.Visibility = ViewStates.Gone;
                            OptionLayout.Visibility = ViewStates.Visible;
                            FocusLayout.Visibility = ViewStates.Gone;
                            rewardedLayout.Visibility = ViewStates.Gone;
                            testSelection.Visibility = ViewStates.Gone;
                        });
                        alert.Show();
                    }
                }
            };

            // Opens the multiplayer mode choice and tries a database sign-in and write.
            btnStartMultiplayer.Click += delegate
            {
                view.updateCardMonkey(file.intRewardReBeginnerIndex, file.intRewardReIntermediateIndex, file.intRewardReAdvancedIndex, file.intRewardReExpertIndex, file.intRewardReProfessionalIndex, boolColorBlind);

                btnBack.Visibility = ViewStates.Visible;
                multiplayerMode.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;

                MainViewModel newVM = new MainViewModel();
                // doWriteAsync runs only when signInFirebase returns a non-null result.
                if(newVM.signInFirebase() != null)
                {
                    newVM.doWriteAsync();
                };
                
            };

            // Toggles the calm exercise: turning it on shows the caption group here, turning it
            // off leaves the hiding to toggleCalmState.
            btnChooseCalm.Click += delegate
            {
                if (calmVisible)
                {
                    calmVisible = false;
                }
                else
                {
                    calmVisible = true;
                    captionGroup.Visibility = ViewStates.Visible;
                }

                toggleCalmState();

                changeCalmImages(calmVisible);
            };

            // Opens the focus menu with the next-question button visible.
            btnFocus.Click += delegate //Opens focus menu from main screen
            {
                btnBack.Visibility = ViewStates.Visible;
                btnNextQuestion.Visibility = ViewStates.Visible;
                FocusLayout.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;
            };

            btnStartPractice.Click += delegate //opens test
            {
                // The first practice skips the shuffle and goes straight to the round's welcome
                // screen through practiceSelctionDone.
                if (file.intPracticeCompletes == 0)//first time doing practice round
                {
                    practiceSelctionDone();
                }
                else
                {
                    boolPracticeRound = true;
                    btnStartPractice.Visibility = ViewStates.Gone;
                    

                    btnBack.Visibility = ViewStates.Visible;
                    CentralLayout.Visibility = ViewStates.Gone;
                    ShuffleLayout.Visibility = ViewStates.Visible;
                }
            };

            // Opens the analysis layout and asks the home view to redraw the score line.
            btnScores.Click += delegate
            {
                btnBack.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;
                AnalysisLayout.Visibility = ViewStates.Visible;

                // The enum value is cast to int because refreshScoreLine takes the question
                // number.
                view.refreshScoreLine((int)Question.ScoreLine);
            };

            btnContact.Click += delegate //Open messaging page
            {
                Intent myintent = new Intent("android.intent.action.VIEW", Android.Net.Uri.Parse("https://m.me/ExampleStudio"));
                myintent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(myintent);
            };     
            
            // Confirms before wiping stored practice and test history and the in-memory top score
            // and results count.
            btnResetScore.Click += delegate //Reset score button on option screen
            {
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle("Reset Scores");

                //Start game Y/N buttons with actions attached
                builder.SetPositiveButton("OK", (senderAlert, args) =>
                {
                    // An empty string leaves ReadRecords nothing to keep, since it splits into one
                    // record of one field, so the analysis pages show their no-history texts.
                    var prefs = Android.App.Application.Context.GetSharedPreferences("PracticeStats", FileCreationMode.Private);
                    var editor = prefs.Edit();
                    editor.PutString("PracticeRawData", "");
                    editor.Commit();

                    prefs = Android.App.Application.Context.GetSharedPreferences("TestStats", FileCreationMode.Private);
                    editor = prefs.Edit();
                    editor.PutString("TestRawData", "");
                    editor.Commit();

                    intCurrentTopScore = 0;
                    file.intResultsFinished = 0;
                }
                );
                builder.SetNegativeButton("Cancel", (senderAlert, args) => { });
                builder.SetMessage("This will reset all scores. Are you sure?");
                var dialog = builder.Create();
                dialog.Show();
            };

            // Builds the leaderboard popup from its own layout; the web button opens an article in
            // the preferred browser.
            btnLeaderBoard.Click += delegate
            {
                var popup_view = LayoutInflater.Inflate(Resource.Layout.popup_leaderboard, null);
                 TextView text = popup_view.FindViewById<TextView>(Resource.Id.LeaderboardText);

                TextView openWeb = popup_view.FindViewById<TextView>(Resource.Id.OpenWeb);
                Button btnWeb = popup_view.FindViewById<Button>(Resource.Id.btnWeb);
                btnWeb.Click += delegate
                {
                    Xamarin.Essentials.Browser.OpenAsync("https://www.studio.example/post/were-you-mind-reading--1", BrowserLaunchMode.SystemPreferred);
                };
                
                TextView txtNameList = popup_view.FindViewById<TextView>(Resource.Id.NamesLeaderboard);
                TextView txtHitList = popup_view.FindViewById<TextView>(Resource.Id.HitsLeaderboard);

                // Passes the popup's three text views to leaderboard.showLeaderBoard, which fills
                // them from whatever data the fetcher holds.
                leaderboard.showLeaderBoard(text, txtNameList, txtHitList);

                // create the AlertDialog builder - this is the dark bit in the middle with the text
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                //give text for view
                alert.SetView(popup_view);

                alert.SetNegativeButton("Close", (o, e) => { return; });

                alert.Show();
            };

            // Both new reward buttons only show a short toast for now.
            btnGetRR.Click += (sender, e)=>
            {
                Toast.MakeText(this, "Coming Soon!", ToastLength.Short).Show();
            };
            btnGetPMG.Click += (sender, e) =>
            {
                Toast.MakeText(this, "Coming Soon!", ToastLength.Short).Show();
            };

            // Runs last, after every handler is attached, so the option and focus buttons are
            // labelled for the current user and power-user state.
            view.updateButtonLabels(OptionLayout, FocusLayout, dbGeneral, file.boolCurrentPowerUser, file.strUserName); //Update option button images
        }

        //Create test score data
        private void TestDataScores()
        {
            // Seeds the "Scores" list in the "score - date|" form retrieveData splits; the
            // trailing "|" adds an empty entry that retrieveData drops, leaving five scores.
            String s = "10 - 27 Jan 2017|9 - 27 Jan 2017|9 - 27 Jan 2017|5 - 27 Jan 2017|6 - 27 Jan 2017|";

            var prefs = Android.App.Application.Context.GetSharedPreferences("Scores", FileCreationMode.Private);
            var editor = prefs.Edit();
            editor.PutString("AllScores", s);
            editor.Commit();
        }

        /// <summary>
        /// Seeds sample practice and test history in the exact format ReadRecords accepts: eight
        /// "|" fields per record, each record ending with "~".
        /// </summary>
        private void TestDataAnalysis()
        {
            //Web page - Game history - Practice game hisory
            string s = "27 Jan 2017" + "|" + "11:33 PM" + "|" + 5 + "|" + 4 + "|" + 1 + "|" + 2 + "|" + 3 + "|" + 5 + "~";
            // The third field is the score RecordScore parses; across these fourteen records the
            // scores sum to 61, so the practice page would show an average of 4.4.
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + 4 + "|" + 2 + "|" + 2 + "|" + 3 + "|" + 0 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 2 + "|" + 1 + "|" + 3 + "|" + 3 + "|" + 4 + "|" + 10 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 7 + "|" + 1 + "|" + 4 + "|" + 3 + "|" + 4 + "|" + 0 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 3 + "|" + 2 + "|" + 1 + "|" + 4 + "|" + 5 + "|" + 5 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + 2 + "|" + 2 + "|" + 4 + "|" + 5 + "|" + 5 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 9 + "|" + 3 + "|" + 3 + "|" + 5 + "|" + 1 + "|" + 15 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 5 + "|" + 3 + "|" + 4 + "|" + 5 + "|" + 1 + "|" + 0 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 6 + "|" + 5 + "|" + 1 + "|" + 3 + "|" + 2 + "|" + 0 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + 5 + "|" + 3 + "|" + 5 + "|" + 2 + "|" + 10 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 9 + "|" + 6 + "|" + 3 + "|" + 5 + "|" + 1 + "|" + 15 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 5 + "|" + 6 + "|" + 4 + "|" + 5 + "|" + 1 + "|" + 0 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 6 + "|" + 7 + "|" + 1 + "|" + 3 + "|" + 2 + "|" + 0 + "~";
            s = s + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + 7 + "|" + 3 + "|" + 5 + "|" + 2 + "|" + 10 + "~";

            // Overwrites any real practice history stored under the same key.
            var prefs = Android.App.Application.Context.GetSharedPreferences("PracticeStats", FileCreationMode.Private);
            var editor = prefs.Edit();
            editor.PutString("PracticeRawData", s);
            editor.Commit();

            //Web page - Game history - Test game history
            string strTest = "27 Jan 2017" + "|" + "11:33 PM" + "|" + 5 + "|" + "Monday" + "|" + 1 + "|" + 2 + "|" + 200 + "|" + 25 + "~";
            // The fourth field is the weekday grouped by the Best Day page; here Thursday and
            // Saturday both average 7, so Thursday, seen first, is reported.
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + "Monday" + "|" + 2 + "|" + 2 + "|" + 50 + "|" + 6 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 2 + "|" + "Tuesday" + "|" + 3 + "|" + 3 + "|" + 120 + "|" + 10 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 7 + "|" + "Tuesday" + "|" + 4 + "|" + 3 + "|" + 180 + "|" + 12 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 3 + "|" + "Wednesday" + "|" + 1 + "|" + 4 + "|" + 90 + "|" + 9 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + "Wednesday" + "|" + 2 + "|" + 4 + "|" + 90 + "|" + 5 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 9 + "|" + "Thursday" + "|" + 3 + "|" + 5 + "|" + 100 + "|" + 60 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 5 + "|" + "Thursday" + "|" + 4 + "|" + 5 + "|" + 120 + "|" + 4 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 6 + "|" + "Friday" + "|" + 1 + "|" + 3 + "|" + 200 + "|" + 10 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + "Friday" + "|" + 3 + "|" + 5 + "|" + 120 + "|" + 10 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 9 + "|" + "Saturday" + "|" + 3 + "|" + 1 + "|" + 100 + "|" + 30 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 5 + "|" + "Saturday" + "|" + 4 + "|" + 1 + "|" + 120 + "|" + 4 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 6 + "|" + "Sunday" + "|" + 1 + "|" + 3 + "|" + 200 + "|" + 60 + "~";
            strTest = strTest + "28 Jan 2017" + "|" + "10:33 PM" + "|" + 1 + "|" + "Sunday" + "|" + 3 + "|" + 1 + "|" + 120 + "|" + 10 + "~";

            // Overwrites any real test history stored under the same key.
            var prefs2 = Android.App.Application.Context.GetSharedPreferences("TestStats", FileCreationMode.Private);
            var editor2 = prefs2.Edit();
            editor2.PutString("TestRawData", strTest);
            editor2.Commit();
        }

        /// <summary>
        /// Shows the raw practice history string in a long toast for checking what is stored.
        /// </summary>
        private void resultDebugger()
        {
            var prefs = Android.App.Application.Context.GetSharedPreferences("PracticeStats", FileCreationMode.Private);
            var s = prefs.GetString("PracticeRawData", null);

            // A missing key returns null, so the literal text "null" is shown instead.
            if (s == null)
            {
                s = "null";
            }

            Toast.MakeText(Android.App.Application.Context, s, ToastLength.Long).Show();
        }

        /// <summary>
        /// Result dialog for purchases and bonuses; success picks the title, and OK only closes it.
        /// </summary>
        private void BonusPopupResult(string strMessage, bool success)
        {
            // create the AlertDialog builder - this is the dark bit in the middle with the text
            var builder = new AlertDialog.Builder(this, Resource.Style.ThemeOverlay_AppCompat_Dialog_Alert);

            builder.SetTitle("Congratulations!");
            // The title set first is replaced when success is false.
            if(!success)
            {
                builder.SetTitle("Whoops!");
            }
            builder.SetMessage(strMessage);

            //give text on yes button
            builder.SetNegativeButton("OK", (senderAlert, args) => { });

            //Create and show the popup!
            Dialog dialog = builder.Create();
            dialog.Show();
        }

        //Insight Popup
        private void ShowPopup(string title, string thingToDisplay)
        {
            // create the AlertDialog builder - this is the dark bit in the middle with the text
            var builder = new AlertDialog.Builder(this, Resource.Style.ThemeOverlay_AppCompat_Dialog_Alert);
            // General-purpose message dialog used by the practice arrows, the deck check and the
            // feedback thanks.
            builder.SetTitle(title);
            builder.SetMessage(thingToDisplay);

            builder.SetNegativeButton("Close", (senderAlert, args) => { });

            //Create and show the popup!
            Dialog dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Forwards permission results to Xamarin.Essentials so its awaited permission requests,
        /// such as the photo picker's, can complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        //////VVVV  Android Monetisation SDK VVVV//////

        public void OnInitializationComplete(IInitializationStatus p0)
        {
            // Runs once the mobile ads SDK is initialised: ad-free users lose the banner, everyone
            // else gets banner type 0.
            if(boolAdFree)
            {
                removeAds();
            }
            else
            {
                showAds(0);
            }
            
            // Ad audio plays at half of the app's volume.
            MobileAds.SetAppVolume(0.5f);
        }

        /// <summary>
        /// Default text for the practice summary page and the first practice insight, replaced once
        /// records exist.
        /// </summary>
        string strPracticeSummary = "Here you will also see a summary of your practice tests and how to boost your intuitive accuracy.";
        string strTestSummary = "Here you will see guidance on how to get the best result in scored tests. Complete a few more tests to start gaining Insights!";

        /// <summary>
        /// Shared listeners: CallInterstitial gives each new interstitial this listener, and
        /// StartRewarded and ShowRewarded pass the rewarded one.
        /// </summary>
        AdlistenerCustom interstitialListener = new AdlistenerCustom();
        RewardedVidListenerCustom rewardedVidListener = new RewardedVidListenerCustom();

        /// <summary>
        /// Milliseconds every animation here takes, set on each one by AnimateView and SpinView.
        /// </summary>
        int intDuration = 1000;

        /// <summary>
        /// Static, so these zeros are already set when the instance field GuideTravel is built from
        /// them.
        /// </summary>
        static float flXstart = 0; //animated belt start position and end position
        static float flXend = 0;
        static float flYstart = 0;
        static float flYend = 0;
        /// <summary>
        /// Built once with all four positions at 0, so as constructed it moves nothing.
        /// </summary>
        TranslateAnimation GuideTravel = new TranslateAnimation(flXstart, flXend, flYstart, flYend);

        public static float flFontSize = 16;
        AreYouPsychic.FetchLeaderboard leaderboard = new AreYouPsychic.FetchLeaderboard();
        public static int intCurrentLowestHits = -1;
        public static double doubleCurrentLowestAvg = -1;
        public static bool testModeAds = false;

        //user's saved data, loaded in OnCreate
        public static SaveFile file;
        /// <summary>
        /// Open layout code: 0 home, 1 analysis, 2 options, 4 shuffle, 6 practice selection, 7
        /// focus, 11 rewarded from shuffle, 12 test choice, 13 multiplayer choice, 14 rewarded from
        /// options.
        /// </summary>
        public static int intCurrentLayout = 0;

        //views assigned in OnCreate
        LinearLayout ChooseTestLayout, multiplayerMode, ShuffleLayout, rewardedLayout;
        ImageView btnPracticeNumberUp, btnPracticeNumberDown, btnPracticeTimeUp, btnPracticeTimeDown, btnPreviousAnalysis, btnNextAnalysis;
        TextView tboxPracticeCardNumber, tboxTimeLimit, tboxPracticeSecondsText, tboxAnalysisSubtitle, title, title1, title2;
        Button btnYes, btnNo, btnGoToStore;
        Typeface tfJulian;

        //sounds, loaded in OnCreate
        Android.Media.SoundPool soundPool;
        /// <summary>
        /// Sound ids returned by soundPool, passed back to PlaySound.
        /// </summary>
        int mediaButtonClick, mediaBackSound, mediaPop;

        //options, all on by default
        public static bool boolMusicOn = true;
        public static bool boolSoundOn = true;
        public static bool boolVibrationOn = true;

        public static int intGuideMessage = 0; //guide messages seen since the welcome message

        Android.Media.MediaPlayer mpMusic; //the one background track, null when none
        int intMusicTrack = 0; //raw id of the track in mpMusic

        const float flSlideDistance = 1000f; //px a layout slides in from or out to
        const float flIconCentre = 50f; //px, spin pivot

        //////VVVV  Options and Sound VVVV//////

        private void saveOptions()
        {
            // Writes the five toggles in one commit, so they are saved together.
            var editor = Android.App.Application.Context.GetSharedPreferences("Options", FileCreationMode.Private).Edit();
            editor.PutBoolean("boolMusicOn", boolMusicOn);
            editor.PutBoolean("boolSoundOn", boolSoundOn);
            editor.PutBoolean("boolVibrationOn", boolVibrationOn);
            editor.PutBoolean("boolRandomDeck", boolRandomDeck);
            editor.PutBoolean("boolHideResult", boolHideResult);
            editor.Commit();
        }

        //callers check boolSoundOn
        private void PlaySound(int sound, float volume, int n) => soundPool.Play(sound, volume, volume, 1, n, 1f);

        //one looping track at a time, only while music is on; the same track keeps playing
        private void PlayMusic(int track)
        {
            // Returns when music is off or the same track is already playing, so re-entering a
            // layout doesn't restart its song.
            if (!boolMusicOn || (mpMusic != null && mpMusic.IsPlaying && intMusicTrack == track))
            {
                return;
            }

            // Releases the old player before creating the new one, so only one track ever plays.
            StopMusic();
            mpMusic = Android.Media.MediaPlayer.Create(this, track);
            mpMusic.Looping = true;
            mpMusic.Start();
            intMusicTrack = track;
        }

        /// <summary>
        /// Fixed tracks: home, menu background and test.
        /// </summary>
        private void HomePageMusic() => PlayMusic(Resource.Raw.home_theme);
        private void MediaBackSongPlay() => PlayMusic(Resource.Raw.background_song);
        private void TestPageMusic() => PlayMusic(Resource.Raw.test_music);

        private void StopMusic()
        {
            // Null marks no player, so StopMusic can be called again safely after a release.
            if (mpMusic != null)
            {
                mpMusic.Stop();
                mpMusic.Release();
                mpMusic = null;
            }
        }

        //stops, or plays the track intCurrentLayout calls for, as the Options music toggle does
        private void MusicSettings()
        {
            // Off wins over any layout; on picks a track from intCurrentLayout.
            if (!boolMusicOn)
            {
                StopMusic();
            }
            else if (intCurrentLayout == 1 || intCurrentLayout == 2 || intCurrentLayout == 12 || intCurrentLayout == 13)
            {
                // Analysis, options, test choice and multiplayer choice share the background song;
                // home has its own, and every other code plays the test music.
                MediaBackSongPlay();
            }
            else if (intCurrentLayout == 0)
            {
                HomePageMusic();
            }
            else
            {
                TestPageMusic();
            }
        }

        /// <summary>
        /// A 50 ms buzz as tap feedback.
        /// </summary>
        private void VibrationLightClick()
        {
            var vibrator = (Vibrator)ApplicationContext.GetSystemService(Context.VibratorService);
            vibrator.Vibrate(50);
        }

        //////VVVV  Animations VVVV//////

        //In ends with the view shown, Out with it gone
        private void AnimateView(int id, Animation anim, bool boolShow)
        {
            // Throws if no view has this id, since the result is used without a null check.
            View v = FindViewById(id);
            anim.Duration = intDuration;
            // Showing sets Visible before the animation starts so it is on screen while moving in.
            if (boolShow)
            {
                v.Visibility = ViewStates.Visible;
            }
            else
            {
                // Hiding waits for AnimationEnd, so the view stays visible while it slides or
                // fades out.
                anim.AnimationEnd += delegate { v.Visibility = ViewStates.Gone; };
            }
            v.StartAnimation(anim);
        }

        /// <summary>
        /// Horizontal slide only; the Y positions stay 0.
        /// </summary>
        private void SlideView(int id, float fromX, float toX, bool boolShow) => AnimateView(id, new TranslateAnimation(fromX, toX, 0f, 0f), boolShow);
        /// <summary>
        /// Fades from transparent to opaque to show, the reverse to hide.
        /// </summary>
        private void FadeView(int id, bool boolShow) => AnimateView(id, boolShow ? new AlphaAnimation(0f, 1f) : new AlphaAnimation(1f, 0f), boolShow);

        //a full turn, visibility untouched
        private void SpinView(int id)
        {
            // The pivot is 50 px from the view's top-left corner, not its centre unless the view
            // is 100 px square.
            var spin = new RotateAnimation(0f, 360f, flIconCentre, flIconCentre);
            spin.Duration = intDuration;
            FindViewById(id).StartAnimation(spin);
        }

        //in from the right, out to the left
        private void LayoutInAnimation(int id) => SlideView(id, flSlideDistance, 0f, true);
        /// <summary>
        /// Leaves to the left by 1000 px; LayoutInAnimation enters from the right by the same
        /// distance.
        /// </summary>
        private void LayoutOutAnimation(int id) => SlideView(id, 0f, -flSlideDistance, false);
        private void LayoutFadeInLeft(int id) => FadeView(id, true);
        private void LayoutFadeOutLeft(int id) => FadeView(id, false);
        private void LayoutFadeOutRightReview() => FadeView(Resource.Id.ReviewLayout, false);
        /// <summary>
        /// Home slides in from the left, opposite to the other layouts, so returning looks like
        /// going back.
        /// </summary>
        private void CentralLayoutInAnimation() => SlideView(Resource.Id.CentralLayout, -flSlideDistance, 0f, true);
        private void CentralLayoutOUTAnimation() => LayoutOutAnimation(Resource.Id.CentralLayout);
        private void AnalysisLayoutInAnimation() => LayoutInAnimation(Resource.Id.AnalysisLayout);
        private void OptionLayoutInAnimation() => LayoutInAnimation(Resource.Id.OptionLayout);
        private void OptionLayoutOutAnimation() => LayoutOutAnimation(Resource.Id.OptionLayout);

        //the test choice always opens on its first page (multiplayer hides it)
        private void TestChoiceLayoutInAnimation()
        {
            // Makes the test selection parent visible first, since the multiplayer choice hides
            // it.
            FindViewById(Resource.Id.testSelection).Visibility = ViewStates.Visible;
            LayoutInAnimation(Resource.Id.ChooseTestLayout);
        }

        private void MultiplayerChoiceLayoutInAnimation() => LayoutInAnimation(Resource.Id.multiplayerMode);
        private void PracticeLayoutInAnimation() => LayoutInAnimation(Resource.Id.PracticeSelectionLayout);
        private void PracticePageOUTAnimation() => LayoutOutAnimation(Resource.Id.PracticeSelectionLayout);
        private void FocusLayoutInAnimation() => LayoutInAnimation(Resource.Id.FocusLayout);
        private void rewardedLayoutInAnimation() => LayoutInAnimation(Resource.Id.rewardedLayout);
        private void ShuffleInAnimation() => LayoutInAnimation(Resource.Id.ShuffleLayout);

        //the welcome screen leaves for the shuffle
        private void TransitionExitAnimation() => LayoutOutAnimation(Resource.Id.welcome_screen_title_box);
        /// <summary>
        /// Spins the guide image and the logo one full turn, leaving them visible.
        /// </summary>
        private void GuideSpinAnalysisAnimation() => SpinView(Resource.Id.imgGuide);
        private void SpinLogoAnimation() => SpinView(Resource.Id.tvTitle);

        //the chosen practice figures blink in
        private void PracticeSelectedAnimation()
        {
            // Both practice figures fade in together with the same 1 s duration.
            FadeView(Resource.Id.tboxPracticeCardNumber, true);
            FadeView(Resource.Id.tboxTimeLimit, true);
        }

        private void TitleAnimation() => FadeView(Resource.Id.tboxTitle, true);
        private void BringInSubHeader() => FadeView(Resource.Id.tboxSubtitle, true);

        //the page text goes out, then the page intScorePage names comes in
        private void AnalysisPageAnimation(float toX)
        {
            // Forward slides the text out to the left and back slides it out to the right.
            var anim = new TranslateAnimation(0f, toX, 0f, 0f);
            // The new page is loaded only after the old one has left, so its text never flashes
            // while still visible.
            anim.AnimationEnd += delegate
            {
                LoadScorePage();
                // Comes in from the opposite side: a page that left to the left enters from the
                // right.
                SlideView(Resource.Id.AllScoresText, -toX, 0f, true);
            };
            // Passes true so the text stays visible after sliding out, ready for the slide in.
            AnimateView(Resource.Id.AllScoresText, anim, true);
        }

        /// <summary>
        /// Callers set intScorePage before calling, since LoadScorePage reads it when the slide
        /// ends.
        /// </summary>
        private void AnalysisFWDOutAnimation() => AnalysisPageAnimation(-flSlideDistance);
        private void AnalysisBACKOutAnimation() => AnalysisPageAnimation(flSlideDistance);

        //////VVVV  Back VVVV//////

        public override void OnBackPressed()
        {
            // Order matters: the custom deck check runs first, then the welcome screen, then the
            // layout code.
            View customDeck = FindViewById(Resource.Id.custom_deck_details);
            // The welcome screen is open whenever its wrapper is visible, whatever
            // intCurrentLayout says.
            bool boolWelcomeShown = FindViewById(Resource.Id.main_button_layout_wrapper).Visibility == ViewStates.Visible;

            //custom deck back to the welcome screen
            if (boolWelcomeShown && customDeck.Visibility == ViewStates.Visible)
            {
                // The custom deck screen returns to the welcome title instead of leaving the
                // welcome screen.
                LayoutFadeOutLeft(Resource.Id.custom_deck_details);
                LayoutFadeInLeft(Resource.Id.welcome_screen_title_box);
                return;
            }

            //the test welcome screen back home, whatever layout its start left
            if (boolWelcomeShown && intCurrentLayout != 4 && intCurrentLayout != 11)
            {
                // Shuffle (4) and the rewarded offer from it (11) are kept out here so the switch
                // can step them back one screen.
                LayoutOutAnimation(Resource.Id.main_button_layout_wrapper);
                ReturnHome();
                return;
            }

            // Each case hides the open layout and either goes home or returns to the screen it
            // came from, updating intCurrentLayout to match.
            switch (intCurrentLayout)
            {
                case 1:
                    LayoutOutAnimation(Resource.Id.AnalysisLayout);
                    ReturnHome();
                    break;
                case 2:
                    OptionLayoutOutAnimation();
                    ReturnHome();
                    break;
                case 4: //shuffle back to the welcome screen
                    LayoutOutAnimation(Resource.Id.ShuffleLayout);
                    LayoutFadeInLeft(Resource.Id.welcome_screen_title_box);
                    intCurrentLayout = 0;
                    break;
                case 6:
                    PracticePageOUTAnimation();
                    ReturnHome();
                    break;
                case 7:
                    LayoutOutAnimation(Resource.Id.FocusLayout);
                    ReturnHome();
                    break;
                case 11: //rewarded offer back to the shuffle
                    LayoutOutAnimation(Resource.Id.rewardedLayout);
                    ShuffleInAnimation();
                    intCurrentLayout = 4;
                    break;
                case 12:
                    LayoutOutAnimation(Resource.Id.ChooseTestLayout);
                    ReturnHome();
                    break;
                case 13: //multiplayer choice back to the test choice
                    LayoutOutAnimation(Resource.Id.multiplayerMode);
                    TestChoiceLayoutInAnimation();
                    intCurrentLayout = 12;
                    break;
                case 14: //rewarded back to options
                    LayoutOutAnimation(Resource.Id.rewardedLayout);
                    OptionLayoutInAnimation();
                    intCurrentLayout = 2;
                    break;
                // Any other code, including 0, lets Android handle Back.
                default:
                    base.OnBackPressed();
                    break;
            }
        }

        /// <summary>
        /// Always sets layout 0 before the home music starts, so later Back presses and
        /// MusicSettings see home.
        /// </summary>
        private void ReturnHome()
        {
            intCurrentLayout = 0;
            CentralLayoutInAnimation();
            HomePageMusic();
        }

        //////VVVV  Guide VVVV//////

        private void GuideWelcomeMessage()
        {
            // Restarts the guide count, since every later guide message is counted from this one.
            intGuideMessage = 0;
            FindViewById<TextView>(Resource.Id.tboxGuideTitle).Text = "Welcome!";
            FindViewById<TextView>(Resource.Id.tboxGuideText).Text = "Welcome to Are You Psychic! Take a test to measure your intuition, practise with fewer cards, or calm your mind in Focus first.";
            LayoutFadeInLeft(Resource.Id.GuideNextLayout);
        }

        private void GuideMessageOutAnimation() => LayoutFadeOutLeft(Resource.Id.GuideNextLayout);

        //the guide stays away until a reset removes the flag
        private void GuideRequestAccepted()
        {
            // The flag is stored under "GuideMessage"; nothing in this method clears it.
            var editor = Android.App.Application.Context.GetSharedPreferences("GuideMessage", FileCreationMode.Private).Edit();
            editor.PutBoolean("GuideMessageViewed", true);
            editor.Commit();

            GuideMessageOutAnimation();
        }

        //////VVVV  Helpers VVVV//////

        private bool isInternetOn()
        {
            // True only when the network reports full internet access, not merely a connection.
            return Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
        }

        //n tells where it happened
        private void exceptionCatcher(Exception e, int n)
        {
            // Logs the full exception to the error stream and shows the user only the location
            // number.
            Console.Error.WriteLine("Exception at " + n + ": " + e);
            Toast.MakeText(this, "Sorry, something went wrong (" + n + "). Please try again.", ToastLength.Long).Show();
        }

        //feedback is kept under "feedback" as {user, text, date}
        private void ShowPromptPopup(string title)
        {
            // Feedback dialog with a free-text field; Cancel discards it.
            var builder = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
            builder.SetTitle(title);
            EditText etFeedback = new EditText(this);
            builder.SetView(etFeedback);

            builder.SetPositiveButton("Send", (senderAlert, args) =>
            {
                // Push adds a new child with a generated key under "feedback", so each post is
                // kept separately.
                var post = Firebase.Database.FirebaseDatabase.Instance.GetReference("feedback").Push();
                post.Child("user").SetValue(strUniqueUserID);
                post.Child("text").SetValue(etFeedback.Text);
                post.Child("date").SetValue(DateTime.Now.ToString("dd MMM yyyy"));

                ShowPopup("Thank you!", "Your feedback has been sent.");
            });
            builder.SetNegativeButton("Cancel", (senderAlert, args) => { });

            Dialog dialog = builder.Create();
            dialog.Show();
        }
    

        public static int intScorePage = 0; //0 scores, 1 practice, 2 tests, 3 best day, 4 online leaderboard
        int intDeveloperTaps = 0; //subtitle taps on page 3, 5 dumps the raw records

        //best scores, zeroed by the Options reset (dates "0")
        public static int intPlayerCorrects = 0;
        public static int intPlayerAnaScore = 0;
        public static int intThirdLifeScore = 0;
        public static string strThirdLifeScoreDate = "0";
        public static int intFourLifeScore = 0;
        public static string strFourLifeScoreDate = "0";
        public static int intFiveLifeScore = 0;
        public static string strFiveLifeScoreDate = "0";
        public static int intPracticeScore = 0;
        public static string strPracticeScoreDate = "0";
        public static int intAnalysisHighScore = 0;
        public static string strAnalysisHighScoreDate = "0";
        public static int intAnswerSpeedHighScore = 1200; //lower is better
        public static string strAnswerSpeedHighScoreDate = "0";

        public static string strScoreResetResult = "";
        public static int intAllCompletedTestsCount = 0;

        //the user's name on the online boards, "" while anonymous
        public static string strUniqueUserID => Android.App.Application.Context.GetSharedPreferences("UserData", FileCreationMode.Private).GetString("username", "");

        //the eight decks' cards, rebuilt by the reset
        public static int positiveValueMaxRange = 52;
        public static int intActiveCards = 52;
        public static List<Card> MainCardList1 = new List<Card>();
        public static List<Card> MainCardList2 = new List<Card>();
        public static List<Card> MainCardList3 = new List<Card>();
        public static List<Card> MainCardList4 = new List<Card>();
        public static List<Card> MainCardList5 = new List<Card>();
        public static List<Card> MainCardList6 = new List<Card>();
        public static List<Card> MainCardList7 = new List<Card>();
        public static List<Card> MainCardList8 = new List<Card>();

        //stored history, read by retrieveData
        List<string[]> listTestRecords = new List<string[]>();
        List<string[]> listPracticeRecords = new List<string[]>();
        List<string> listAllScores = new List<string>();

        //////VVVV  Scores VVVV//////

        private void LoadScorePage()
        {
            // Reads storage first so the page text is built from current records.
            retrieveData();
            updateScorePage();
        }

        /// <summary>
        /// Reloads all stored history into the three lists, replacing what was there.
        /// </summary>
        private void retrieveData()
        {
            listTestRecords = ReadRecords("TestStats", "TestRawData");
            listPracticeRecords = ReadRecords("PracticeStats", "PracticeRawData");

            //"score - date|" entries
            listAllScores = new List<string>();
            // Splits the stored "score - date|" entries, trimming each and dropping empty ones,
            // such as the one after a trailing "|".
            foreach (string entry in ReadStored("Scores", "AllScores").Split('|'))
            {
                if (entry.Trim() != "")
                {
                    listAllScores.Add(entry.Trim());
                }
            }

            // The count is of valid test records only; records ReadRecords skips are not counted.
            intAllCompletedTestsCount = listTestRecords.Count;
        }

        //a missing key is no history
        private string ReadStored(string prefs, string key)
        {
            // GetString returns the "" default for a missing key, and the ?? covers a null coming
            // back.
            return Android.App.Application.Context.GetSharedPreferences(prefs, FileCreationMode.Private).GetString(key, "") ?? "";
        }

        //records end with "~"; eight "|" fields, the third a number; others are skipped
        private List<string[]> ReadRecords(string prefs, string key)
        {
            // Only well-formed records survive, so RecordScore can parse field 2 without failing
            // later.
            var list = new List<string[]>();
            // A trailing "~" leaves an empty last record; it splits into one field and is skipped.
            foreach (string record in ReadStored(prefs, key).Split('~'))
            {
                string[] fields = record.Trim().Split('|');
                int n;
                // A record such as "date|time|5|Monday|1|2|200|25" has eight fields with "5"
                // numeric and is kept; seven fields, or "x" as the score, is dropped.
                if (fields.Length == 8 && int.TryParse(fields[2], out n))
                {
                    list.Add(fields);
                }
            }
            return list;
        }

        /// <summary>
        /// Parses only records ReadRecords has kept, so field 2 is known to be numeric.
        /// </summary>
        private static int RecordScore(string[] record)
        {
            return int.Parse(record[2]);
        }

        /// <summary>
        /// Fills the analysis title, subtitle and text for the page intScorePage names.
        /// </summary>
        private void updateScorePage()
        {
            TextView tboxTitle = FindViewById<TextView>(Resource.Id.tboxAnalysisTitle);
            TextView tboxSubtitle = FindViewById<TextView>(Resource.Id.tboxAnalysisSubtitle);
            TextView tboxAllScores = FindViewById<TextView>(Resource.Id.AllScoresText);
            TextView tboxHits = FindViewById<TextView>(Resource.Id.tboxAnalysisHits);
            string nl = System.Environment.NewLine;
            // Cleared first; only the leaderboard page fills it again.
            tboxHits.Text = "";

            if (intScorePage == 0)
            {
                tboxTitle.Text = "Your Scores";
                tboxSubtitle.Text = "Every recorded score";
                // Scores are shown one per line in stored order.
                tboxAllScores.Text = listAllScores.Count == 0 ? "No scores recorded." : string.Join(nl, listAllScores);
            }
            else if (intScorePage == 1)
            {
                tboxTitle.Text = "Practice Summary";
                tboxSubtitle.Text = "Your practice rounds";
                tboxAllScores.Text = strPracticeSummary;
                // With no records the page keeps the default summary text; Average would throw on
                // an empty list.
                if (listPracticeRecords.Count > 0)
                {
                    // Averages the third field with one decimal: scores 5 and 2 show "3.5".
                    tboxAllScores.Text = "Practice rounds: " + listPracticeRecords.Count + nl +
                        "Average score: " + listPracticeRecords.Average(RecordScore).ToString("0.0");
                }
            }
            else if (intScorePage == 2)
            {
                tboxTitle.Text = "Test Summary";
                tboxSubtitle.Text = "Your scored tests";
                tboxAllScores.Text = strTestSummary;
                if (listTestRecords.Count > 0)
                {
                    // Adds the best score; the sample test data gives fourteen tests, average 4.4,
                    // best 9.
                    tboxAllScores.Text = "Tests completed: " + listTestRecords.Count + nl +
                        "Average score: " + listTestRecords.Average(RecordScore).ToString("0.0") + nl +
                        "Best score: " + listTestRecords.Max(RecordScore);
                }
            }
            else if (intScorePage == 3)
            {
                tboxTitle.Text = "Best Day";
                tboxSubtitle.Text = "When your intuition peaks";
                tboxAllScores.Text = "Complete a few tests to find your best day.";

                //the weekday (fourth field) with the best average; the first recorded wins a tie
                var best = listTestRecords.GroupBy(r => r[3].Trim())
                    .Select(day => new { Day = day.Key, Avg = day.Average(RecordScore), Tests = day.Count() })
                    .OrderByDescending(day => day.Avg).FirstOrDefault();
                // With no test records FirstOrDefault gives null and the placeholder text stays.
                if (best != null)
                {
                    tboxAllScores.Text = "Your best day is " + best.Day + ", with an average score of " + best.Avg.ToString("0.0") + " over " + best.Tests + " test(s).";
                }
            }
            else
            {
                // Page 4 and anything higher is treated as the leaderboard.
                tboxTitle.Text = "Leaderboard";
                leaderboard.showLeaderBoard(tboxSubtitle, tboxAllScores, tboxHits);
            }
        }

        //loads the online board, then shows it if the leaderboard page is still open
        private void GetGlobalScores()
        {
            try
            {
                // Refreshes the board through the fetcher before deciding whether to redraw.
                leaderboard.getLeaderboard();

                // Redraws only if the analysis layout is still open on the leaderboard page;
                // otherwise the board is used when that page next loads.
                if (intCurrentLayout == 1 && intScorePage >= 4)
                {
                    updateScorePage();
                }
            }
            catch (Exception e)
            {
                // Any failure shows the generic error toast tagged 20.
                exceptionCatcher(e, 20);
            }
        }
    

        public static int intDeckSelection = 0; //0 = standard deck
        public static int intShuffleTime = 0;
        public static bool boolCameFromShuffle = false; //Options opened from the shuffle screen
        public static int intExerciseSelection = 0; //0 = calm, 1 = focus, 2 = mindfulness
        /// <summary>
        /// Image views of the five deck cards, in order: index 0 holds image 1.
        /// </summary>
        int[] intDeckImageIds = { Resource.Id.DeckImage1, Resource.Id.DeckImage2, Resource.Id.DeckImage3, Resource.Id.DeckImage4, Resource.Id.DeckImage5 };

        //////VVVV  Playing VVVV//////

        //Brings in the test's welcome screen, named after the round the caller set up
        private void TransitionInitialLayout()
        {
            // Shows the welcome wrapper with its title and hides the custom deck details, so
            // OnBackPressed sees the welcome screen.
            FindViewById<LinearLayout>(Resource.Id.main_button_layout_wrapper).Visibility = ViewStates.Visible;
            FindViewById<LinearLayout>(Resource.Id.welcome_screen_title_box).Visibility = ViewStates.Visible;
            FindViewById<LinearLayout>(Resource.Id.custom_deck_details).Visibility = ViewStates.Gone;

            TextView tboxTitle = FindViewById<TextView>(Resource.Id.tboxTitle);
            TextView tboxSubtitle = FindViewById<TextView>(Resource.Id.tboxSubtitle);
            tboxTitle.Typeface = tboxSubtitle.Typeface = tfJulian;

            // Practice is checked first, then multiplayer, and a scored test is the default.
            if (boolPracticeRound)
            {
                tboxTitle.Text = "Practice Round";
                string strTime = "no time limit";
                // For example, 5 cards with time 0 reads "5 cards, no time limit", and 120 reads
                // "120 second time limit".
                if (intPracticeTime > 0)
                {
                    strTime = intPracticeTime + " second time limit";
                }
                tboxSubtitle.Text = intPracticeCardNumber + " cards, " + strTime;
            }
            else if (boolMultiplayer)
            {
                tboxTitle.Text = "Multiplayer";
                tboxSubtitle.Text = boolOnlineMultiplayer ? "Online match" : "Offline match";
            }
            else
            {
                tboxTitle.Text = "Official Test";
                tboxSubtitle.Text = "Scored test - shuffle when you are ready";
            }
        }

        //Shows the welcome screen's buttons for a stage (0: shuffle and create deck)
        private void buttonChanger(int stage)
        {
            // Stage 0 shows both buttons; any other stage hides them.
            ViewStates state = ViewStates.Gone;
            if (stage == 0)
            {
                state = ViewStates.Visible;
            }
            FindViewById<Button>(Resource.Id.btnShuffle).Visibility = state;
            FindViewById<Button>(Resource.Id.btnCreateDeck).Visibility = state;
        }

        //////VVVV  Custom Deck VVVV//////

        //The n-th image of a deck is kept as {FilesDir}/{deck}_{n}.jpg
        private string DeckImagePath(string deck, int n)
        {
            // Deck "TestDeck" and n = 3 give "TestDeck_3.jpg" inside the app's files directory.
            return System.IO.Path.Combine(FilesDir.AbsolutePath, deck + "_" + n + ".jpg");
        }

        private void ConfigureCustomDeck()
        {
            // Images run from 1 to 5 while intDeckImageIds counts from 0, hence the i - 1.
            for (int i = 1; i <= 5; i++)
            {
                LoadImageFile("TestDeck", i, intDeckImageIds[i - 1]);
            }
        }

        //Asks the device for a photo and keeps it as the deck's n-th image
        private async Task UploadImageAsync(string deck, int n, int viewId)
        {
            // Any failure in picking, copying or showing ends in one toast, and the old image is
            // kept.
            try
            {
                // Opens the device's photo picker and waits for the user's choice.
                FileResult photo = await MediaPicker.PickPhotoAsync();
                //null = the user cancelled, keep what was there
                if (photo == null)
                {
                    return;
                }

                // Creates the files directory if it is missing; an existing one is left alone.
                System.IO.Directory.CreateDirectory(FilesDir.AbsolutePath);
                // File.Create replaces an earlier image with the same name, so a new pick
                // overwrites the old card.
                using (System.IO.Stream source = await photo.OpenReadAsync())
                using (System.IO.FileStream target = System.IO.File.Create(DeckImagePath(deck, n)))
                {
                    source.CopyTo(target);
                }

                // Shows the saved copy rather than the picked original.
                LoadImageFile(deck, n, viewId);
            }
            catch
            {
                // Shown for any exception, including a failed permission or copy.
                Toast.MakeText(this, "Sorry, that photo could not be used. Please try another.", ToastLength.Short).Show();
            }
        }

        private void LoadImageFile(string deck, int n, int viewId)
        {
            string strPath = DeckImagePath(deck, n);
            // A missing file leaves the view showing whatever it had before.
            if (System.IO.File.Exists(strPath))
            {
                FindViewById<ImageView>(viewId).SetImageURI(Android.Net.Uri.Parse(strPath));
            }
        }

        //True when all five images are saved, else names the missing ones
        private bool CheckCustomDeckValid(string deck)
        {
            // Collects the missing image numbers as a comma-separated list.
            string strMissing = "";
            for (int i = 1; i <= 5; i++)
            {
                if (!System.IO.File.Exists(DeckImagePath(deck, i)))
                {
                    // With images 2 and 4 missing the list reads "2, 4".
                    strMissing += (strMissing == "" ? "" : ", ") + i;
                }
            }

            if (strMissing == "")
            {
                return true;
            }

            ShowPopup("Deck Incomplete", "Your deck needs five images. Missing: " + strMissing + ". Tap a card to add its image.");
            return false;
        }

        /// <summary>
        /// Deletes the deck's five image files; clearViews also blanks the five card views.
        /// </summary>
        private void ClearCustomDeck(string deck, bool clearViews)
        {
            for (int i = 1; i <= 5; i++)
            {
                string strPath = DeckImagePath(deck, i);
                if (System.IO.File.Exists(strPath))
                {
                    System.IO.File.Delete(strPath);
                }

                // Passing false keeps the pictures on screen while removing the files behind them.
                if (clearViews)
                {
                    FindViewById<ImageView>(intDeckImageIds[i - 1]).SetImageURI(null);
                }
            }
        }

        //////VVVV  Focus VVVV//////

        //The chosen exercise at full alpha, the others dimmed, and named on the start button
        private void FocusExerciseChanger()
        {
            // Dims the two unchosen exercises to half alpha; intExerciseSelection must be 0, 1 or
            // 2.
            FindViewById<ImageView>(Resource.Id.btnChooseCalm).Alpha = intExerciseSelection == 0 ? 1f : 0.5f;
            FindViewById<ImageView>(Resource.Id.btnChooseFocus).Alpha = intExerciseSelection == 1 ? 1f : 0.5f;
            FindViewById<ImageView>(Resource.Id.btnChooseMindfulness).Alpha = intExerciseSelection == 2 ? 1f : 0.5f;

            // The same index picks the name from FocusPage.strExerciseNames.
            FindViewById<Button>(Resource.Id.btnChooseExercise).Text = "Start " + FocusPage.strExerciseNames[intExerciseSelection];
        }
    

        public static RewardedAd _rewardedAd; //kept by rewardedVidListener once loaded

        //////VVVV  Ads VVVV//////

        private void removeAds()
        {
            // Only hides the banner; any ad already loaded into it is left as it is.
            FindViewById<AdView>(Resource.Id.adView).Visibility = ViewStates.Gone;
        }

        //Shows and loads the banner at the bottom of Main (type 0, the only ad type shown there)
        private void showAds(int intAdType)
        {
            // The banner view comes from the layout; intAdType isn't read here.
            AdView adView = FindViewById<AdView>(Resource.Id.adView);
            //the unit id can only be set once
            if (string.IsNullOrEmpty(adView.AdUnitId))
            {
                adView.AdUnitId = strBannerAdId;
            }
            adView.Visibility = ViewStates.Visible;
            // Every call requests a fresh ad through NewAdRequest.
            adView.LoadAd(NewAdRequest());
        }

        //Loads an interstitial; interstitialListener shows it once loaded and runs the queued task when it closes
        private void CallInterstitial()
        {
            // Ad-free users get no interstitial, and this method runs no queued task for them.
            if (boolAdFree)
            {
                return;
            }

            try
            {
                // A new interstitial per call, handed to the shared listener so it can show the ad
                // once loaded.
                InterstitialAd interstitial = new InterstitialAd(this);
                interstitial.AdUnitId = strInterstitialAdId;
                interstitial.AdListener = interstitialListener;
                // The listener keeps the latest interstitial, so each call replaces the previous
                // one.
                interstitialListener.adInterstitial = interstitial;
                interstitial.LoadAd(NewAdRequest());
            }
            catch
            {
                //no ad: run the queued task at once
                interstitialListener.RunNextTask();
            }
        }

        /// <summary>
        /// Asynchronous: the loaded ad is delivered through rewardedVidListener, not returned here.
        /// </summary>
        private void StartRewarded()
        {
            RewardedAd.Load(this, strRewardedAdId, NewAdRequest(), rewardedVidListener);
        }

        private void ShowRewarded()
        {
            // Nothing happens until an ad has been loaded into _rewardedAd.
            if (_rewardedAd != null)
            {
                _rewardedAd.Show(this, rewardedVidListener);
                // Cleared after showing, so the same ad can't be shown twice; a new StartRewarded
                // is needed.
                _rewardedAd = null;
            }
        }

        //////VVVV  Purchases VVVV//////

        //Shows the store price of the ad-free product on btnPurchase
        private async void PurchaseGetPrice()
        {
            // The billing plugin's shared instance; every path disconnects in the finally block.
            var billing = CrossInAppBilling.Current;
            try
            {
                if (await billing.ConnectAsync())
                {
                    var products = await billing.GetProductInfoAsync(ItemType.InAppPurchase, strAdFreeProductId);
                    // A null product list becomes an empty array, and the break uses only the
                    // first product returned.
                    foreach (InAppBillingProduct product in products ?? new InAppBillingProduct[0])
                    {
                        Button btnPurchase = FindViewById<Button>(Resource.Id.btnPurchase);
                        btnPurchase.Text = "Go Ad Free " + product.LocalizedPrice;
                        btnPurchase.Visibility = ViewStates.Visible;
                        break;
                    }
                }
            }
            catch
            {
                //no price: the button stays hidden
            }
            finally
            {
                // Disconnects even after a failed connection or lookup.
                await billing.DisconnectAsync();
            }
        }

        //Buys the ad-free product; only a paid purchase removes the ads
        private async Task PurchaseAdFreeAsync()
        {
            // Returns after the result popup in every case; the finally block always disconnects.
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync())
                {
                    BonusPopupResult("Could not reach the store. Please try again later.", false);
                    return;
                }

                // Starts the store's purchase flow for the ad-free product and waits for the user.
                var purchase = await billing.PurchaseAsync(strAdFreeProductId, ItemType.InAppPurchase);

                // Any result other than a purchased state, including null, keeps the ads.
                if (purchase != null && purchase.State == PurchaseState.Purchased)
                {
                    boolAdFree = true;

                    // Records the purchase in the "Purchases" preferences so it can be read back
                    // later.
                    Android.Content.ISharedPreferences purchases = Application.Context.GetSharedPreferences("Purchases", FileCreationMode.Private);
                    var purchasesEditor = purchases.Edit();
                    purchasesEditor.PutBoolean("AdFree", true);
                    purchasesEditor.Commit();

                    removeAds();
                    BonusPopupResult("Thank you! Ads are now removed.", true);
                }
                else
                {
                    BonusPopupResult("The purchase was not completed, so ads stay on.", false);
                }
            }
            catch (InAppBillingPurchaseException e)
            {
                // A cancelled purchase gets its own message; every other billing error gets the
                // generic one.
                if (e.PurchaseError == PurchaseError.UserCancelled)
                {
                    BonusPopupResult("The purchase was cancelled, so ads stay on.", false);
                }
                else
                {
                    BonusPopupResult("The purchase could not be completed. Please try again later.", false);
                }
            }
            catch
            {
                BonusPopupResult("The purchase could not be completed. Please try again later.", false);
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        //////VVVV  Review and Share VVVV//////

        private void RequestReview()
        {
            // Asks the store review plugin to show the review prompt.
            CrossStoreReview.Current.RequestReview(false);
        }

        /// <summary>
        /// Opens the system share sheet with a fixed title, message and store link.
        /// </summary>
        private void shareApp()
        {
            CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
            {
                Title = "Are You Psychic",
                Text = "Are you psychic? Test your intuition with me and compare our scores!",
                Url = "https://play.google.com/store/apps/details?id=com.psychicapp.android_ayp2"
            });
        }
    

        //display name of the reward tokens
        public const string RewardToken = "Psychic Token";

        //tasks after the focus exercises (intNextTask 1 to 3)
        public const int intTaskPractice = 4;
        /// <summary>
        /// Values 4 to 6 for intNextTask, above the focus exercise tasks 1 to 3.
        /// </summary>
        public const int intTaskStandard = 5;
        public const int intTaskMulti = 6;

        /// <summary>
        /// Cleared by every test start path, so a round never starts in Morse mode.
        /// </summary>
        public static bool boolMorseMode = false;
        public static bool boolColorBlind = false;

        //guide title and insight of the latest result
        public static string strGuideTitle = "";
        public static string strInsightTitle = "";
        public static string strInsightMessage = "";
        /// <summary>
        /// Index of the latest result; nextResult shows it plus one in the title.
        /// </summary>
        public static int intCurrentResult = 0;

        //latest opponent's rating
        RRMaths latestRRMaths = new RRMaths();

        //home screen helper and the "general" settings node
        HomeView homeView;
        /// <summary>
        /// Created on first use with this activity, then reused.
        /// </summary>
        HomeView view => homeView ?? (homeView = new HomeView(this));
        /// <summary>
        /// Looks up the "general" node on each access rather than keeping one reference.
        /// </summary>
        Firebase.Database.DatabaseReference dbGeneral => Firebase.Database.FirebaseDatabase.Instance.GetReference("general");

        /// <summary>
        /// Looked up on each access, so they always reflect the current layout's views.
        /// </summary>
        View captionGroup => FindViewById(Resource.Id.captionGroup);
        View btnNextQuestion => FindViewById(Resource.Id.btnNextQuestion);

        //////VVVV  Home screen helpers VVVV//////

        private void SaveName()
        {
            // Stores the name through the save file's own preferences.
            var editor = SaveFile.Prefs().Edit();
            editor.PutString("strUserName", file.strUserName);
            editor.Commit();
        }

        //opens the tree: test choice for Sequence, exercise choice for Focus
        private void SetUpTree(int intItem)
        {
            // Only Focus is told apart; any other item opens the test choice.
            bool boolFocus = intItem == (int)TreeItem.Focus;
            FindViewById(Resource.Id.ChooseExerciseLayout).Visibility = boolFocus ? ViewStates.Visible : ViewStates.Gone;
            ChooseTestLayout.Visibility = boolFocus ? ViewStates.Gone : ViewStates.Visible;
        }

        //syncs the option toggles with the settings for layout (0 = central)
        private void OptionsSetUp(int layout)
        {
            // Sets the layout code as a side effect before syncing the toggles.
            intCurrentLayout = layout;
            FindViewById<ToggleButton>(Resource.Id.ToggleMusic).Checked = boolMusicOn;
            FindViewById<ToggleButton>(Resource.Id.ToggleSound).Checked = boolSoundOn;
            FindViewById<ToggleButton>(Resource.Id.ToggleVibration).Checked = boolVibrationOn;
            FindViewById<ToggleButton>(Resource.Id.ToggleRandomDeck).Checked = boolRandomDeck;
            FindViewById<ToggleButton>(Resource.Id.ToggleHideResult).Checked = boolHideResult;
        }

        //seconds as "m:ss"
        private string timeConvert(int seconds)
        {
            // 125 seconds gives "2:05"; the seconds are always two digits.
            return (seconds / 60) + ":" + (seconds % 60).ToString("00");
        }

        //central screen's results count and top score
        private void updateScoreLabels()
        {
            // Shows the results count and the top score held in memory.
            FindViewById<TextView>(Resource.Id.num_results_save).Text = file.intResultsFinished.ToString();
            FindViewById<TextView>(Resource.Id.tboxStudyGoal).Text = "Top Score: " + intCurrentTopScore;
        }

        private void openCentral()
        {
            // Sets layout 0 and shows the central layout without animation, then switches to home
            // music.
            intCurrentLayout = 0;
            FindViewById(Resource.Id.CentralLayout).Visibility = ViewStates.Visible;
            HomePageMusic();
        }

        //offers the rate-and-review button once a test is finished
        private void getRRbutton()
        {
            // Hidden until at least one result is finished.
            FindViewById(Resource.Id.ReviewLayout).Visibility = file.intResultsFinished > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        //calm on shows its captions, off hides them
        private void toggleCalmState()
        {
            // On shows the caption scroll; off hides it and the whole caption group.
            FindViewById(Resource.Id.svCaptionText).Visibility = calmVisible ? ViewStates.Visible : ViewStates.Gone;
            if (!calmVisible)
            {
                captionGroup.Visibility = ViewStates.Gone;
            }
        }

        private void changeCalmImages(bool boolCalmOn)
        {
            // Full alpha when calm is on, half when off, matching FocusExerciseChanger.
            FindViewById(Resource.Id.btnChooseCalm).Alpha = boolCalmOn ? 1f : 0.5f;
        }

        //first practice: straight from the selection into the round
        private void practiceSelctionDone()
        {
            // Sets both practice flags before the welcome screen, which reads boolPracticeRound
            // for its title.
            boolPracticeRound = true;
            intNextTask = intTaskPractice;
            FindViewById(Resource.Id.PracticeSelectionLayout).Visibility = ViewStates.Gone;
            TransitionInitialLayout();
        }

        //opens the studio's messenger page
        private void visitFacebook()
        {
            // Started from the application context, which Android only allows with NewTask.
            Intent myintent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://m.me/ExampleStudio"));
            myintent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(myintent);
        }
    }
}
