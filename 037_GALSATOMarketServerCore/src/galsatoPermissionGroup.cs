/*
 * Groups a name with two URLPair references as plain public fields.
 */
namespace GALSATO.MarketServer.Core
{
    class galsatoPermissionGroup
    {
        public string strName;
        public URLPair urlUserList;
        public URLPair urlUserPerms;
    }
}
