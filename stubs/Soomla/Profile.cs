// Stand-in for Soomla Profile (social sign-in): reports initialized and is never logged in; login and contacts fail.
using System;
using System.Collections.Generic;

namespace Soomla.Profile
{
	public enum Provider
	{
		FACEBOOK,
		GOOGLE,
	}

	/// <summary>
	/// The profile's events. The stand-in never raises OnLoginFinished, OnLoginCancelled,
	/// OnLogoutFailed or OnGetContactsFinished.
	/// </summary>
	public static class ProfileEvents
	{
		public static Action OnSoomlaProfileInitialized = delegate { };
		public static Action<Provider, bool, string> OnLoginStarted = delegate { };
		public static Action<Provider, bool, string> OnLoginCancelled = delegate { };
		public static Action<UserProfile, bool, string> OnLoginFinished = delegate { };
		public static Action<Provider, string, bool, string> OnLoginFailed = delegate { };
		public static Action<Provider> OnLogoutStarted = delegate { };
		public static Action<Provider> OnLogoutFinished = delegate { };
		public static Action<Provider, string> OnLogoutFailed = delegate { };
		public static Action<Provider, bool, string> OnGetContactsStarted = delegate { };
		public static Action<Provider, SocialPageData<UserProfile>, string> OnGetContactsFinished = delegate { };
		public static Action<Provider, string, bool, string> OnGetContactsFailed = delegate { };
	}

	public static class SoomlaProfile
	{
		const string NotSignedIn = "Sign-in is not available.";

		public static void Initialize()
		{
			ProfileEvents.OnSoomlaProfileInitialized();
		}

		/// <summary>Starts a user login and fails it; no provider is ever logged in.</summary>
		public static void Login(Provider provider, string payload = "", object reward = null)
		{
			ProfileEvents.OnLoginStarted(provider, false, payload);
			ProfileEvents.OnLoginFailed(provider, NotSignedIn, false, payload);
		}

		/// <summary>Logging out of a provider that is not logged in always finishes.</summary>
		public static void Logout(Provider provider)
		{
			ProfileEvents.OnLogoutStarted(provider);
			ProfileEvents.OnLogoutFinished(provider);
		}

		public static bool IsLoggedIn(Provider provider)
		{
			return false;
		}

		/// <summary>Null: no profile is ever stored.</summary>
		public static UserProfile GetStoredUserProfile(Provider provider)
		{
			return null;
		}

		public static void GetContacts(Provider provider, bool fromStart, string payload = "")
		{
			ProfileEvents.OnGetContactsStarted(provider, fromStart, payload);
			ProfileEvents.OnGetContactsFailed(provider, NotSignedIn, fromStart, payload);
		}
	}

	public class UserProfile
	{
		public string ProfileId { get; private set; }
		public string Email { get; private set; }
	}

	/// <summary>One page of a provider's list.</summary>
	public class SocialPageData<T>
	{
		public List<T> PageData;
		public bool HasMore;
	}
}
