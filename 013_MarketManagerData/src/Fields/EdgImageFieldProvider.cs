/*
 * Publishes three fields per instrument: an image URL fetched over the XML interface, the local
 * file that image is downloaded to, and a top score copied from one of five risk-class fields
 * chosen by a class field. Image requests follow one path: ProcessRequests batches them into one
 * XML interface call, XmlInterfaceSucceeded writes the URLs to the cache, and DownloadImages
 * fetches each file. Each download then reports through DownloadCompleted. Top-score requests
 * instead subscribe the class and risk fields through a FieldsConsumer, whose cache callback
 * derives the score. While request processing is suspended, requests are queued and replayed in
 * one batch when processing resumes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using GALSATO.MarketServer.Core;
using MarketManager.Core;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Fields;

namespace MarketManager.Data.Fields
{
	internal class EdgImageFieldProvider : FieldProviderByField
	{
		/// <summary>
		/// The URL and local-image fields share one XML interface request; the local-image field is
		/// only filled after the download for that URL completes.
		/// </summary>
		public const string FieldIdImageUrl = "106001";
		public const string FieldIdLocalImage = "106002";
		public const string FieldIdTopScore = "106010";
		/// <summary>
		/// The risk-class field ids are this base plus 1 to 5, giving "1284" to "1288"; the class
		/// field's value selects one of them.
		/// </summary>
		const string fieldIdTopClass = "1289";
		const int fieldIdRiskClassBase = 1283;
		FieldsConsumer fields;
		DataCore dataCore;
		/// <summary>
		/// Holds the instrument of the most recent top-score request, which the FieldsConsumer
		/// recap callback uses to clear a pending recap.
		/// </summary>
		string instrument = "";

		public EdgImageFieldProvider(DataCore dataCore, FieldServer fieldServer)
			: base(fieldServer)
		{
			this.dataCore = dataCore;
			// Makes the base class consult OnBeforeFieldAdded, so requests can be queued while
			// processing is suspended.
			suspendedRequestProcessingSupported = true;
			// The consumer delivers cache changes and recaps for the dependency fields to
			// fields_CacheChanged and fields_OnRecapReceived.
			fields = new FieldsConsumer(dataCore.DataContext, fieldServer, this, fields_CacheChanged, fields_OnRecapReceived, null);
		}

		public override string Id
		{
			get { return "edgImageProvider"; }
		}

		protected override void InitializeMetaData()
		{
			List<FieldMetaData> metaData = new List<FieldMetaData>();
			metaData.Add(new FieldMetaData(FieldIdImageUrl, Id, AppUtils.Translations["FS.EIFP.001_Title"], string.Empty, AppUtils.Translations["FS.EIFP.001_Desc"], FieldDataType.String, false, false));
			metaData.Add(new FieldMetaData(FieldIdLocalImage, Id, AppUtils.Translations["FS.EIFP.002_Title"], string.Empty, AppUtils.Translations["FS.EIFP.002_Desc"], FieldDataType.String, false, false));
			metaData.Add(new FieldMetaData(FieldIdTopScore, Id, AppUtils.Translations["FS.EIFP.005_Title"], string.Empty, AppUtils.Translations["FS.EIFP.005_Desc"], FieldDataType.Int, false, false));

			FieldCache.MetaData.Add(Id, metaData);
		}

		/// <summary>
		/// Only the top score depends on other fields, so only it asks the field server about the
		/// class field and the five risk fields; the image fields always answer false.
		/// </summary>
		protected internal override bool IsMsApiDependent(string instrument, string fieldId)
		{
			if (fieldId == FieldIdTopScore)
			{
				string[] fields = new string[6];
				fields[0] = fieldIdTopClass;
				for (int c = 1; c < fields.Length; c++)
				{
					fields[c] = (fieldIdRiskClassBase + c).ToString();
				}
				return fields.Any(p => FieldServer.IsMsApiDependent(instrument, p));
			}
			return false;
		}

		#region XML-Interface

		void XmlInterfaceSucceeded(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
		{
			var changes = new List<FieldCache.FieldCacheChange>();

			foreach (EdgImageParameters parameters in xmlInterfaceRequest)
				changes.Add(new FieldCache.FieldCacheChange(parameters.Instrument, FieldIdImageUrl, parameters.RelativeImageUrl, Field.DataQuality.Realtime, Field.DataMode.Pull));

			// The URLs are written before the downloads start, and their recaps are cleared right
			// away; the local-image recap waits for DownloadCompleted.
			FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);

			foreach (var change in changes)
				RemovePendingRecap(change.Instrument, FieldIdImageUrl);

			DownloadImages(changes);
		}

		void XmlInterfaceFailed(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
		{
			// On failure the URL recap is cleared and the local image field is completed with null.
			foreach (EdgImageParameters parameters in xmlInterfaceRequest)
			{
				RemovePendingRecap(parameters.Instrument, FieldIdImageUrl);
				DownloadCompleted(parameters.Instrument, null);
			}
		}

		void ProcessRequests(List<FieldRequest> requests)
		{
			XmlInterfaceRequest request = new XmlInterfaceRequest(XmlInterfaceSucceeded, XmlInterfaceFailed);

			for (int c = 0; c < requests.Count; c++)
			{
				FieldRequest r = (FieldRequest)requests[c];

				if (r.FieldId == FieldIdImageUrl || r.FieldId == FieldIdLocalImage)
				{
					// The parameter id is the request's position in this batch, for example "0"
					// and "1" for a two-request batch.
					request.Add(new EdgImageParameters(c.ToString(), r.Instrument));
				}
				else if(r.FieldId == FieldIdTopScore)
				{
					string[] fields = new string[6];
					fields[0] = fieldIdTopClass;
					for (int c2 = 1; c2 < fields.Length; c2++)
					{
						fields[c2] = (fieldIdRiskClassBase + c2).ToString();
					}
					// The derived field is produced later in fields_CacheChanged, once the
					// subscribed class and risk values arrive.
					instrument = r.Instrument;
					this.fields.Add(r.Instrument, fields);
					
				}
			}

			// The web request is sent even when the batch holds only top-score requests and so has
			// no image parameters.
			if (requests.Count > 0)
				dataCore.WebRequestServer.BeginRequest(request);
		}

		protected override void OnBeforeFieldAdded(FieldRequest request, ref bool suspended)
		{
			if (RequestProcessingSuspended)
			{
				suspended = true;
				unprocessedRequests.Add(request);
			}
		}

		protected override void OnFieldAdded(FieldRequest request)
		{
			var requests = new List<FieldProviderByField.FieldRequest>();
			requests.Add(request);
			ProcessRequests(requests);
		}

		protected override void OnFieldRemoved(FieldRequest request)
		{
			// Removal is handled only for the top score; the image fields keep their cached
			// values.
			if (request.FieldId != FieldIdTopScore)
				return;
			fields.Remove(request.Instrument);
			RemovePendingRecap(request.Instrument, FieldIdTopScore);
			RemoveFromCache(request.Instrument, new string[] { FieldIdTopScore });
		}

		List<FieldRequest> unprocessedRequests = new List<FieldRequest>();

		protected override void OnRequestProcessingResumed()
		{
			lock (cb)
			{
				// The queue is copied and cleared under the lock before processing, so requests
				// queued during processing are not lost or processed twice.
				List<FieldRequest> newRequests = new List<FieldRequest>(unprocessedRequests);
				unprocessedRequests.Clear();
				ProcessRequests(newRequests);
			}
		}

		#endregion

		#region Bilder (Download)

		void DownloadCompleted(string instrument, string fileName)
		{
			// A null fileName marks a failed or skipped download, but still completes the field so
			// its recap is cleared.
			var change = new FieldCache.FieldCacheChange(instrument, FieldIdLocalImage, fileName, Field.DataQuality.Unknown, Field.DataMode.Unknown);

			FieldCache.Add(change, FieldCache.FieldCacheChangeType.Update);
			RemovePendingRecap(instrument, FieldIdLocalImage);
		}

		void DownloadSucceeded(DownloadRequestBase<string> downloadRequest)
		{
			DownloadCompleted(downloadRequest.UserData, downloadRequest.LocalFileName);
		}

		void DownloadFailed(DownloadRequestBase<string> downloadRequest, Exception ex)
		{
			DownloadCompleted(downloadRequest.UserData, null);
		}

		void DownloadImages(List<FieldCache.FieldCacheChange> changes)
		{
			string baseUrl;
			IWebProxy webProxy;
			// Both the image download and the XML interface use the same base URL and proxy.
			AppUtils.UrlManager.GetUrlAndProxy("XML_INTERFACE", out baseUrl, out webProxy);

			foreach (var change in changes)
			{
				if (change.Value is string)
				{
					var url = (string)change.Value;

					// When the URL has a query, the extension comes from the part before '?', for
					// example ".gif" from "img/chart.gif?id=5", while URLs without '?' keep
					// ".png". A path without an extension yields an empty string, so the file then
					// has no extension.
					int ndx = url.IndexOf('?');

					var ext = ".png";

					if (ndx > -1)
					{
						var fromBeginToDelimiter = url.Substring(0, ndx);
						ext = Path.GetExtension(fromBeginToDelimiter);
					}

					// Authentifizierung einfügen
					string authentication, authenticationType;
					// The authentication parameters are inserted at the front of the query, so
					// "img/chart.gif?id=5" becomes
					// "img/chart.gif?authentication=A&authenticationType=T&id=5".
					XmlInterfaceRequest.GetDefaultAuthentication(dataCore, out authentication, out authenticationType);
					var authParams = "authentication=" + authentication + "&authenticationType=" + authenticationType + "&";
					// With no '?', a query part holding the auth parameters is appended to the URL.
					url = ndx > -1 ? url.Substring(0, ndx + 1) + authParams + url.Substring(ndx + 1) : url + "?" + authParams;

					// Exactly one slash is placed between the base and the relative URL when the
					// base does not already end in one.
					string absoluteUrl = baseUrl + (baseUrl.EndsWith("/") ? "" : "/") + url;
					// Each instrument has one file name, so a new download for the same instrument
					// overwrites the earlier file.
					string localFileName = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Images), "Edg_" + change.Instrument + ext);

					var request = new DownloadRequest<string>(absoluteUrl, localFileName, webProxy, null, DownloadSucceeded, DownloadFailed, change.Instrument);
					dataCore.WebRequestServer.BeginRequest(request);
				}
				else
				{
					// A non-string value, such as a null URL, completes the local-image field with
					// null without downloading.
					DownloadCompleted(change.Instrument, null);
				}
			}
		}

		#endregion

		void fields_CacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
		{
			foreach (var fieldList in e.Fields)
			{
				var instrument = fieldList.Key;
				var topField = FieldCache[instrument, fieldIdTopClass];

				if (topField.HasValidValue)
				{
					int top = (int)topField.IntegerValue;

					// Only class values 1 to 5 are handled, for example top = 3 selects field
					// "1286"; other values leave the top score unchanged.
					if (top > 0 && top < 6)
					{
						var topScoreFieldId = (fieldIdRiskClassBase + top).ToString();

						var riskField = FieldCache[instrument, topScoreFieldId];

						if (riskField.HasValidValue)
						{
							// The score is republished only when this change includes the class
							// field or the selected risk field, so unrelated risk-field updates
							// are ignored.
							if (fieldList.Value.Contains(fieldIdTopClass) || fieldList.Value.Contains(topScoreFieldId))
							{
								FieldCache.Add(new FieldCache.FieldCacheChange(instrument, FieldIdTopScore, riskField.IntegerValue, riskField.Quality, riskField.Mode), e.ChangeType);
								RemovePendingRecap(instrument, FieldIdTopScore);
							}
						}
					}
				}
			}
		}

		void fields_OnRecapReceived()
		{
			// This clears the recap for the single instrument stored in the instrument field, not
			// for each subscribed instrument.
			RemovePendingRecap(instrument, FieldIdTopScore);

		}

	}
}
