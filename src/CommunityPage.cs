/*
 * Shows the posts stored under the feedback node of the Firebase database in one text view.
 * OnCreate sets the layout and finds the view before it asks for a single read, because
 * OnDataChange and OnCancelled write straight into that view when the answer arrives.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using Firebase.Database;

namespace Android_AYP2
{
    //Lists the community's feedback posts, newest first
    [Activity(Label = "Community Hub")]
    public class CommunityPage : Activity, IValueEventListener
    {
        TextView tboxCommunityPosts;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.community_page);

            tboxCommunityPosts = FindViewById<TextView>(Resource.Id.tboxCommunityPosts);
            FirebaseDatabase.Instance.GetReference("feedback").AddListenerForSingleValueEvent(this);
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            //push keys are time ordered, so the last child is the newest
            List<string> posts = new List<string>();
            foreach (DataSnapshot post in snapshot.Children)
            {
                if (!post.HasChild("text")) { continue; }
                // Inserting at index 0 reverses the child order, so children A, B, C print as C,
                // B, A; a child with no text is skipped.
                posts.Insert(0, post.Child("user").Value + " (" + post.Child("date").Value + "):" + System.Environment.NewLine + post.Child("text").Value);
            }

            // Posts are split by one blank line.
            tboxCommunityPosts.Text = posts.Count == 0 ? "No posts yet." : string.Join(System.Environment.NewLine + System.Environment.NewLine, posts);
        }

        public void OnCancelled(DatabaseError error)
        {
            tboxCommunityPosts.Text = "Posts could not be loaded. Please try again later.";
        }
    }
}
