/*
 * Links the user data in MainActivity.file to Firebase: an anonymous sign-in, and a write of the
 * saved fields under users/{name}.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Database;

namespace Android_AYP2
{
    public class MainViewModel
    {
        //signs in to Firebase; null when the sign-in fails
        public FirebaseUser signInFirebase()
        {
            try
            {
                // Blocks the calling thread until sign-in ends; Result wraps a failure in an
                // AggregateException, which the catch turns into null.
                return FirebaseAuth.Instance.SignInAnonymouslyAsync().Result.User;
            }
            catch
            {
                return null;
            }
        }

        //writes the user's record under users/{name}
        public Task doWriteAsync()
        {
            var file = MainActivity.file;
            // With no name there is no key to write under, so nothing is sent and an already
            // finished task is returned.
            if (string.IsNullOrEmpty(file.strUserName))
            {
                return Task.CompletedTask;
            }

            var record = new Dictionary<string, object>
            {
                { "intRewardTokens", file.intRewardTokens },
                { "intPracticeCompletes", file.intPracticeCompletes },
                { "intResultsFinished", file.intResultsFinished },
                { "boolCurrentPowerUser", file.boolCurrentPowerUser },
                { "intRewardReBeginnerIndex", file.intRewardReBeginnerIndex },
                { "intRewardReIntermediateIndex", file.intRewardReIntermediateIndex },
                { "intRewardReAdvancedIndex", file.intRewardReAdvancedIndex },
                { "intRewardReExpertIndex", file.intRewardReExpertIndex },
                { "intRewardReProfessionalIndex", file.intRewardReProfessionalIndex },
                { "intPracticeGames", file.intPracticeGames },
                { "doubleRRRatingCurrent", file.doubleRRRatingCurrent }
            };
            // SetValue replaces the whole users/{name} node with these eleven fields, named with
            // the same keys as SaveFile's preferences.
            return FirebaseDatabase.Instance.GetReference("users").Child(file.strUserName).SetValue(record);
        }
    }
}
