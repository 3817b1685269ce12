// Stands in for the Resource constants Xamarin.Android generates from Resources/ at build time.
namespace Android_AYP2
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int newLogo = 0x7f080001;
        }
        public partial class Id
        {
            public const int AllScoresText = 0x7f0a0001;
            public const int AnalysisLayout = 0x7f0a0002;
            public const int BGphoto = 0x7f0a0003;
            public const int CentralLayout = 0x7f0a0004;
            public const int ChooseExerciseLayout = 0x7f0a0005;
            public const int ChooseTestLayout = 0x7f0a0006;
            public const int DeckImage1 = 0x7f0a0007;
            public const int DeckImage2 = 0x7f0a0008;
            public const int DeckImage3 = 0x7f0a0009;
            public const int DeckImage4 = 0x7f0a000a;
            public const int DeckImage5 = 0x7f0a000b;
            public const int DefeatableText = 0x7f0a000c;
            public const int FocusLayout = 0x7f0a000d;
            public const int GuideNextLayout = 0x7f0a000e;
            public const int HitsLeaderboard = 0x7f0a000f;
            public const int LayoutOfficialText = 0x7f0a0010;
            public const int LayoutOfficialText2 = 0x7f0a0011;
            public const int LayoutOfficialText3 = 0x7f0a0012;
            public const int LeaderboardText = 0x7f0a0013;
            public const int NamesLeaderboard = 0x7f0a0014;
            public const int OpenWeb = 0x7f0a0015;
            public const int OptionLayout = 0x7f0a0016;
            public const int PracticeSelectionLayout = 0x7f0a0017;
            public const int ReviewLayout = 0x7f0a0018;
            public const int ShuffleLayout = 0x7f0a0019;
            public const int TestSelection = 0x7f0a001a;
            public const int ToggleHideResult = 0x7f0a001b;
            public const int ToggleMusic = 0x7f0a001c;
            public const int ToggleRandomDeck = 0x7f0a001d;
            public const int ToggleSound = 0x7f0a001e;
            public const int ToggleVibration = 0x7f0a001f;
            public const int adView = 0x7f0a0020;
            public const int analysisGuideImg = 0x7f0a0021;
            public const int analysisLayout = 0x7f0a0022;
            public const int analysisNextCard = 0x7f0a0023;
            public const int btnBack = 0x7f0a0024;
            public const int btnChangeName = 0x7f0a008d;
            public const int btnChooseCalm = 0x7f0a0025;
            public const int btnChooseExercise = 0x7f0a0026;
            public const int btnChooseFocus = 0x7f0a0027;
            public const int btnChooseMindfulness = 0x7f0a0028;
            public const int btnClearDeck = 0x7f0a0029;
            public const int btnCommunityHub = 0x7f0a002a;
            public const int btnContact = 0x7f0a002b;
            public const int btnCreateDeck = 0x7f0a002c;
            public const int btnDone = 0x7f0a002d;
            public const int btnFeedback = 0x7f0a002e;
            public const int btnFocus = 0x7f0a002f;
            public const int btnGetPMG = 0x7f0a0030;
            public const int btnGetRR = 0x7f0a0031;
            public const int btnGoToStore = 0x7f0a0032;
            public const int btnGuideNext = 0x7f0a0033;
            public const int btnLeaderBoard = 0x7f0a0034;
            public const int btnNextAnalysis = 0x7f0a0035;
            public const int btnNextQuestion = 0x7f0a0036;
            public const int btnNo = 0x7f0a0037;
            public const int btnOfflineMulti = 0x7f0a0038;
            public const int btnOnlineMulti = 0x7f0a0039;
            public const int btnOptions = 0x7f0a003a;
            public const int btnPractice = 0x7f0a003b;
            public const int btnPracticeNumberDown = 0x7f0a003c;
            public const int btnPracticeNumberUp = 0x7f0a003d;
            public const int btnPracticeTimeDown = 0x7f0a003e;
            public const int btnPracticeTimeUp = 0x7f0a003f;
            public const int btnPreviousAnalysis = 0x7f0a0040;
            public const int btnPrivacyPolicy = 0x7f0a0041;
            public const int btnPurchase = 0x7f0a0042;
            public const int btnRemoveAds = 0x7f0a0043;
            public const int btnResetScore = 0x7f0a0044;
            public const int btnRewarded = 0x7f0a0045;
            public const int btnRewardedOffer = 0x7f0a0046;
            public const int btnSaveDeck = 0x7f0a0047;
            public const int btnScores = 0x7f0a0048;
            public const int btnShuffle = 0x7f0a0049;
            public const int btnStart = 0x7f0a004a;
            public const int btnStartMultiplayer = 0x7f0a004b;
            public const int btnStartOfficial = 0x7f0a004c;
            public const int btnStartPractice = 0x7f0a004d;
            public const int btnUpdateName = 0x7f0a004e;
            public const int btnWeb = 0x7f0a004f;
            public const int btnYes = 0x7f0a0050;
            public const int btnYoo = 0x7f0a0051;
            public const int captionGroup = 0x7f0a0052;
            public const int circle = 0x7f0a008e;
            public const int cross = 0x7f0a008f;
            public const int customDeckTitle = 0x7f0a0053;
            public const int custom_deck_details = 0x7f0a0054;
            public const int editTextName = 0x7f0a0055;
            public const int imageShare = 0x7f0a0056;
            public const int img1 = 0x7f0a0057;
            public const int img2 = 0x7f0a0058;
            public const int img3 = 0x7f0a0059;
            public const int img4 = 0x7f0a005a;
            public const int img5 = 0x7f0a005b;
            public const int imgGuide = 0x7f0a005c;
            public const int imgShare = 0x7f0a005d;
            public const int lblAdFree = 0x7f0a005e;
            public const int lblHowTo = 0x7f0a005f;
            public const int lblOnlyChooseOne = 0x7f0a0060;
            public const int main_button_layout_wrapper = 0x7f0a0061;
            public const int multiplayerMode = 0x7f0a0062;
            public const int num_results_save = 0x7f0a0063;
            public const int practiceSelectionLayout = 0x7f0a0064;
            public const int rewardedLayout = 0x7f0a0065;
            public const int shuffleLayout = 0x7f0a0066;
            public const int square = 0x7f0a0067;
            public const int star = 0x7f0a0068;
            public const int svButtonGroup = 0x7f0a0069;
            public const int svCaptionText = 0x7f0a006a;
            public const int svMorseText = 0x7f0a006b;
            public const int tboxAnalysisHits = 0x7f0a006c;
            public const int tboxAnalysisSubtitle = 0x7f0a006d;
            public const int tboxAnalysisTitle = 0x7f0a006e;
            public const int tboxCommunityPosts = 0x7f0a006f;
            public const int tboxExerciseText = 0x7f0a0070;
            public const int tboxExerciseTitle = 0x7f0a0071;
            public const int tboxGuideText = 0x7f0a0072;
            public const int tboxGuideTitle = 0x7f0a0073;
            public const int tboxNumberCards = 0x7f0a0074;
            public const int tboxPracticeCardNumber = 0x7f0a0075;
            public const int tboxPracticeSecondsText = 0x7f0a0076;
            public const int tboxStudyGoal = 0x7f0a0077;
            public const int tboxStudyGoalInitial = 0x7f0a0078;
            public const int tboxSubOfficial = 0x7f0a0079;
            public const int tboxSubPractice = 0x7f0a007a;
            public const int tboxSubtitle = 0x7f0a007b;
            public const int tboxTimeLimit = 0x7f0a007c;
            public const int tboxTitle = 0x7f0a007d;
            public const int tboxVersion = 0x7f0a007e;
            public const int testSelection = 0x7f0a007f;
            public const int title = 0x7f0a0080;
            public const int title1 = 0x7f0a0081;
            public const int title2 = 0x7f0a0082;
            public const int toggleHideResult = 0x7f0a0083;
            public const int toggleMusic = 0x7f0a0084;
            public const int toggleRandomDeck = 0x7f0a0085;
            public const int toggleSound = 0x7f0a0086;
            public const int toggleVibration = 0x7f0a0087;
            public const int tvSlogan = 0x7f0a0088;
            public const int tvTitle = 0x7f0a0089;
            public const int waves = 0x7f0a008a;
            public const int welcome_screen_title_box = 0x7f0a008b;
            public const int yooLayout = 0x7f0a008c;
        }
        public partial class Layout
        {
            public const int Main = 0x7f0d0001;
            public const int community_page = 0x7f0d0002;
            public const int defeatable_popup = 0x7f0d0003;
            public const int focus_page = 0x7f0d0004;
            public const int popup_changeName = 0x7f0d0005;
            public const int popup_leaderboard = 0x7f0d0006;
        }
        public partial class Raw
        {
            public const int back_sound = 0x7f110001;
            public const int background_song = 0x7f110002;
            public const int button_click = 0x7f110003;
            public const int home_theme = 0x7f110004;
            public const int pop = 0x7f110005;
            public const int test_music = 0x7f110006;
        }
        public partial class Style
        {
            public const int AlertDialogTheme = 0x7f130001;
            public const int MyTheme_Splash = 0x7f130002;
            public const int ThemeOverlay_AppCompat_Dialog_Alert = 0x7f130003;
        }
    }
}
