/*
 * Carries a user name and password pair, set by the constructor and changeable afterwards;
 * HttpCacheSettings holds one as its Authentication value.
 */
namespace Raldator.DataCore.RequestServer.Core
{
    public class BasicAuthentication
    {
        private string m_user;
        private string m_password;

        public string User
        {
            get { return m_user; }
            set { m_user = value; }
        }

        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        public BasicAuthentication(string user, string password)
        {
            m_user = user;
            m_password = password;
        }
    }
}
