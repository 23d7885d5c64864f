// Stand-in for the Facebook SDK and the game's Facebook login-and-share handler: nothing is sent;
// the login and each share post are recorded for a host to read.
using System.Collections.Generic;

namespace Facebook
{
	/// <summary>The SDK's session: whether the player logged in, and the posts shared.</summary>
	public static class FB
	{
		public static bool IsLoggedIn { get; internal set; }
		public static readonly List<string> SharedPosts = new List<string>();
	}
}

public class FacebookHandler
{
	static FacebookHandler instance;
	public static FacebookHandler GetInstance() { return instance ?? (instance = new FacebookHandler()); }

	/// <summary>Logs in, then shares one post.</summary>
	public void LoginFacebookAndShare()
	{
		Facebook.FB.IsLoggedIn = true;
		Facebook.FB.SharedPosts.Add("share");
	}
}
