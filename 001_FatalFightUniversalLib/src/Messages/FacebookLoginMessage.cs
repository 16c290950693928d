/*
 * A progress-changing request carrying a platform id and token, name, email, bio, gender and image
 * URL strings, language and country codes, and an array of friend ids.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class FacebookLoginMessage : ModifyProgressRequest
	{
		public string PlatformId{get;set;}

		public string Token{get;set;}
		public string FirstName{get;set;}
		public string LastName{get;set;}
		public string Email{get;set;}
		public string Bio{get;set;}
		public string Gender{get;set;}
		public string ImageUrl {get;set;}

		public string Language{get;set;}//User language
		public string CountryCode { get; set; }//User country

		public string[] FriendsIds{get;set;}
	}
}
