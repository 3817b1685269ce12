// Stand-in for Xamarin.Firebase.Auth: anonymous sign-in, the user kept in {DataFolder}/firebase/user.txt.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Firebase.Auth;

public class FirebaseAuth
{
    public static FirebaseAuth Instance { get; } = new FirebaseAuth();
    static string UserFile => Path.Combine(Android.Host.Device.DataFolder, "firebase", "user.txt");
    public FirebaseUser CurrentUser => File.Exists(UserFile) ? new FirebaseUser { Uid = File.ReadAllText(UserFile) } : null;

    public Task<IAuthResult> SignInAnonymouslyAsync()
    {
        if (CurrentUser == null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(UserFile));
            File.WriteAllText(UserFile, Guid.NewGuid().ToString("N").Substring(0, 28));
        }
        // The task is already complete on return and no server is reached, unlike Firebase's
        // anonymous sign-in.
        return Task.FromResult<IAuthResult>(new AuthResult { User = CurrentUser });
    }

    class AuthResult : IAuthResult { public FirebaseUser User { get; set; } }
}

public interface IAuthResult { FirebaseUser User { get; } }

public class FirebaseUser { public string Uid { get; set; } }
