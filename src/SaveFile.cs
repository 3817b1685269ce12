/*
 * Mirrors the user's progress between fields and the SaveFile shared preferences: the constructor
 * reads every field, getting null, 0 or false when a key is absent, and Save writes every field
 * back under a key equal to its name. Changes last only once Save runs. A field added to one side
 * needs the same key and type on the other, or it reads back as its default or fails with a
 * ClassCastException.
 */
using System.Globalization;
using Android.Content;

namespace AYP
{
    //The user's saved data, kept in the "SaveFile" shared preferences
    public class SaveFile
    {
        public string strUserName;
        public int intRewardTokens;
        public int intPracticeCompletes;
        public int intResultsFinished;
        public bool boolCurrentPowerUser;
        public int intRewardReBeginnerIndex;
        public int intRewardReIntermediateIndex;
        public int intRewardReAdvancedIndex;
        public int intRewardReExpertIndex;
        public int intRewardReProfessionalIndex;
        public int intPracticeGames;
        public double doubleRRRatingCurrent;

        public SaveFile()
        {
            var prefs = Prefs();
            // A missing name stays null, and doWriteAsync in MainViewModel sends nothing while it
            // is null or empty.
            strUserName = prefs.GetString("strUserName", null);
            intRewardTokens = prefs.GetInt("intRewardTokens", 0);
            intPracticeCompletes = prefs.GetInt("intPracticeCompletes", 0);
            intResultsFinished = prefs.GetInt("intResultsFinished", 0);
            boolCurrentPowerUser = prefs.GetBoolean("boolCurrentPowerUser", false);
            intRewardReBeginnerIndex = prefs.GetInt("intRewardReBeginnerIndex", 0);
            intRewardReIntermediateIndex = prefs.GetInt("intRewardReIntermediateIndex", 0);
            intRewardReAdvancedIndex = prefs.GetInt("intRewardReAdvancedIndex", 0);
            intRewardReExpertIndex = prefs.GetInt("intRewardReExpertIndex", 0);
            intRewardReProfessionalIndex = prefs.GetInt("intRewardReProfessionalIndex", 0);
            intPracticeGames = prefs.GetInt("intPracticeGames", 0);
            //prefs hold no doubles, so the rating is kept as a string
            doubleRRRatingCurrent = double.Parse(prefs.GetString("doubleRRRatingCurrent", "0"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Needs Application.Context to be set; each call opens the same private preference file.
        /// </summary>
        public static ISharedPreferences Prefs()
        {
            return Android.App.Application.Context.GetSharedPreferences("SaveFile", FileCreationMode.Private);
        }

        public void Save()
        {
            var editor = Prefs().Edit();
            // Android treats a null string as removing the key, so a null name reads back as null.
            editor.PutString("strUserName", strUserName);
            editor.PutInt("intRewardTokens", intRewardTokens);
            editor.PutInt("intPracticeCompletes", intPracticeCompletes);
            editor.PutInt("intResultsFinished", intResultsFinished);
            editor.PutBoolean("boolCurrentPowerUser", boolCurrentPowerUser);
            editor.PutInt("intRewardReBeginnerIndex", intRewardReBeginnerIndex);
            editor.PutInt("intRewardReIntermediateIndex", intRewardReIntermediateIndex);
            editor.PutInt("intRewardReAdvancedIndex", intRewardReAdvancedIndex);
            editor.PutInt("intRewardReExpertIndex", intRewardReExpertIndex);
            editor.PutInt("intRewardReProfessionalIndex", intRewardReProfessionalIndex);
            editor.PutInt("intPracticeGames", intPracticeGames);
            // InvariantCulture matches the parse in the constructor, so 1234.5 is stored as
            // "1234.5" even where the locale uses a decimal comma.
            editor.PutString("doubleRRRatingCurrent", doubleRRRatingCurrent.ToString(CultureInfo.InvariantCulture));
            // Commit writes to storage before it returns, blocking the caller until then.
            editor.Commit();
        }
    }
}
