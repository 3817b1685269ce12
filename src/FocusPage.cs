/*
 * Fills the focus page's title and body from two parallel arrays, both indexed by
 * MainActivity.intExerciseSelection, which must be set before the activity starts: 1 gives "Focus
 * Exercise" with the second text, and any value outside 0..2 throws an IndexOutOfRangeException in
 * OnCreate.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace Android_AYP2
{
    //Shows the exercise chosen in MainActivity.intExerciseSelection
    [Activity(Label = "Focus")]
    public class FocusPage : Activity
    {
        /// <summary>
        /// Order must match strExerciseTexts entry for entry.
        /// </summary>
        public static string[] strExerciseNames = { "Calm", "Focus", "Mindfulness" };

        static string[] strExerciseTexts =
        {
            "Sit comfortably. Breathe in slowly for four counts, hold for four, then breathe out for four. Repeat until your mind feels still.",
            "Picture one card image and hold it in your mind. When other thoughts come, let them pass and return to the image.",
            "Notice five things you can see, four you can hear and three you can feel. Stay with the present moment before your next test."
        };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.focus_page);

            int i = MainActivity.intExerciseSelection;

            FindViewById<TextView>(Resource.Id.tboxExerciseTitle).Text = strExerciseNames[i] + " Exercise";
            FindViewById<TextView>(Resource.Id.tboxExerciseText).Text = strExerciseTexts[i];
        }
    }
}
