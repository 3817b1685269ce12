/*
 * These are the event handlers for MainActivity's buttons and dialogs. They change shared fields
 * on the activity: the step counters, option flags, the score page index and the current-layout
 * number. They switch layouts between visible and gone, then pass work to animation, sound, ad,
 * purchase and storage helpers in the rest of the partial class. The option toggles flip a flag
 * and then persist all options through saveOptions. The custom-deck handlers upload images into
 * "TestDeck" slots, and the deck is applied to the card views only after it passes validation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Icu.Util;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Speech;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Essentials;

namespace Android_AYP2
{
    public partial class MainActivity : Activity, Android.Gms.Ads.Initialization.IOnInitializationCompleteListener
    {

        /// <summary>
        /// Removes the stored scores and stats from four SharedPreferences files, then resets the
        /// in-memory summaries. The toast in finally reports whichever result string was set. An
        /// exception anywhere in the try, including in retrieveData or updateScorePage, gives the
        /// failure message, even though the earlier Commit calls may already have removed data.
        /// </summary>
        private void resetScoresConfirmed(object senderAlert, DialogClickEventArgs args)
        {
            try
            {
                Android.Content.ISharedPreferences scores = Application.Context.GetSharedPreferences("Scores", FileCreationMode.Private);
                var scoresEditor = scores.Edit();
                scoresEditor.Remove("AllScores");
                scoresEditor.Remove("TopScore");
                scoresEditor.Remove("ScoreDate");
                // Commit writes synchronously, so these removals are stored before the calls
                // further down run.
                scoresEditor.Commit();

                Android.Content.ISharedPreferences testStats = Application.Context.GetSharedPreferences("TestStats", FileCreationMode.Private);
                var testStatsEditor = testStats.Edit();
                testStatsEditor.Remove("TestRawData");
                testStatsEditor.Commit();

                Android.Content.ISharedPreferences practiceStats = Application.Context.GetSharedPreferences("PracticeStats", FileCreationMode.Private);
                var practiceStatsEditor = practiceStats.Edit();
                practiceStatsEditor.Remove("PracticeRawData");
                practiceStatsEditor.Commit();

                // The count is reset in memory as well as on disk, before the refresh calls that
                // follow.
                intAllCompletedTestsCount = 0;
                retrieveData();
                updateScorePage();

                // The summary texts and boolAnalysisComplete go back to their starting state to
                // match the cleared stats.
                strPracticeSummary = "Here you will also see a summary of your practice tests and how to boost your intuitive accuracy.";
                strTestSummary = "Here you will see guidance on how to get the best result in scored tests. Complete a few more tests to start gaining Insights!";
                boolAnalysisComplete = false;

                // This sits in the same try, so GuideMessageViewed is removed only if the score
                // refresh above did not throw.
                Android.Content.ISharedPreferences guideMessage = Application.Context.GetSharedPreferences("GuideMessage", FileCreationMode.Private);
                var guideMessageEditor = guideMessage.Edit();
                guideMessageEditor.Remove("GuideMessageViewed");
                guideMessageEditor.Commit();

                TextView tboxAllScores = FindViewById<TextView>(Resource.Id.AllScoresText);
                tboxAllScores.Text = "No scores recorded.";

                // This is set only on success; the catch replaces it, and finally shows whichever
                // string was set.
                strScoreResetResult = "Scores reset sucessfully!";
            }
            catch
            {
                strScoreResetResult = "Sorry, there was a problem resetting the scores. Please try again later.";
            }
            finally
            {
                Toast.MakeText(Application.Context, strScoreResetResult, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Reaching 4 shows the welcome message and returns before the out animation; any other
        /// value plays the out animation instead.
        /// </summary>
        private void guideMessageNextClick(object a, EventArgs b)
        {
            intGuideMessage++;

            if (intGuideMessage == 4)
            {
                GuideWelcomeMessage();
                return;
            }

            GuideMessageOutAnimation();
        }

        /// <summary>
        /// Keeps the card count within 2..5. Example: at 3, a tap gives 2 and dims Down to 0.5;
        /// later taps fail the guard and change nothing. Up is restored to full opacity on every
        /// tap, because after any decrement there is room to go up.
        /// </summary>
        private void practiceNumberDownClick(object a, EventArgs b)
        {
            btnPracticeNumberUp.Alpha = 1f;

            if (intPracticeCardNumber > 2)
            {
                intPracticeCardNumber--;
                PlaySound(mediaPop, 0.1f, 0);
                tboxPracticeCardNumber.Text = intPracticeCardNumber.ToString();
            }

            if (intPracticeCardNumber == 2)
            {
                btnPracticeNumberDown.Alpha = 0.5f;
            }
        }

        /// <summary>
        /// This mirrors the down handler with a ceiling of 5. Example: from 4, a tap gives 5 and
        /// dims Up; Down is restored because the count is now above 2.
        /// </summary>
        private void practiceNumberUpClick(object a, EventArgs b)
        {
            btnPracticeNumberDown.Alpha = 1f;

            if (intPracticeCardNumber < 5)
            {
                intPracticeCardNumber++;
                PlaySound(mediaPop, 0.1f, 0);
                tboxPracticeCardNumber.Text = intPracticeCardNumber.ToString();
            }

            if (intPracticeCardNumber == 5)
            {
                btnPracticeNumberUp.Alpha = 0.5f;
            }
        }

        /// <summary>
        /// Moves the time limit in steps of 5 within 0..30, where 0 means off. Example: from 5, a
        /// tap gives 0. The check below then overwrites the "0" text with "OFF" and hides the
        /// seconds label.
        /// </summary>
        private void practiceTimeDownClick(object a, EventArgs b)
        {
            btnPracticeTimeUp.Alpha = 1f;

            if (intPracticeTime > 0)
            {
                intPracticeTime -= 5;
                tboxTimeLimit.Text = intPracticeTime.ToString();
                PlaySound(mediaPop, 0.1f, 0);
            }

            if (intPracticeTime == 0)
            {
                tboxTimeLimit.Text = "OFF";
                tboxPracticeSecondsText.Visibility = ViewStates.Invisible;
                btnPracticeTimeDown.Alpha = 0.5f;
            }
        }

        /// <summary>
        /// Raising the time from 0 shows the seconds label again. Example: from 25, a tap gives 30
        /// and dims Up.
        /// </summary>
        private void practiceTimeUpClick(object a, EventArgs b)
        {
            btnPracticeTimeDown.Alpha = 1f;

            if (intPracticeTime < 30)
            {
                intPracticeTime += 5;
                tboxTimeLimit.Text = intPracticeTime.ToString();
                tboxPracticeSecondsText.Visibility = ViewStates.Visible;
                PlaySound(mediaPop, 0.1f, 0);
            }

            if (intPracticeTime == 30)
            {
                btnPracticeTimeUp.Alpha = 0.5f;
            }
        }

        /// <summary>
        /// Score pages form two ranges, 0..3 and 4..7, and Next never moves from page 3 to page 4.
        /// Pages 4–6 advance only when leaderboard.listMonthlyTop has more than one entry. Example:
        /// at page 6 with two entries, the page becomes 7 and Next dims. At page 3 the guard fails
        /// and Next stays dimmed.
        /// </summary>
        private void analysisNextClick(object a, EventArgs b)
        {
            if (intScorePage < 3 || (intScorePage >= 4 && intScorePage < 7 && leaderboard.listMonthlyTop.Count > 1))
            {
                // The out animation starts before the index changes.
                AnalysisFWDOutAnimation();
                intScorePage++;
                btnPreviousAnalysis.Alpha = 1f;

                if (boolSoundOn)
                {
                    PlaySound(mediaButtonClick, 0.2f, 0);
                    PlaySound(mediaBackSound, 1f, 0);
                }

                GuideSpinAnalysisAnimation();
            }

            if (intScorePage == 3 || intScorePage == 7)
            {
                btnNextAnalysis.Alpha = 0.5f;
            }
        }

        /// <summary>
        /// Previous moves back within each range: pages 1–3 go down toward 0, and pages above 4 go
        /// down toward 4. Page 0 and page 4 are the floors. Example: from 5, the page becomes 4 and
        /// Previous dims.
        /// </summary>
        private void analysisPreviousClick(object a, EventArgs b)
        {
            if ((intScorePage > 0 && intScorePage < 4) || intScorePage > 4)
            {
                AnalysisBACKOutAnimation();
                intScorePage--;
                btnNextAnalysis.Alpha = 1f;

                if (boolSoundOn)
                {
                    PlaySound(mediaButtonClick, 0.2f, 0);
                    PlaySound(mediaBackSound, 1f, 0);
                }

                GuideSpinAnalysisAnimation();
            }

            if (intScorePage == 0 || intScorePage == 4)
            {
                btnPreviousAnalysis.Alpha = 0.5f;
            }
        }

        /// <summary>
        /// PurchaseAdFreeAsync is not awaited here, so this handler returns once the call reaches
        /// its first await. goToStoreButtonClick awaits the same call.
        /// </summary>
        private void purchaseAdFreeClick(object a, EventArgs b)
        {
            PurchaseAdFreeAsync();
        }

        /// <summary>
        /// Acts only when a rewarded ad is loaded; otherwise the tap does nothing. The button text
        /// changes to "Loading..." before ShowRewarded is called. The shuffle layout then replaces
        /// the rewarded layout, and intCurrentLayout is set to 4, as buttonShuffleClick does.
        /// </summary>
        private void rewardedYesClick(object a, EventArgs b)
        {
            if (_rewardedAd != null)
            {
                if (boolSoundOn)
                {
                    PlaySound(mediaButtonClick, 0.2f, 0);
                    PlaySound(mediaBackSound, 1f, 0);
                }

                btnYes.Text = "Loading...";
                ShowRewarded();

                ShuffleLayout.Visibility = ViewStates.Visible;
                rewardedLayout.Visibility = ViewStates.Gone;
                intCurrentLayout = 4;
            }
        }

        /// <summary>
        /// Ad-free users get only the click sound. Otherwise StartRewarded runs, the rewarded
        /// layout replaces the shuffle layout with intCurrentLayout set to 11, and tfJulian is
        /// applied to six views.
        /// </summary>
        private void showRewardedOfferClick(object a, EventArgs b)
        {
            if (boolSoundOn)
            {
                PlaySound(mediaButtonClick, 0.1f, 0);
            }

            if (!boolAdFree)
            {
                StartRewarded();
                intCurrentLayout = 11;
                ShuffleLayout.Visibility = ViewStates.Gone;
                rewardedLayout.Visibility = ViewStates.Visible;

                // A chained assignment: every view on the left receives tfJulian.
                btnYes.Typeface = btnNo.Typeface = btnGoToStore.Typeface = title.Typeface = title1.Typeface = title2.Typeface = tfJulian;
            }
        }

        /// <summary>
        /// Taps are counted only while the score page is 3, and this handler never resets the count
        /// on a page change. The fifth counted tap resets the count and appends the raw stored test
        /// entries and practice entries to the scores text.
        /// </summary>
        private void analysisSubtitleClick(object a, EventArgs b)
        {
            if (intScorePage == 3)
            {
                intDeveloperTaps++;
            }

            if (intDeveloperTaps == 5)
            {
                intDeveloperTaps = 0;
                tboxAnalysisSubtitle.Text = "Debug mode";

                TextView tboxAllScores = FindViewById<TextView>(Resource.Id.AllScoresText);

                try
                {
                    Android.Content.ISharedPreferences testStats = Application.Context.GetSharedPreferences("TestStats", FileCreationMode.Private);
                    // With no saved data, GetString returns null and Split throws, which leads to
                    // the fallback text in the catch. If test data exists but practice data does
                    // not, the test lines stay in place and the fallback follows them.
                    string testRawData = testStats.GetString("TestRawData", null);
                    // Stored entries are separated by '~', and each one goes on its own line.
                    string[] testEntries = testRawData.Split('~');

                    tboxAllScores.Text += System.Environment.NewLine;

                    foreach (string entry in testEntries)
                    {
                        tboxAllScores.Text += entry + System.Environment.NewLine;
                    }

                    tboxAllScores.Text += System.Environment.NewLine;

                    Android.Content.ISharedPreferences practiceStats = Application.Context.GetSharedPreferences("PracticeStats", FileCreationMode.Private);
                    string practiceRawData = practiceStats.GetString("PracticeRawData", null);
                    string[] practiceEntries = practiceRawData.Split('~');

                    foreach (string entry in practiceEntries)
                    {
                        tboxAllScores.Text += entry + System.Environment.NewLine;
                    }
                }
                catch
                {
                    tboxAllScores.Text += "No saved score data found";
                }
            }
        }
                
        /// <summary>
        /// boolCameFromShuffle is set before the await, so it already holds true while the purchase
        /// flow runs. The shuffle layout returns only after PurchaseAdFreeAsync completes.
        /// </summary>
        private async void goToStoreButtonClick(object a, EventArgs b)
        {
            boolCameFromShuffle = true;
            await PurchaseAdFreeAsync();
            ShuffleLayout.Visibility = ViewStates.Visible;
            rewardedLayout.Visibility = ViewStates.Gone;
            intCurrentLayout = 4;
        }

        /// <summary>
        /// Fills the field with the stored username when one exists. The Save lambda captures s and
        /// reassigns it. Example: if the user clears the field and saves, "Anonymous" is stored. An
        /// error while saving shows a BonusPopupResult message instead of the success popup.
        /// </summary>
        private void changeNameButtonClick(object a, EventArgs b)
        {
            Android.Content.ISharedPreferences userData = Application.Context.GetSharedPreferences("UserData", FileCreationMode.Private);
            string s = userData.GetString("username", "");

            Android.App.AlertDialog.Builder alertbox = new Android.App.AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
            alertbox.SetTitle("Change Display Name");

            // The view is inflated with no root because the dialog hosts it through SetView.
            View bonusView = LayoutInflater.Inflate(Resource.Layout.popup_changeName, null);

            alertbox.SetMessage("Enter your name as you would like it to appear on the Leaderboards in future.");

            alertbox.SetView(bonusView);

            EditText et = bonusView.FindViewById<EditText>(Resource.Id.editTextName);
            if(s.Length > 0) { et.Text = s; }

            alertbox.SetPositiveButton("Save", (senderAlert, args) => {
                try
                {
                    s = et.Text;
                    if (s.Length < 1) { s = "Anonymous"; }

                    var e = userData.Edit();

                    e.PutString("username", s);
                    e.Commit();

                    ShowPopup("Success!", "Your display name has been updated.");
                }
                catch
                {
                    BonusPopupResult("Name could not be changed! If this keeps happening contact us at support@psychic-app.example", false);
                }
            });
            // Cancel does nothing extra, since AlertDialog buttons dismiss the dialog on their
            // own.
            alertbox.SetNegativeButton("Cancel", (senderAlert, args) =>
            {
                return;
            });
            Dialog dialog = alertbox.Create();
            dialog.Show();
        }

        /// <summary>
        /// Shows a three-button dialog: Facebook, email, and Cancel.
        /// </summary>
        private void contactTheDevelopers()
        {
            Android.App.AlertDialog.Builder alertbox = new Android.App.AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
            alertbox.SetTitle("Contact Us");

            alertbox.SetMessage("Please get in touch using one of the methods below. We respond to most messages within 24 hours - when using email please check your spam/junk folder.");

            alertbox.SetPositiveButton("Message us via Facebook", (senderAlert, args) => {
                visitFacebook();
            });
            alertbox.SetNegativeButton("Contact us via Email", (senderAlert, args) => {
                // ActionSend with the "message/rfc822" type offers apps that handle email
                // messages. The recipient, subject and body text are filled in before the chooser
                // opens.
                var i = new Intent(Intent.ActionSend);
                i.PutExtra(Intent.ExtraEmail, new string[] { "support@psychic-app.example" });
                i.PutExtra(Intent.ExtraSubject, "AYP Feedback");
                i.PutExtra(Intent.ExtraText, "Feedback for 'Are You Psychic' v4.8.2.3 on Android: ");
                i.SetType("message/rfc822");
                StartActivity(i);
            });
            alertbox.SetNeutralButton("Cancel", (senderAlert, args) => {
                return;
            });
            Dialog dialog = alertbox.Create();
            dialog.Show();
        }

        private void WatchVideoButtonClick(object Sender, EventArgs Args)
        {
            ShowRewarded();
        }

        /// <summary>
        /// The flag is flipped first, so MusicSettings applies the new state before saveOptions
        /// persists it.
        /// </summary>
        private void musicButtonClick(object a, EventArgs b)
        {
            boolMusicOn = !boolMusicOn;
            MusicSettings();

            saveOptions();
        }

        /// <summary>
        /// The click sound plays only when sound has just been turned on, so turning sound off is
        /// silent.
        /// </summary>
        private void soundButtonClick(object a, EventArgs b)
        {
            boolSoundOn = !boolSoundOn;

            if (boolSoundOn)
            {
                PlaySound(mediaButtonClick, 0.2f, 0);
                PlaySound(mediaBackSound, 1f, 0);
            }

            saveOptions();
        }                

        /// <summary>
        /// A 100 ms vibration gives feedback only when vibration has just been enabled.
        /// </summary>
        private void vibrationButtonClick(object a, EventArgs b)
        {
            boolVibrationOn = !boolVibrationOn;

            if (boolVibrationOn)
            {
                var vibrator = (Vibrator)ApplicationContext.GetSystemService(Context.VibratorService);
                vibrator.Vibrate(100);
            }

            saveOptions();
        }

        /// <summary>
        /// Flips the flag and persists it through saveOptions, the same as the other option
        /// toggles.
        /// </summary>
        private void hideResultButtonClick(object a, EventArgs b)
        {
            boolHideResult = !boolHideResult;

            saveOptions();
        }

        /// <summary>
        /// Flips the deck-order flag, then persists all options.
        /// </summary>
        private void deckOrderButtonClick(object a, EventArgs b)
        {
            boolRandomDeck = !boolRandomDeck;

            saveOptions();
        }

        private void shareButtonClick(object a, EventArgs b)
        {
            shareApp();
        }

        /// <summary>
        /// Leaves the rewarded offer: the shuffle layout is shown and the rewarded layout is
        /// hidden.
        /// </summary>
        private void ShuffleBACKClick(object a, EventArgs b)
        {
            if (boolSoundOn)
            {
                PlaySound(mediaButtonClick, 0.2f, 0);
                PlaySound(mediaBackSound, 1f, 0);
            }

            ShuffleLayout.Visibility = ViewStates.Visible;
            rewardedLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The online path needs both boolMultiplayerActive and a live connection. Otherwise a
        /// dialog opens. Its title and message start as "Server Offline" and are overwritten when
        /// the device has no connection. Example: the flag is true but the device is offline, so
        /// the dialog shows "Device Offline".
        /// </summary>
        private void buttonMultiPlayerModeClick(object a, EventArgs b)
        {
            if(boolMultiplayerActive && isInternetOn())
            {
                boolOnlineMultiplayer = true;

                try
                {
                    if (boolSoundOn)
                    {
                        PlaySound(mediaButtonClick, 0.2f, 0);
                        PlaySound(mediaBackSound, 1f, 0);
                    }

                    ChooseTestLayout.Visibility = ViewStates.Gone;
                    // Users who are not ad-free are reset to deck 0; ad-free users keep their
                    // selection.
                    if (!boolAdFree) { intDeckSelection = 0; }
                    boolPracticeRound = false;
                    boolMultiplayer = true;
                    multiplayerMode.Visibility = ViewStates.Gone;

                    LayoutOutAnimation(Resource.Id.main_button_layout_wrapper);

                    TransitionInitialLayout();
                    buttonChanger(0);
                    GuideSpinAnalysisAnimation();
                    CallInterstitial();
                }
                catch (Exception e)
                {
                    // Uses code 9, the same code as the offline multiplayer handler.
                    exceptionCatcher(e, 9);
                }
            }
            else
            {
                Android.App.AlertDialog.Builder alertbox = new Android.App.AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);

                alertbox.SetTitle("Server Offline");
                alertbox.SetMessage("Online Multiplayer is currently unavailable. Please try again later.");

                if (!isInternetOn())
                {
                    alertbox.SetMessage("Online Multiplayer is currently unavailable. You are not connected to the Internet.");
                    alertbox.SetTitle("Device Offline");
                }

                alertbox.SetNegativeButton("Close", (senderAlert, args) =>
                {
                    return;
                });
                Dialog dialog = alertbox.Create();
                dialog.Show();
            }
        }

        /// <summary>
        /// Runs the same sequence as the online path without the flag and connection checks.
        /// boolOnlineMultiplayer set to false tells the two modes apart.
        /// </summary>
        private void buttonOfflineMultiPlayerModeClick(object a, EventArgs b)
        {
            boolOnlineMultiplayer = false;

            try
            {
                if (boolSoundOn)
                {
                    PlaySound(mediaButtonClick, 0.2f, 0);
                    PlaySound(mediaBackSound, 1f, 0);
                }

                ChooseTestLayout.Visibility = ViewStates.Gone;
                if(!boolAdFree) { intDeckSelection = 0; }
                boolPracticeRound = false;
                boolMultiplayer = true;
                multiplayerMode.Visibility = ViewStates.Gone;

                LayoutOutAnimation(Resource.Id.main_button_layout_wrapper);

                TransitionInitialLayout();
                buttonChanger(0);
                GuideSpinAnalysisAnimation();
                CallInterstitial();
            }
            catch (Exception e)
            {
                exceptionCatcher(e, 9);
            }
        }

        /// <summary>
        /// Swaps the title box for the shuffle layout and starts the entry animations.
        /// intShuffleTime is reset to 0 each time this screen is entered, and intCurrentLayout is
        /// set to 4.
        /// </summary>
        private void buttonShuffleClick(object a, EventArgs b)
        {
            LinearLayout titleLayout = FindViewById<LinearLayout>(Resource.Id.welcome_screen_title_box);
            titleLayout.Visibility = ViewStates.Gone;

            ShuffleLayout.Visibility = ViewStates.Visible;

            BringInSubHeader();

            if (boolSoundOn)
            {
                PlaySound(mediaButtonClick, 0.2f, 0);
                PlaySound(mediaBackSound, 1f, 0);
            }

            TransitionExitAnimation();
            ShuffleInAnimation();
            intShuffleTime = 0;
            TitleAnimation();
            SpinLogoAnimation();

            intCurrentLayout = 4;
        }


        /// <summary>
        /// Applies tfJulian to the deck title and runs ConfigureCustomDeck. It then slides the deck
        /// details in and the title box out to the left.
        /// </summary>
        private void buttonCreateDeckClick(object a, EventArgs b)
        {
                PlaySound(mediaButtonClick, 0.2f, 0);
                PlaySound(mediaBackSound, 1f, 0);

                TextView tboxCustomDeckTitle = FindViewById<TextView>(Resource.Id.customDeckTitle);
                tboxCustomDeckTitle.Typeface = tfJulian;
                
                ConfigureCustomDeck();
                LayoutFadeInLeft(Resource.Id.custom_deck_details);
                LayoutFadeOutLeft(Resource.Id.welcome_screen_title_box);

        }
        /// <summary>
        /// Slot n (1–5) uploads into "TestDeck" at index n and targets the matching DeckImage view.
        /// </summary>
        private void DeckImage1Click(object Sender, EventArgs Args)
        {
            UploadImageAsync("TestDeck", 1, Resource.Id.DeckImage1);
        }

        private void DeckImage2Click(object Sender, EventArgs Args)
        {
            UploadImageAsync("TestDeck", 2, Resource.Id.DeckImage2);
        }

        private void DeckImage3Click(object Sender, EventArgs Args)
        {
            UploadImageAsync("TestDeck", 3, Resource.Id.DeckImage3);
        }

        private void DeckImage4Click(object Sender, EventArgs Args)
        {
            UploadImageAsync("TestDeck", 4, Resource.Id.DeckImage4);
        }

        private void DeckImage5Click(object Sender, EventArgs Args)
        {
            UploadImageAsync("TestDeck", 5, Resource.Id.DeckImage5);
        }

        private void saveTestDeckClick(object Sender, EventArgs Args)
        {
            // The custom deck is applied to the card images only when the deck passes validation.
            // Images 1 to 5 are loaded, onto the waves, star, square, circle and cross views.
            if(CheckCustomDeckValid( "TestDeck"))
            {
                LoadImageFile("TestDeck", 1, Resource.Id.waves);
                LoadImageFile("TestDeck", 2, Resource.Id.star);
                LoadImageFile("TestDeck", 3, Resource.Id.square);
                LoadImageFile("TestDeck", 4, Resource.Id.circle);
                LoadImageFile("TestDeck", 5, Resource.Id.cross);
                
                // Reached only when the deck is valid; an invalid deck leaves this handler with no
                // navigation and no toast.
                OnBackPressed();
                Toast.MakeText(Android.App.Application.Context, "Custom deck saved", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Uses the same "TestDeck" name as the upload, validation and load calls above.
        /// </summary>
        private void clearTestDeckClick(object a, EventArgs b)
        {
            ClearCustomDeck("TestDeck", true);
        }
    }
}
