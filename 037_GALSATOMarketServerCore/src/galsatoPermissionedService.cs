/*
 * Represents one permissioned data service: a name, a request limit and the selector list its
 * permissions are checked against. Every check is delegated to that selector list. The
 * enumDataResponseType overloads first turn the response type into a data quality: Recap means
 * delayed, and Update or anything else means realtime.
 */
namespace GALSATO.MarketServer.Core
{
	public class galsatoPermissionedService : galsatoPermissionNamedObject {
		/// <summary>
		/// Replaceable through SelectorList; the document loader adds to it through AddPermission.
		/// </summary>
		private galsatoPermissionRule_SelectorList m_PermissionedSelectors = new galsatoPermissionRule_SelectorList();
		/// <summary>
		/// Starts at 0 here; the document loader sets 100 or the maxRequests attribute value.
		/// </summary>
		private int m_nMaxRequests= 0;

		/////////////////////////////////////////////////////////
		public galsatoPermissionedService() {
		}
		/////////////////////////////////////////////////////////		
		public enumPermissionState GetHighestDataQuality(
		galsatoPermission vp,
		ushort usMode,
		ref galsatoClientSelectorPermission.PermissionsAttributes pa) {
			// pa is passed on by reference, so whatever the selector list stores in it reaches the
			// caller.
			return m_PermissionedSelectors.IsPermissioned(vp,usMode,ref pa);
		}
		/////////////////////////////////////////////////////////
		public enumPermissionState IsDataServiceSelectorPermissioned(
		galsatoPermission vp,
		ushort usMode) {
			return (m_PermissionedSelectors.IsPermissioned(vp, usMode));
		}
		/////////////////////////////////////////////////////////		
		public enumPermissionState IsDataServiceSelectorPermissioned(
		galsatoPermission vp,
		enumDataResponseType drt
		) {
			ushort usDataQuality = galsatoPermission.PERMISSIONS_DATAQUALITY_REALTIME;
			// Example: a Recap response is checked at delayed quality 2 and an Update at realtime
			// quality 1. Any other response type keeps the realtime default.
			switch(drt) {
   				case enumDataResponseType.Recap:
       				usDataQuality = galsatoPermission.PERMISSIONS_DATAQUALITY_DELAYED;
      				break;
   				case enumDataResponseType.Update:
       				usDataQuality = galsatoPermission.PERMISSIONS_DATAQUALITY_REALTIME;
       				break;
   				default :
       				break;
			}
			// The chosen quality goes into the same IsPermissioned argument that the mode
			// overloads fill with usMode.
			return (m_PermissionedSelectors.IsPermissioned(vp,usDataQuality));
		}
		/////////////////////////////////////////////////////////		
		public enumPermissionState IsDataServiceSelectorPermissioned(
		galsatoSelectorPermission vp,
		ushort usMode) {
			return (m_PermissionedSelectors.IsPermissioned(vp,usMode));
		}
		/////////////////////////////////////////////////////////		
		public enumPermissionState IsDataServiceSelectorPermissioned(
		galsatoSelectorPermission vp,
		enumDataResponseType drt
		) {
			// Same recap and update mapping as above, applied to a galsatoSelectorPermission.
			ushort usDataQuality = galsatoPermission.PERMISSIONS_DATAQUALITY_REALTIME;
			switch(drt) {
   				case enumDataResponseType.Recap:
       				usDataQuality = galsatoPermission.PERMISSIONS_DATAQUALITY_DELAYED;
      				break;
   				case enumDataResponseType.Update:
       				usDataQuality = galsatoPermission.PERMISSIONS_DATAQUALITY_REALTIME;
       				break;
   				default :
       				break;
			}
			return (m_PermissionedSelectors.IsPermissioned(vp,usDataQuality));
		}
		/////////////////////////////////////////////////////////
		public galsatoPermissionRule_SelectorList SelectorList {
			get { return m_PermissionedSelectors; }
			set { m_PermissionedSelectors = value; }
		}
		/////////////////////////////////////////////////////////
		public int MaxRequests {
			get { return m_nMaxRequests; }
			set {m_nMaxRequests = value;}	
		}

	}
}
