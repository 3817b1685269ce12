/*
 * Builds the main menu screen when the activity is created. It switches the window to fullscreen,
 * loads the save file, the ad-free purchase flag, the three sounds and the ads SDK, and shows the
 * guide on first launch. It then looks up the views and attaches a click handler to each button.
 * Navigation is done by hiding one LinearLayout, showing another, playing their out and in
 * animations and writing a number into intCurrentLayout. The music toggle reads that number, so
 * handlers that open a screen set it. Sound, vibration and deck settings are shared bool fields
 * that the toggles flip and the other handlers read.
 */
using System;
using Firebase;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.Provider;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.OS;
using Firebase.Auth;
using Firebase.Database;
using Android.Views.InputMethods;
using Android.Graphics;
using Plugin.CurrentActivity;

namespace Android_AYP2
{   
    public partial class MainActivity : Activity, Android.Gms.Ads.Initialization.IOnInitializationCompleteListener
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The fullscreen flag is set on the window before base.OnCreate and SetContentView, so
            // the layout is inflated into a window that is already fullscreen.
            this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Main);

            // Saved data, the ad-free purchase and the sounds load before any handler can run.
            file = new AYP.SaveFile();
            // The ad-free flag is read from the private "Purchases" preferences. It defaults to
            // false, so a fresh install, or one with no recorded purchase, is treated as showing
            // ads.
            boolAdFree = GetSharedPreferences("Purchases", FileCreationMode.Private).GetBoolean("AdFree", false);
            // One SoundPool with at most four streams is shared by all button sounds. Load returns
            // an integer sound ID, and these IDs are what PlaySound later receives as its first
            // argument.
            soundPool = new SoundPool.Builder().SetMaxStreams(4).Build();
            mediaButtonClick = soundPool.Load(this, Resource.Raw.button_click, 1);
            mediaBackSound = soundPool.Load(this, Resource.Raw.back_sound, 1);
            mediaPop = soundPool.Load(this, Resource.Raw.pop, 1);
            // The activity passes itself as the completion listener. This is possible because the
            // class implements IOnInitializationCompleteListener, so the ads SDK reports
            // completion back into this class.
            Android.Gms.Ads.MobileAds.Initialize(this, this);

            // The guide shows until it has been accepted once.
            if (GetSharedPreferences("GuideMessage", FileCreationMode.Private).GetBoolean("GuideMessageViewed", false) == false)
            {
                // The guide is started before any view lookups or handlers below. The btnGuideNext
                // handler further down is what calls GuideRequestAccepted.
                GuideWelcomeMessage();
            }


            

            // Views held in locals like these are reachable only from the handler lambdas in this
            // method, which capture them. Views that other methods must reach are stored in fields
            // instead, such as btnPreviousAnalysis below.
            var btnStart = FindViewById<Button>(Resource.Id.btnStart);
            var btnRemoveAds = FindViewById<Button>(Resource.Id.btnRemoveAds);
           
            var tvTitle = FindViewById<TextView>(Resource.Id.tvTitle);
            var tvSlogan = FindViewById<TextView>(Resource.Id.tvSlogan);
            var AnalysisLayout = (LinearLayout)FindViewById(Resource.Id.AnalysisLayout);
            var btnScores = FindViewById<Button>(Resource.Id.btnScores);
            // The two arrow buttons are fields because both score navigation handlers and the
            // score and leaderboard buttons set their Alpha. An alpha of 0.5 marks an arrow that
            // has no further page in its direction.
            btnPreviousAnalysis = FindViewById<ImageView>(Resource.Id.btnPreviousAnalysis);
            btnNextAnalysis = FindViewById<ImageView>(Resource.Id.btnNextAnalysis);

            var CentralLayout = (LinearLayout)FindViewById(Resource.Id.CentralLayout);
            var btnOptions = FindViewById<Button>(Resource.Id.btnOptions);
            var OptionLayout = (LinearLayout)FindViewById(Resource.Id.OptionLayout);

            var toggleMusic = FindViewById<ToggleButton>(Resource.Id.ToggleMusic);
            // The handler flips boolMusicOn by its own value and ignores the toggle's Checked
            // state. The options button re-syncs Checked from the field each time the options
            // screen opens.
            toggleMusic.Click += delegate
            {
                if (boolMusicOn == true)
                {
                    boolMusicOn = false;
                    StopMusic();
                }
                else
                {
                    boolMusicOn = true;


                    // When music is switched back on, the track depends on the current screen.
                    // Screens 1, 2, 12 and 13 (scores, options, test choice, multiplayer choice)
                    // get MediaBackSongPlay, and screen 0 gets HomePageMusic.
                    if (intCurrentLayout == 1 || intCurrentLayout == 2 || intCurrentLayout == 12 || intCurrentLayout == 13)
                    {
                        MediaBackSongPlay();
                    }
                    else if (intCurrentLayout == 0)
                    {
                        HomePageMusic();
                    }

                    else
                    {
                        // Every other value, for example 6 (practice), 7 (focus) or 14 (rewarded),
                        // falls through to TestPageMusic.
                        TestPageMusic();
                    }
                }

            };
            var toggleSound = FindViewById<ToggleButton>(Resource.Id.ToggleSound);
            // Only the flag changes here. Each handler below checks boolSoundOn itself before
            // calling PlaySound, so turning sound off takes effect on the next click.
            toggleSound.Click += delegate
            {
                if (boolSoundOn == true)
                {
                    boolSoundOn = false;

                }
                else
                {
                    boolSoundOn = true;
                    

                }

            };
            var toggleVibration = FindViewById<ToggleButton>(Resource.Id.ToggleVibration);
            toggleVibration.Click += delegate
            {
                if (boolVibrationOn == true)
                {
                    boolVibrationOn = false;

                }
                else
                {
                    boolVibrationOn = true;
                    // The light vibration runs only when vibration is being switched on, so the
                    // user feels the new setting right away.
                    VibrationLightClick();
                }

            };
            var toggleRandomDeck = FindViewById<ToggleButton>(Resource.Id.ToggleRandomDeck);
            // This handler and the hide-result handler only flip their flag when clicked; no other
            // work is done.
            toggleRandomDeck.Click += delegate
            {
                if (boolRandomDeck == true)
                {
                    boolRandomDeck = false;
                    

                }
                else
                {
                    boolRandomDeck = true;
                    

                }

            };
            var toggleHideResult = FindViewById<ToggleButton>(Resource.Id.ToggleHideResult);
            toggleHideResult.Click += delegate
            {
                if (boolHideResult == true)
                {
                    boolHideResult = false;


                }
                else
                {
                    boolHideResult = true;


                }

            };

            ChooseTestLayout = (LinearLayout)FindViewById(Resource.Id.ChooseTestLayout);
            // The typeface is loaded from assets once here. The start and practice handlers then
            // assign it to their title TextViews each time those screens open.
            tfJulian = Typeface.CreateFromAsset(Assets, "fonts/julian.ttf");
            var btnLeaderBoard = FindViewById<Button>(Resource.Id.btnLeaderBoard);
            
            var btnStartOfficial = FindViewById<Button>(Resource.Id.btnStartOfficial);
            var btnStartMultiplayer = FindViewById<Button>(Resource.Id.btnStartMultiplayer);
            var testSelection = (LinearLayout)FindViewById(Resource.Id.testSelection);
            // multiplayerMode is kept in a field, while testSelection is a local. Only the
            // multiplayer start handler here hides testSelection.
            multiplayerMode = (LinearLayout)FindViewById(Resource.Id.multiplayerMode);

            var btnPractice = FindViewById<Button>(Resource.Id.btnPractice);

            var PracticeSelectionLayout = (LinearLayout)FindViewById(Resource.Id.PracticeSelectionLayout);
            
            // The practice setup controls are fields. The practice button, the four up and down
            // arrows and btnStartPractice all read or change them.
            tboxPracticeCardNumber = FindViewById<TextView>(Resource.Id.tboxPracticeCardNumber);
            btnPracticeTimeDown = FindViewById<ImageView>(Resource.Id.btnPracticeTimeDown);
            tboxTimeLimit = FindViewById<TextView>(Resource.Id.tboxTimeLimit);
            tboxPracticeSecondsText = FindViewById<TextView>(Resource.Id.tboxPracticeSecondsText);
            btnPracticeTimeUp = FindViewById<ImageView>(Resource.Id.btnPracticeTimeUp);
            btnPracticeNumberDown = FindViewById<ImageView>(Resource.Id.btnPracticeNumberDown);
            btnPracticeNumberUp = FindViewById<ImageView>(Resource.Id.btnPracticeNumberUp);

            var btnCommunityHub = FindViewById<Button>(Resource.Id.btnCommunityHub);

            var btnFocus = FindViewById<Button>(Resource.Id.btnFocus);

            var FocusLayout = (LinearLayout)FindViewById(Resource.Id.FocusLayout);
            var btnChooseCalm = FindViewById<ImageView>(Resource.Id.btnChooseCalm);
            var btnChooseFocus = FindViewById<ImageView>(Resource.Id.btnChooseFocus);
            var btnChooseMindfulness = FindViewById<ImageView>(Resource.Id.btnChooseMindfulness);
            var btnChooseExercise = FindViewById<Button>(Resource.Id.btnChooseExercise);
            var btnStartPractice = FindViewById<Button>(Resource.Id.btnStartPractice);


            var btnBack = FindViewById<ImageView>(Resource.Id.btnBack);
            var btnResetScore = FindViewById<Button>(Resource.Id.btnResetScore);

            
            var btnGuideNext = FindViewById<ImageView>(Resource.Id.btnGuideNext);


            var btnUpdateName = FindViewById<Button>(Resource.Id.btnUpdateName);

            var btnFeedback = FindViewById<Button>(Resource.Id.btnFeedback);
            var btnRewarded = FindViewById<Button>(Resource.Id.btnRewarded);

            var ReviewLayout = (LinearLayout) FindViewById(Resource.Id.ReviewLayout);
            var btnGetRR = FindViewById<Button>(Resource.Id.btnGetRR);
            btnGetRR.Click += delegate
            {
                LayoutFadeOutRightReview();
                // The review request runs 400 ms after the fade-out starts, as a continuation of
                // Task.Delay, so the slide animation is under way before the review prompt
                // appears.
                System.Threading.Tasks.Task.Delay(400).ContinueWith(x => RequestReview());
            };
            var btnGetPMG = FindViewById<Button>(Resource.Id.btnGetPMG);
            // This button only fades the review layout out; it makes no review request.
            btnGetPMG.Click += delegate
            {
                LayoutFadeOutRightReview();

            };

            var imgShare = FindViewById<ImageView>(Resource.Id.imgShare);
            imgShare.Click += delegate
            {

                shareApp();
            };

            ShuffleLayout = FindViewById<LinearLayout>(Resource.Id.ShuffleLayout);
            rewardedLayout = FindViewById<LinearLayout>(Resource.Id.rewardedLayout);
            var btnOnlineMulti = FindViewById<Button>(Resource.Id.btnOnlineMulti);
            var btnOfflineMulti = FindViewById<Button>(Resource.Id.btnOfflineMulti);
            // Online and offline multiplayer share the multiplayerMode screen but go to separate
            // named handlers.
            btnOnlineMulti.Click += buttonMultiPlayerModeClick;
            btnOfflineMulti.Click += buttonOfflineMultiPlayerModeClick;

            // Rewarded offer screen
            btnYes = FindViewById<Button>(Resource.Id.btnYes);
            btnNo = FindViewById<Button>(Resource.Id.btnNo);
            btnGoToStore = FindViewById<Button>(Resource.Id.btnGoToStore);
            title = FindViewById<TextView>(Resource.Id.title);
            title1 = FindViewById<TextView>(Resource.Id.title1);
            title2 = FindViewById<TextView>(Resource.Id.title2);
            // On the rewarded offer screen, "No" reuses ShuffleBACKClick, so declining follows the
            // same path as backing out of the shuffle screen.
            btnYes.Click += rewardedYesClick;
            btnNo.Click += ShuffleBACKClick;
            btnGoToStore.Click += goToStoreButtonClick;
            FindViewById<Button>(Resource.Id.btnRewardedOffer).Click += showRewardedOfferClick;

            // Test welcome screen and custom deck
            FindViewById<Button>(Resource.Id.btnShuffle).Click += buttonShuffleClick;
            // Each of the five deck images has its own handler. Save and clear act on the custom
            // test deck built from them.
            FindViewById<Button>(Resource.Id.btnCreateDeck).Click += buttonCreateDeckClick;
            FindViewById<ImageView>(Resource.Id.DeckImage1).Click += DeckImage1Click;
            FindViewById<ImageView>(Resource.Id.DeckImage2).Click += DeckImage2Click;
            FindViewById<ImageView>(Resource.Id.DeckImage3).Click += DeckImage3Click;
            FindViewById<ImageView>(Resource.Id.DeckImage4).Click += DeckImage4Click;
            FindViewById<ImageView>(Resource.Id.DeckImage5).Click += DeckImage5Click;
            FindViewById<Button>(Resource.Id.btnSaveDeck).Click += saveTestDeckClick;
            FindViewById<Button>(Resource.Id.btnClearDeck).Click += clearTestDeckClick;

            tboxAnalysisSubtitle = FindViewById<TextView>(Resource.Id.tboxAnalysisSubtitle);
            // The analysis subtitle text is itself clickable, through analysisSubtitleClick.
            tboxAnalysisSubtitle.Click += analysisSubtitleClick;


            var btnPurchase = FindViewById<Button>(Resource.Id.btnPurchase);
            // The purchase button starts invisible; nothing in this method makes it visible again.
            btnPurchase.Visibility = ViewStates.Invisible;
            btnPurchase.Click += purchaseAdFreeClick;
            FindViewById<Button>(Resource.Id.btnChangeName).Click += changeNameButtonClick;
            FindViewById<ImageView>(Resource.Id.btnContact).Click += delegate { contactTheDevelopers(); };
            // Opens the personal score pages at page 0. The previous arrow starts dimmed because
            // page 0 is the first page.
            btnScores.Click += delegate {
                if (boolSoundOn == true)
                {
                    // Each menu click plays the click sound at 0.2 volume together with the back
                    // sound at full volume. Both are skipped when sound is off.
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }
                intScorePage = 0;
                LoadScorePage();
                AnalysisLayout.Visibility = ViewStates.Visible;
                btnPreviousAnalysis.Alpha = .50f;
                btnNextAnalysis.Alpha = 1f;

                CentralLayout.Visibility = ViewStates.Gone;
                CentralLayoutOUTAnimation();
               AnalysisLayoutInAnimation();

                // Layout 1 is the score or analysis screen. The back button and the music toggle
                // decide what to do based on this value.
                intCurrentLayout = 1;
                GuideSpinAnalysisAnimation();

            };

            // Opens the options screen. The toggles' Checked states are set from the current flags
            // before the screen animates in, so they show the real settings.
            btnOptions.Click += delegate {

                if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }

                OptionLayout.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;
                toggleMusic.Checked = boolMusicOn;
                toggleSound.Checked = boolSoundOn;
                toggleVibration.Checked = boolVibrationOn;
                toggleRandomDeck.Checked = boolRandomDeck;
                toggleHideResult.Checked = boolHideResult;

                CentralLayoutOUTAnimation();
                OptionLayoutInAnimation();

                intCurrentLayout = 2;
                GuideSpinAnalysisAnimation();

                // Opening options from the menu clears boolCameFromShuffle.
                boolCameFromShuffle = false;

                // The ad-free price is requested every time the options screen opens.
                PurchaseGetPrice();


            };

           

            // Opens the test choice screen and sets layout 12. It also resets intNextTask and the
            // deck selection to 0, so any earlier task number or chosen deck does not carry over.
            btnStart.Click += delegate
            {

                try
                {
                    if (boolSoundOn == true)
                    {
                        PlaySound(mediaButtonClick, 0.2F, 0);
                        PlaySound(mediaBackSound, 1F, 0);
                    }
                
                    CentralLayout.Visibility = ViewStates.Gone;

                    intNextTask = 0;

                    intCurrentLayout = 12;


                intDeckSelection = 0;
                CentralLayoutOUTAnimation();
                ChooseTestLayout.Visibility = ViewStates.Visible;



                TextView tboxOfficialText = (TextView)FindViewById(Resource.Id.LayoutOfficialText);
                TextView tboxOfficialText2 = (TextView)FindViewById(Resource.Id.LayoutOfficialText2);
                TextView tboxOfficialText3 = (TextView)FindViewById(Resource.Id.LayoutOfficialText3);

                TextView tboxSubOfficial = (TextView)FindViewById(Resource.Id.tboxSubOfficial);
                tboxSubOfficial.Typeface = tfJulian;
                // The chained assignment gives all three LayoutOfficialText views the same
                // typeface in one statement.
                tboxOfficialText3.Typeface = tboxOfficialText2.Typeface = tboxOfficialText.Typeface = tfJulian;





                // Both branches play the test page music and run the test choice animation, so the
                // result is the same whether or not the app is ad-free.
                if (boolAdFree == false)
                {
                    TestPageMusic();

                    TestChoiceLayoutInAnimation();



                }
                else
                {

                    TestPageMusic();
                    TestChoiceLayoutInAnimation();
                }

                }
                catch (System.Exception E)
                {
                    // Any exception thrown while building the screen is handed to exceptionCatcher
                    // with the code 9, which the official start handler also uses.
                    exceptionCatcher(E, 9);

                }

        };

        btnLeaderBoard.Click += delegate
        {
            if (boolSoundOn == true)
            {
                PlaySound(mediaButtonClick, 0.2F, 0);
                PlaySound(mediaBackSound, 1F, 0);
            }

            // An empty strUniqueUserID is how the code marks an anonymous account.
            if (strUniqueUserID == "")
            {
                 ShowPopup("User Anonymous", "Your account is still anonymous. Check your Consent settings or Change your username.");
                


            }

            // Without a connection the leaderboard stays closed and the menu remains visible.
            if (isInternetOn() == false)
            {
                ShowPopup("Device Offline", "The Leaderboards require an active internet connection. Please check your connection settings and try again later.");
            }
                else 
            {


                // Page 4 is the leaderboard. It is outside the 0 to 3 range that the arrow buttons
                // step through, so both arrows only show a toast from here.
                intScorePage = 4;

                LoadScorePage();

                btnPreviousAnalysis.Alpha = .50f;
                btnNextAnalysis.Alpha = 1f;

                AnalysisLayout.Visibility = ViewStates.Visible;
                CentralLayout.Visibility = ViewStates.Gone;
                CentralLayoutOUTAnimation();
                AnalysisLayoutInAnimation();

                intCurrentLayout = 1;

                GuideSpinAnalysisAnimation();

                // Global scores are requested after the screen is already visible.
                GetGlobalScores();



            }

        };

            btnStartOfficial.Click += delegate
            {
                try
                {
                    if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }
                
                    // Starting an official test sets the layout back to 0, the same value the home
                    // page uses.
                    intCurrentLayout = 0;




                ChooseTestLayout.Visibility = ViewStates.Gone;

                // Ad-free users keep the deck they chose on the test choice screen. Everyone else
                // is reset to deck 0.
                if (boolAdFree == false)
                    {
                        intDeckSelection = 0;
                    }
                    // Clearing both flags marks the round as an official single-player test.
                    // btnStartPractice sets boolPracticeRound to true instead.
                    boolPracticeRound = false;
                    boolMultiplayer = false;







                // The test choice screen slides out, and TransitionInitialLayout with
                // buttonChanger(0) brings in the first test view.
                LayoutOutAnimation(Resource.Id.ChooseTestLayout);
                TransitionInitialLayout();

                buttonChanger(0);

                GuideSpinAnalysisAnimation();

                // An interstitial is requested on every official start. Any ad-free check would
                // happen inside CallInterstitial.
                CallInterstitial();
                }
                catch (System.Exception E)
                {
                    exceptionCatcher(E, 9);

                }

        };
        btnStartMultiplayer.Click += delegate
        {

            // Layout 13 is the multiplayer choice screen, which the music toggle groups with the
            // menu screens.
            intCurrentLayout = 13;

                if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }

                // testSelection sits inside the choose test screen. It is hidden before
                // multiplayerMode is shown in its place.
                testSelection.Visibility = ViewStates.Gone;

            LayoutOutAnimation(Resource.Id.ChooseTestLayout);

            multiplayerMode.Visibility = ViewStates.Visible;
            MultiplayerChoiceLayoutInAnimation();


        };
        btnPractice.Click += delegate
        {

            // Layout 6 is practice setup. The music toggle gives it the test page music.
            intCurrentLayout = 6;

                if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }

                PracticeSelectionLayout.Visibility = ViewStates.Visible;


                boolMultiplayer = false;

            TextView tboxSubPractice = (TextView)FindViewById(Resource.Id.tboxSubPractice);
            tboxSubPractice.Typeface = tfJulian;

            // The card count is shown from the field each time the screen opens. The arrows keep
            // it between 2 and 5.
            tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);

                // A practice time of 0 means no limit. It is shown as "OFF", the seconds label is
                // hidden and the down arrow is dimmed. At 30, the maximum, the up arrow is dimmed
                // instead.
                if (intPracticeTime == 0)
                {
                    btnPracticeTimeDown.Alpha = .50f;
                    tboxTimeLimit.Text = "OFF";
                    tboxPracticeSecondsText.Visibility = ViewStates.Invisible;
                }
                else if (intPracticeTime == 30)
                {
                    btnPracticeTimeUp.Alpha = .50f;
                    tboxTimeLimit.Text = System.Convert.ToString(intPracticeTime);
                    tboxPracticeSecondsText.Visibility = ViewStates.Visible;
                }
                else
                {
                    tboxTimeLimit.Text = System.Convert.ToString(intPracticeTime);
                    tboxPracticeSecondsText.Visibility = ViewStates.Visible;
                }

                // At 2 cards the down arrow is dimmed, and at 5 cards the up arrow is dimmed.
                // Values of 3 and 4 leave the alphas as they were.
                if (intPracticeCardNumber == 2)
                {
                    btnPracticeNumberDown.Alpha = .50f;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                }
                else if (intPracticeCardNumber == 5)
                {
                    btnPracticeNumberUp.Alpha = .50f;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                }

                ChooseTestLayout.Visibility = ViewStates.Gone;

            LayoutOutAnimation(Resource.Id.ChooseTestLayout);


            PracticeLayoutInAnimation();


            GuideSpinAnalysisAnimation();

            // The interstitial is requested when the practice setup screen opens, not when
            // practice starts.
            CallInterstitial();

        };

        btnCommunityHub.Click += delegate
        {

            // Without a connection the handler returns before any animation, so the options screen
            // stays as it is.
            if (isInternetOn() == false)
            {
                ShowPopup("Device Offline", "The Community Hub requires an active internet connection. Please check your connection settings and try again later.");
                return;
            }
            LayoutFadeOutLeft(Resource.Id.OptionLayout);

            // The community hub is a separate activity, CommunityPage, started after the options
            // layout fades out to the left.
            var commintent = new Intent(this, typeof(CommunityPage));
            StartActivity(commintent);


        };

            btnFocus.Click += delegate
            {
                // Layout 7 is the focus screen. Opening it always resets the exercise choice to 0
                // (calm) and redraws the choice through FocusExerciseChanger.
                intCurrentLayout = 7;

                if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }

                FocusLayout.Visibility = ViewStates.Visible;

                CentralLayout.Visibility = ViewStates.Gone;

                CentralLayoutOUTAnimation();
                FocusLayoutInAnimation();

                intExerciseSelection = 0;

                FocusExerciseChanger();

                GuideSpinAnalysisAnimation();
            };

            // The three choice images set intExerciseSelection to 0, 1 or 2, and
            // FocusExerciseChanger redraws the screen for that value.
            btnChooseCalm.Click += delegate
            {
                intExerciseSelection = 0;
                FocusExerciseChanger();
            };


            btnChooseFocus.Click += delegate
            {
                intExerciseSelection = 1;
                FocusExerciseChanger();
            };

            btnChooseMindfulness.Click += delegate
            {
                intExerciseSelection = 2;
                FocusExerciseChanger();
            };

            btnChooseExercise.Click += delegate
            {



                // The focus layout is hidden and animated out before the branch below runs, so it
                // is gone on both the ad-free and the ad path.
                FocusLayout.Visibility = ViewStates.Gone;

                LayoutOutAnimation(Resource.Id.FocusLayout);

                if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }

                // For ad-free users each choice starts FocusPage directly. For others it stores
                // intNextTask as the selection plus one (1, 2 or 3) and calls CallInterstitial.
                // For example, mindfulness (2) stores 3.
                if (intExerciseSelection == 0)
                {
                    if (boolAdFree == true)
                    {
                        var FocusIntent = new Intent(this, typeof(FocusPage));

                        

                        StartActivity(FocusIntent);

                    }

                    else
                    {
                        intNextTask = 1;

                        CallInterstitial();
                    }

                }
                if (intExerciseSelection == 1)
                {
                    if (boolAdFree == true)
                    {
                        var FocusIntent = new Intent(this, typeof(FocusPage));

                        
                        StartActivity(FocusIntent);

                    }

                    else
                    {
                        intNextTask = 2;

                        CallInterstitial();
                    }
                }

                if (intExerciseSelection == 2)
                {
                    if (boolAdFree == true)
                    {
                        var FocusIntent = new Intent(this, typeof(FocusPage));

                        

                        StartActivity(FocusIntent);

                    }

                    else
                    {
                        intNextTask = 3;

                        CallInterstitial();
                    }
                }
                

            };


            btnStartPractice.Click += delegate
            {
                
                
                GuideSpinAnalysisAnimation();

                if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }

                // Practice starts from the setup screen using the card count and time chosen
                // there.
                PracticeSelectionLayout.Visibility = ViewStates.Gone;





                // The card count is parsed back from the TextView. Only the arrow handlers write
                // that text, and they always write a number from 2 to 5, so the conversion gets a
                // digit string.
                intPracticeCardNumber = System.Convert.ToInt32(tboxPracticeCardNumber.Text);
                boolPracticeRound = true;
                boolMultiplayer = false;
                // Practice always uses deck 0 and is never multiplayer, whatever was chosen on the
                // test choice screen.
                intDeckSelection = 0;



                // After the practice page animates out, TransitionInitialLayout and
                // buttonChanger(0) follow the same order as the official start.
                PracticePageOUTAnimation();

                TransitionInitialLayout();

                buttonChanger(0);

            };

            btnBack.Click += delegate
        {
            // The on-screen back arrow goes through OnBackPressed, so it and the system back key
            // share one navigation path.
            OnBackPressed();
        };

        btnResetScore.Click += delegate
        {
            // The reset only runs from the dialog's positive button. Cancel has an empty handler
            // and just closes the dialog.
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
            alert.SetTitle("Reset Scores");
            alert.SetMessage("Are you sure you want to reset your scores and insights?");
            alert.SetNegativeButton("Cancel", (senderAlert, args) => {

            });
            alert.SetPositiveButton("Reset", (senderAlert, args) => {

                if (boolSoundOn == true)
                {
                    PlaySound(mediaButtonClick, 0.2F, 0);
                    PlaySound(mediaBackSound, 1F, 0);
                }

                // Each best score is reset together with its date string, which is set to "0".
                intPlayerCorrects = 0;
                intPlayerAnaScore = 0;

                intThirdLifeScore = 0;
                strThirdLifeScoreDate = "0";

                intFourLifeScore = 0;
                strFourLifeScoreDate = "0";

                intFiveLifeScore = 0;
                strFiveLifeScoreDate = "0";

                intPracticeScore = 0;
                strPracticeScoreDate = "0";

                intAnalysisHighScore = 0;
                strAnalysisHighScoreDate = "0";

                intAnswerSpeedHighScore = 1200;
                strAnswerSpeedHighScoreDate = "0";


                // The local fields were zeroed above, so each online node gets score 0 and date
                // "0". The speed record gets 1200 rather than 0. An anonymous user has no node.
                if (strUniqueUserID != "")
                {
                // Each record is a child of users/strUniqueUserID with "score" and "date" fields.
                // The six node names here are 3LifeScore, 4LifeScore, 5LifeScore, PracticeScore,
                // AnaLifeScore and SpeedLifeScore.
                var _3LifeScoreReference = FirebaseDatabase.Instance.GetReference("users").Child(strUniqueUserID).Child("3LifeScore");
                _3LifeScoreReference.Child("score").SetValue(intThirdLifeScore);
                _3LifeScoreReference.Child("date").SetValue(strThirdLifeScoreDate);

                var _4LifeScoreReference = FirebaseDatabase.Instance.GetReference("users").Child(strUniqueUserID).Child("4LifeScore");
                _4LifeScoreReference.Child("score").SetValue(intFourLifeScore);
                _4LifeScoreReference.Child("date").SetValue(strFourLifeScoreDate);

                var _5LifeScoreReference = FirebaseDatabase.Instance.GetReference("users").Child(strUniqueUserID).Child("5LifeScore");
                _5LifeScoreReference.Child("score").SetValue(intFiveLifeScore);
                _5LifeScoreReference.Child("date").SetValue(strFiveLifeScoreDate);

                var PracticeScoreReference = FirebaseDatabase.Instance.GetReference("users").Child(strUniqueUserID).Child("PracticeScore");
                PracticeScoreReference.Child("score").SetValue(intPracticeScore);
                PracticeScoreReference.Child("date").SetValue(strPracticeScoreDate);

                var AnaLifeScoreReference = FirebaseDatabase.Instance.GetReference("users").Child(strUniqueUserID).Child("AnaLifeScore");
                AnaLifeScoreReference.Child("score").SetValue(intAnalysisHighScore);
                AnaLifeScoreReference.Child("date").SetValue(strAnalysisHighScoreDate);

                var AnaSpeedScoreReference = FirebaseDatabase.Instance.GetReference("users").Child(strUniqueUserID).Child("SpeedLifeScore");
                AnaSpeedScoreReference.Child("score").SetValue(intAnswerSpeedHighScore);
                AnaSpeedScoreReference.Child("date").SetValue(strAnswerSpeedHighScoreDate);
                }

                // The active card count goes back to 52, and all eight card lists are emptied and
                // rebuilt below.
                intActiveCards = 52;

                MainCardList1.Clear();
                MainCardList2.Clear();
                MainCardList3.Clear();
                MainCardList4.Clear();
                MainCardList5.Clear();
                MainCardList6.Clear();
                MainCardList7.Clear();
                MainCardList8.Clear();
 

               

                // Each list gets positiveValueMaxRange new Card objects, with indices 0 to
                // positiveValueMaxRange minus 1 and the same two trailing arguments, 7 and 0.
                for (int i = 0; i < positiveValueMaxRange; i++)
                {
                    MainCardList1.Add(new Card(i, 7, 0));
                    MainCardList2.Add(new Card(i, 7, 0));
                    MainCardList3.Add(new Card(i, 7, 0));
                    MainCardList4.Add(new Card(i, 7, 0));
                    MainCardList5.Add(new Card(i, 7, 0));
                    MainCardList6.Add(new Card(i, 7, 0));
                    MainCardList7.Add(new Card(i, 7, 0));
                    MainCardList8.Add(new Card(i, 7, 0));

                }


                // The score page index goes back to 0, so the next time the scores open they start
                // on the first page.
                intScorePage = 0;

                // Close Option Settings to Home Page If it is Open

                if (intCurrentLayout == 2)
                {
                    // If the reset came from the options screen (layout 2), the app returns to the
                    // home page. From any other screen the layout is left alone.
                    intCurrentLayout = 0;
                    OptionLayoutOutAnimation();
                    CentralLayoutInAnimation();
                }




            });
            // The dialog is built and shown without blocking. The reset runs later, when the
            // positive button is pressed.
            Dialog dialog = alert.Create();
            dialog.Show();
        };

        btnGuideNext.Click += delegate
        {
            // Pressing the guide's next arrow calls GuideRequestAccepted.
            GuideRequestAccepted();
        };



        btnPracticeNumberDown.Click += delegate
        {
            // The card count steps down only from 3, 4 or 5, so it never goes below 2. For
            // example, 3 becomes 2 and the down arrow is dimmed. From 5 or 4 both arrows are set
            // back to full alpha.
            if (intPracticeCardNumber == 3)
            {
                btnPracticeNumberDown.Alpha = 0.5f;
                btnPracticeNumberUp.Alpha = 1f;
                    intPracticeCardNumber--;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                PracticeSelectedAnimation();

            }
            else if (intPracticeCardNumber == 4)
            {
                btnPracticeNumberDown.Alpha = 1f;
                btnPracticeNumberUp.Alpha = 1f;
                    intPracticeCardNumber--;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                PracticeSelectedAnimation();

            }
            else if (intPracticeCardNumber == 5)
            {
                btnPracticeNumberDown.Alpha = 1f;
                btnPracticeNumberUp.Alpha = 1f;
                    intPracticeCardNumber--;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                PracticeSelectedAnimation();

            }
        };

        btnPracticeNumberUp.Click += delegate
        {
            // The card count steps up only from 2, 3 or 4, so it never goes above 5. For example,
            // 4 becomes 5 and the up arrow is dimmed.
            if (intPracticeCardNumber == 2)
            {
                btnPracticeNumberDown.Alpha = 1f;
                btnPracticeNumberUp.Alpha = 1f;
                    intPracticeCardNumber++;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                PracticeSelectedAnimation();

            }
            else if (intPracticeCardNumber == 3)
            {
                btnPracticeNumberDown.Alpha = 1f;
                btnPracticeNumberUp.Alpha = 1f;
                    intPracticeCardNumber++;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                PracticeSelectedAnimation();

            }
            else if (intPracticeCardNumber == 4)
            {
                btnPracticeNumberDown.Alpha = 1f;
                btnPracticeNumberUp.Alpha = 0.5f;
                    intPracticeCardNumber++;
                    tboxPracticeCardNumber.Text = System.Convert.ToString(intPracticeCardNumber);
                PracticeSelectedAnimation();

            }
        };


        btnPracticeTimeDown.Click += delegate
        {
            // The time steps down by 15 only from 15 or 30. Going from 15 to 0 shows "OFF", hides
            // the seconds label and dims the down arrow. Going from 30 to 15 re-enables both
            // arrows.
            if (intPracticeTime == 15)
            {
                btnPracticeTimeDown.Alpha = 0.5f;
                btnPracticeTimeUp.Alpha = 1f;
                    intPracticeTime = intPracticeTime - 15;
                    tboxTimeLimit.Text = "OFF";
                    tboxPracticeSecondsText.Visibility = ViewStates.Invisible;

                PracticeSelectedAnimation();

            }
            else if (intPracticeTime == 30)
            {
                btnPracticeTimeDown.Alpha = 1f;
                btnPracticeTimeUp.Alpha = 1f;
                    intPracticeTime = intPracticeTime - 15;
                    tboxTimeLimit.Text = System.Convert.ToString(intPracticeTime);
                    tboxPracticeSecondsText.Visibility = ViewStates.Visible;

                PracticeSelectedAnimation();

            }
        };

        btnPracticeTimeUp.Click += delegate
        {
            // The time steps up by 15 only from 0 or 15, so the range is 0, 15 and 30. Going from
            // 15 to 30 dims the up arrow.
            if (intPracticeTime == 0)
            {
                btnPracticeTimeDown.Alpha = 1f;
                btnPracticeTimeUp.Alpha = 1f;
                intPracticeTime = intPracticeTime + 15;
                    tboxTimeLimit.Text = System.Convert.ToString(intPracticeTime);
                    tboxPracticeSecondsText.Visibility = ViewStates.Visible;

                PracticeSelectedAnimation();
            }
            else if (intPracticeTime == 15)
            {
                btnPracticeTimeDown.Alpha = 1f;
                btnPracticeTimeUp.Alpha = .5f;
                    intPracticeTime = intPracticeTime + 15;
                    tboxTimeLimit.Text = System.Convert.ToString(intPracticeTime);
                    tboxPracticeSecondsText.Visibility = ViewStates.Visible;

                PracticeSelectedAnimation();
            }

        
                

        };

        btnNextAnalysis.Click += delegate
        {
                // The next arrow walks through pages 0 to 3 and stops at 3 with a toast. Page 4
                // (leaderboard) gets its own toast. From page 0 it also lights the previous arrow,
                // and from page 2 it dims the next arrow.
                if (intScorePage == 3)
                {
                    Toast.MakeText(this, "No more analysis to display", ToastLength.Short).Show();
                    btnNextAnalysis.Alpha = 0.5f;
                }
                else if (intScorePage == 2)
                {
                    intScorePage = 3;
                    LoadScorePage();                  
                    btnPreviousAnalysis.Alpha = 1f;
                    btnNextAnalysis.Alpha = 0.5f;
               
                }
                else if (intScorePage == 1)
                {
                    intScorePage = 2;
                    LoadScorePage();
                }
                else if (intScorePage == 0)
                {
                    intScorePage = 1;
                    LoadScorePage();
                    btnPreviousAnalysis.Alpha = 1f;

                }
                else if (intScorePage == 4)
                {
                    Toast.MakeText(this, "No more scores to display", ToastLength.Short).Show();
                    btnNextAnalysis.Alpha = 0.5f;
                }


            };


        btnPreviousAnalysis.Click += delegate
        {


                // The previous arrow walks back from 3 to 0. Reaching page 0 dims the previous
                // arrow and lights the next one, and pages 0 and 4 only show a toast.
                if (intScorePage == 3)
                {
                    intScorePage = 2;
                    LoadScorePage();
                    btnPreviousAnalysis.Alpha = 1f;
                    btnNextAnalysis.Alpha = 1f;

                }
                else if (intScorePage == 2)
                {
                    intScorePage = 1;
                    LoadScorePage();
                    btnPreviousAnalysis.Alpha = 1f;

                }
                else if (intScorePage == 1)
                {
                    intScorePage = 0;
                    LoadScorePage();
                    btnPreviousAnalysis.Alpha = 0.5f;
                    btnNextAnalysis.Alpha = 1f;

                }
                else if (intScorePage == 0)
                {
                    Toast.MakeText(this, "No previous analysis to show", ToastLength.Short).Show();
                    btnPreviousAnalysis.Alpha = 0.5f;

                }

            else if (intScorePage == 4)
            {
                Toast.MakeText(this, "No previous scores to show", ToastLength.Short).Show();
                btnPreviousAnalysis.Alpha = 0.5f;
            }




        };




        btnRemoveAds.Click += delegate
        {
                // Purchasing needs a connection, so the handler returns before PurchaseAdFreeAsync is
                // called.
                if (isInternetOn() == false)
                {
                    ShowPopup("Device Offline", "To purchase Pro, you need an active internet connection. Please check your connection settings and try again later.");
                    return;
                }

                // With a connection, the purchase flow is started by PurchaseAdFreeAsync.
                PurchaseAdFreeAsync();

        };

        btnUpdateName.Click += delegate
        {

                // For a non-anonymous account the username shown is strUniqueUserID itself.
                if (strUniqueUserID == "")
                {
                    ShowPopup("User Anonymous", "Your account is still anonymous. Check your Consent settings or Change your username.");



                }

                else
                {


                    if (boolSoundOn == true)
                    {
                        PlaySound(mediaButtonClick, 0.2F, 0);
                        PlaySound(mediaBackSound, 1F, 0);
                    }

                    ShowPopup("Your Username:", strUniqueUserID);
                }


        };
            btnFeedback.Click += delegate
            {

                if (strUniqueUserID == "")
                {
                    ShowPopup("User Anonymous", "Your account is still anonymous. Check your Consent settings or Change your username.");



                }

                if (isInternetOn() == false)
                {
                    ShowPopup("Device Offline", "To Post a Feedback, you need an active internet connection. Please check your connection settings and try again later.");
                    return;
                }

                else
                {


                    if (boolSoundOn == true)
                    {
                        PlaySound(mediaBackSound, 1F, 0);
                    }

                    // Feedback text is collected through ShowPromptPopup. This button plays only
                    // the back sound, without the click.
                    ShowPromptPopup("Write your feedback here!");
                }


            };

            btnRewarded.Click += delegate
            {

                if (strUniqueUserID == "")
                {
                    ShowPopup("User Anonymous", "Your account is still anonymous. Check your Consent settings or Change your username.");



                }

                // Without a connection the handler returns before StartRewarded, so no ad is
                // requested and the options screen stays.
                if (isInternetOn() == false)
                {
                    ShowPopup("Device Offline", "To gain Tokens, you need an active internet connection. Please check your connection settings and try again later.");
                    return;
                }

                else
                {


                    if (boolSoundOn == true)
                    {
                       
                        PlaySound(mediaBackSound, 1F, 0);
                    }

                    // The rewarded flow starts first. Then the options layout animates out and the
                    // rewarded layout, layout 14, animates in.
                    StartRewarded();

                    LayoutOutAnimation(Resource.Id.OptionLayout);
                    rewardedLayout.Visibility = ViewStates.Visible;
                    intCurrentLayout = 14;
                    rewardedLayoutInAnimation();

                }



        };




        }
    }
}
