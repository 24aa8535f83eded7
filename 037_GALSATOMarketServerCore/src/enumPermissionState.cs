/*
 * Permission outcomes; Permissioned is 0, so a default-initialized value reads as Permissioned, as
 * do both aliases.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumPermissionState
	{
		Permissioned = 0,
		NotPermissioned = 1,
		NotPermissionedForMode = 2,
		NotPermissionedForQuality = 3,
		NotKnown = 4,
		PERMISSION_ALLOWED = Permissioned, permission_Permissioned = Permissioned
	}
}
