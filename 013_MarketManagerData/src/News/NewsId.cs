/*
 * Holds the identifying fields of one news story, copied from one of three feed message types (a
 * news record, a search update or a story update) through matching constructors. Tag lists are
 * cleaned of empty entries on the way in. For news records, the provider codes are merged from
 * four code lists without duplicates. Identity is the story id alone: Equals, GetHashCode and both
 * operators compare nothing else, so two objects built from different messages about the same
 * story count as equal. A static factory builds a sentinel item with a fixed story id for showing
 * an internal error as news.
 */
using System;
using System.Collections.Generic;

using GALSATO.MarketServer.MSASubscriber;
using GALSATO.MarketServer.MSASubscriber.News;

using MarketManager.Core;

namespace MarketManager.Data.News
{
	/// <summary>
	/// Super type for news objects.
	/// </summary>
	public class NewsId
	{
		public enum NewsPriority
		{
			Alert = 0,
			High = 1,
			Normal = 2,
			Low = 3,
			UserDefined = 4
		}
		
		#region constructor
		internal NewsId() {}

		internal NewsId(NewsRecord newsRecord)
		{
			storyId = newsRecord.Id;
			timeStamp = newsRecord.Date;
			provider = newsRecord.Provider;
			headline = newsRecord.Headline;
			// The feed's numeric priority is cast directly, so 0 to 4 map to Alert through
			// UserDefined, and any other number yields an unnamed enum value without an error.
			priority = (NewsPriority)newsRecord.Priority;
			language = newsRecord.Language;
			categories = GetCorrectedArray(newsRecord.Topics);
			references = GetCorrectedArray(newsRecord.Isins);
			providerCodes = GetProviderCodes(newsRecord);
		}

		/// <summary>
		/// Unlike the news record constructor, this one and the story update constructor leave
		/// providerCodes unset, so ProviderCodes returns null for objects built from them.
		/// </summary>
		internal NewsId(MSANewsSearchUpdate newsSearchUpdate)
		{
			storyId = newsSearchUpdate.StoryID;
			timeStamp = newsSearchUpdate.TimeStamp;
			provider = newsSearchUpdate.Provider;
			headline = newsSearchUpdate.Headline;
			priority = (NewsPriority)newsSearchUpdate.Priority;
			language = newsSearchUpdate.Language;
			categories = GetCorrectedArray(newsSearchUpdate.CategoryList);
			references = GetCorrectedArray(newsSearchUpdate.ReferenceList);
		}

		protected NewsId(MSANewsStoryUpdate newsStoryUpdate)
		{
			storyId = newsStoryUpdate.StoryID;
			timeStamp = newsStoryUpdate.TimeStamp;
			provider = newsStoryUpdate.Provider;
			headline = newsStoryUpdate.Headline;
			priority = (NewsPriority)newsStoryUpdate.Priority;
			language = newsStoryUpdate.Language;
			categories = GetCorrectedArray(newsStoryUpdate.CategoryList);
			references = GetCorrectedArray(newsStoryUpdate.ReferenceList);
		}
		#endregion

		#region public properies
		public string StoryId {
			get {
				return storyId;
			}
		}
		
		public DateTime TimeStamp {
			get {
				return timeStamp;
			}
		}
		
		/// <summary>
		/// Trimmed on every read; the stored field keeps any surrounding whitespace.
		/// </summary>
		public string Provider {
			get {
				return provider.Trim();
			}
		}
		
		public string Headline {
			get {
				return headline.Trim();
			}
		}
		
		public NewsPriority Priority {
			get {
				return priority;
			}
		}
		
		public string[] Categories {
			get {
				return categories;
			}
		}
		
		public string[] References {
			get {
				return references;
			}
		}
		
		public string Language {
			get {
				return language;
			}
		}

		public string[] ProviderCodes {
			get {
				return providerCodes;
			}
		}
		#endregion
		
		#region internal methods
		internal static string[] ProviderCodeFieldsRequest =
			new string[] { "providercode" };


		internal const string INTERNAL_ERROR_MESSAGE_STORY_ID = "MMF_INTERNAL_ERROR_MESSAGE_STORY_ID";
		/// <summary>
		/// Uses the fixed INTERNAL_ERROR_MESSAGE_STORY_ID, so every such item equals every other
		/// under the story id comparison; Language stays null and both texts come from the
		/// translation table.
		/// </summary>
		internal static NewsId GetErrorMessageNewsId()
		{
			return new NewsId() {
				storyId = INTERNAL_ERROR_MESSAGE_STORY_ID,
				timeStamp = DateTime.Now,
				provider = AppUtils.Translations["MMF_ERROR_PROVIDER"],
				headline = AppUtils.Translations["MMF_INTERNAL_ERROR_MESSAGE_HEADLINE"],
				priority = NewsPriority.High,
				categories = new string[] {},
				references = new string[] {},
				providerCodes = new string[] {}
			};
		}
		#endregion

		#region private methods
		/// <summary>
		/// Copies items in order, dropping null and empty strings; a null sequence gives an empty
		/// array rather than null.
		/// </summary>
		private static string[] GetCorrectedArray(IEnumerable<string> items)
		{
			if(items != null) {
				List<string> correctedArray = new List<string>();

				foreach(string item in items) {
					if(!string.IsNullOrEmpty(item)) {
						correctedArray.Add(item);
					}
				}

				return correctedArray.ToArray();
			}
			return new string[] { };
		}

		private static string[] GetCorrectedArray(string[] array)
		{
			if(array != null) {
				var correctedArray = new List<string>(array);
				// Walking backwards keeps array[i] and correctedArray[i] on the same element,
				// since a removal only shifts later entries; only exact empty strings are removed
				// and null entries stay. Example: {"a","","b"} gives {"a","b"}.
				for(int i = correctedArray.Count-1; i >= 0; --i) {
					if(array[i] == "") {
						correctedArray.RemoveAt(i);
					}
				}
				return correctedArray.ToArray();
			}
			return new string[] { };
		}

		private static void ReadProviderCodes(List<string> allCodes, IEnumerable<string> codes)
		{
			foreach(string code in codes) {
				if(!string.IsNullOrEmpty(code) && !allCodes.Contains(code)) {
					allCodes.Add(code);
				}
			}
		}

		/// <summary>
		/// Merges the four code lists in this order, keeping the first occurrence of each code and
		/// skipping empties; e.g. Categories {"X",""} and Sectors {"X","Y"} give {"X","Y"}.
		/// </summary>
		private static string[] GetProviderCodes(NewsRecord newsRecord)
		{
			List<string> providerCodes = new List<string>();
			ReadProviderCodes(providerCodes, newsRecord.Categories);
			ReadProviderCodes(providerCodes, newsRecord.Sectors);
			ReadProviderCodes(providerCodes, newsRecord.Countries);
			ReadProviderCodes(providerCodes, newsRecord.FixedPageCodes);
			return providerCodes.ToArray();
		}
		#endregion
		
		#region Object members
		public override int GetHashCode()
		{
			return storyId.GetHashCode();
		}
		
		/// <summary>
		/// Two NewsIds count as equal when their story ids match; other fields
		/// are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj is NewsId) {
				return string.Equals(this.storyId, ((NewsId)obj).storyId);
			}
			return base.Equals(obj);
		}
		#endregion
		
		#region operators
		public static bool operator ==(NewsId lhs, NewsId rhs)
		{
			// The static object.Equals avoids calling this operator recursively; the test is true
			// only when that side is null, and the result is then true only when both sides are
			// null.
			if(object.Equals(lhs, null) || object.Equals(rhs, null)) {
				return object.Equals(lhs, rhs);
			}
			return lhs.Equals(rhs);
		}
		
		public static bool operator !=(NewsId lhs, NewsId rhs)
		{
			if(object.Equals(lhs, null) || object.Equals(rhs, null)) {
				return !object.Equals(lhs, rhs);
			}
			return !lhs.Equals(rhs);
		}
		#endregion
		
		#region member data
		protected string storyId;
		protected DateTime timeStamp;
		protected string provider;
		protected string headline;
		protected NewsPriority priority;
		private string language;
		protected string[] categories;
		protected string[] references;
		protected string[] providerCodes;
		#endregion
	}
}
