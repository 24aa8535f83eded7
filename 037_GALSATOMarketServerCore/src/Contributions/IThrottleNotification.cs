/*
 * Callback contract with four notifications; each is handed the ThrottleRule concerned and the
 * object passed as Owner.
 */
namespace GALSATO.MarketServer.Core.Contributions
{
	public interface IThrottleNotification
	{
		void OnThrottleInfo(ThrottleRule t, object Owner);
		void OnThrottleOK(ThrottleRule t, object Owner);
		void OnThrottleWarning(ThrottleRule t, object Owner);
		void OnThrottleExceeded(ThrottleRule t, object Owner);
	}
}
