// Stand-in for Soomla Profile (social sign-in): signs in on this machine. Login finishes with a profile whose id and email are made from the device id and the provider; it stays signed in (kept in PlayerPrefs) until Logout; contacts finish with one page of the ids that the PlayerPrefs key soomla.profile.contacts.<PROVIDER> lists, comma-separated (none set, an empty page).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
	public enum Provider
	{
		FACEBOOK,
		GOOGLE,
	}

	/// <summary>
	/// The profile's events. The stand-in never raises OnLoginCancelled, OnLoginFailed,
	/// OnLogoutFailed or OnGetContactsFailed.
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
		public static void Initialize()
		{
			ProfileEvents.OnSoomlaProfileInitialized();
		}

		/// <summary>A user login that always finishes: the provider is signed in from now on.</summary>
		public static void Login(Provider provider, string payload = "", object reward = null)
		{
			ProfileEvents.OnLoginStarted(provider, false, payload);
			PlayerPrefs.SetString(LoggedInKey(provider), "1");
			ProfileEvents.OnLoginFinished(GetStoredUserProfile(provider), false, payload);
		}

		public static void Logout(Provider provider)
		{
			ProfileEvents.OnLogoutStarted(provider);
			PlayerPrefs.SetString(LoggedInKey(provider), "");
			ProfileEvents.OnLogoutFinished(provider);
		}

		public static bool IsLoggedIn(Provider provider)
		{
			return PlayerPrefs.GetString(LoggedInKey(provider), "") == "1";
		}

		/// <summary>
		/// The signed-in profile, or null. Its id is a number, as the providers' ids are: a hash of
		/// the device id and the provider (FNV-1a, 64 bits), kept below 10^15.
		/// </summary>
		public static UserProfile GetStoredUserProfile(Provider provider)
		{
			if (!IsLoggedIn(provider))
				return null;
			ulong hash = 14695981039346656037UL;
			foreach (char c in SystemInfo.deviceUniqueIdentifier + "/" + provider)
			{
				hash = (hash ^ c) * 1099511628211UL;
			}
			string id = (hash % 1000000000000000UL).ToString();
			return new UserProfile(id, id + "@" + provider.ToString().ToLowerInvariant() + ".invalid");
		}

		/// <summary>
		/// One page of the contacts that the player's settings list: the ids in the PlayerPrefs key
		/// soomla.profile.contacts.PROVIDER, comma-separated; none set, an empty page.
		/// </summary>
		public static void GetContacts(Provider provider, bool fromStart, string payload = "")
		{
			ProfileEvents.OnGetContactsStarted(provider, fromStart, payload);
			var contacts = new List<UserProfile>();
			foreach (string id in PlayerPrefs.GetString("soomla.profile.contacts." + provider, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				contacts.Add(new UserProfile(id, ""));
			}
			ProfileEvents.OnGetContactsFinished(provider, new SocialPageData<UserProfile> { PageData = contacts, HasMore = false }, payload);
		}

		static string LoggedInKey(Provider provider)
		{
			return "soomla.profile.loggedin." + provider;
		}
	}

	public class UserProfile
	{
		public string ProfileId { get; private set; }
		public string Email { get; private set; }

		public UserProfile(string profileId, string email)
		{
			ProfileId = profileId;
			Email = email;
		}
	}

	/// <summary>One page of a provider's list.</summary>
	public class SocialPageData<T>
	{
		public List<T> PageData;
		public bool HasMore;
	}
}
