using System;
using System.Xml;

namespace GALSATO.MarketServer.Core.Contributions
{
    /// <summary>
    /// Credit counter for one session, with warning and exceeded states. Notifications reach the
    /// IThrottleNotification given through Clone, and only rules created by Clone have one.
    /// </summary>
    public class ThrottleRule
    {
        public enum ThrottleStatus
        {
            ThrottleStatus_OK = 0,
            ThrottleStatus_Warning = 1,
            ThrottleStatus_Exceeded = 2
        }

        private string m_strName;
        private ThrottleStatus m_ThrottleStatus = ThrottleStatus.ThrottleStatus_OK;
        private int m_InitialCredits = 0;
        private int m_ReplenishCredits = 0;
        private int m_CurrentCredits = 0;
        private int m_MinCredits = 0;
        private IThrottleNotification m_iTN = null;
        private Object m_MyOwner = null;

        public ThrottleRule() {}

        /// <summary>
        /// Missing elements leave the credit values at 0. A non-numeric value throws
        /// FormatException out of the constructor.
        /// </summary>
        public ThrottleRule(XmlNode nodeThrottleRule)
        {

                // get the throttle rules
            XmlNode nodeInitCredits = nodeThrottleRule.SelectSingleNode("InitialCredits");

            if (nodeInitCredits != null)
            {
                m_InitialCredits = Convert.ToInt32(nodeInitCredits.InnerText);
            }

            XmlNode nodeReplenishCredits = nodeThrottleRule.SelectSingleNode("ReplenishCredits");

            if (nodeReplenishCredits != null)
            {
                m_ReplenishCredits = Convert.ToInt32(nodeReplenishCredits.InnerText);
            }

            XmlNode nodeMinCredits = nodeThrottleRule.SelectSingleNode("MinCredits");
            if (nodeMinCredits != null)
            {
                m_MinCredits = Convert.ToInt32(nodeMinCredits.InnerText);
            }
            else
            {
                // The default floor is the negative of the initial credits, e.g. InitialCredits
                // 500 gives MinCredits -500.
                m_MinCredits = m_InitialCredits * -1;
            }

            // The rule starts full: current credits equal initial credits.
            CurrentCredits = InitialCredits;
        }

        public int MinCredits
        {
            get { return m_MinCredits; }
            set { m_MinCredits = value; }
        }

        public int CurrentCredits
        {
            get { return m_CurrentCredits; }
            set { m_CurrentCredits = value; }
        }

        public int InitialCredits
        {
            get { return m_InitialCredits; }
            set { m_InitialCredits = value; }
        }

        public int ReplenishCredits
        {
            get { return m_ReplenishCredits; }
            set { m_ReplenishCredits = value; }
        }

        public string Name
        {
            get { return m_strName; }
            set
            {
                m_strName = value;
            }
        }

        public Object MyOwner
        {
            get { return m_MyOwner; }
            set
            {
                m_MyOwner = value;
            }
        }

        public ThrottleStatus Status
        {
            get { return m_ThrottleStatus; }
            set { m_ThrottleStatus = value; }
        }

        /// <summary>
        /// CreateInfiniteThrottle()
        /// 
        /// Will set the value of credits left etc to MAXINT so basically infinite so it won't hit 0 and throw
        /// an alarm!
        /// </summary>

        public static ThrottleRule CreateInfiniteThrottle()
        {
            ThrottleRule oT = new ThrottleRule();
            // MaxValue - 1 leaves one unit of headroom before an increment would overflow, and the
            // MinValue floor means a deduction will not reach it.
            oT.CurrentCredits = Int32.MaxValue - 1;
            oT.InitialCredits = Int32.MaxValue - 1;
            oT.ReplenishCredits = Int32.MaxValue - 1;
            oT.MinCredits = Int32.MinValue;
            oT.Status = ThrottleStatus.ThrottleStatus_OK;
            return oT;
        }


        /// <summary>
        /// ThrottleRule Clone
        /// 
        /// Clone the ThrottleRule preserving current status
        /// </summary>
        
        public ThrottleRule Clone(IThrottleNotification iTN, Object NewOwner)
        {
            ThrottleRule oT = new ThrottleRule();
            oT.m_InitialCredits = m_InitialCredits;
            oT.m_ReplenishCredits = m_ReplenishCredits;
            oT.m_CurrentCredits = m_CurrentCredits;
            oT.MyOwner = NewOwner;
            oT.m_iTN = iTN;
            oT.Status = m_ThrottleStatus;
            oT.m_MinCredits = m_MinCredits;

            return oT;
        }


        //
        //-----------------------------------------------------------
        // Throttle Info - 
        // simulate a call on the iTN interface of the rule to report that
        // we are OK, used when we want to update a gui display etc.
        //
        // NOTE : no need to worry about thread safety as we are just firing off an async
        // method on the underlying interface.

        public void OnInfo()
        {
            // All On* callbacks do nothing when there is no notifier.
            if (m_iTN != null)
            {
                m_iTN.OnThrottleInfo(this, m_MyOwner);
            }
        }


        //
        //-----------------------------------------------------------
        // Throttle warning - 
        // indicate that the current session or credit has gone below warning
        // status - the calling thread needs to deal withe the status changing
        //
        // NOTE : no need to worry about thread safety as we are just firing off an async
        // method on the underlying interface.
        //
        public void OnThrottleWarning()
        {
            if (m_iTN != null)
            {
                m_iTN.OnThrottleWarning(this, m_MyOwner);
            }
        }

        //
        //-----------------------------------------------------------
        //
        // Throttle exceeded - 
        // indicate that the current session or credit has been exceeded
        // - the calling thread needs to deal withe the status changing
        //
        // NOTE : no need to worry about thread safety as we are just firing off an async
        // method on the underlying interface.
        //
        public void OnThrottleExceeded()
        {
            if (m_iTN != null)
            {
                m_iTN.OnThrottleExceeded(this, m_MyOwner);
            }
        }

        //
        //-----------------------------------------------------------
        // Throttle OK - 
        //
        // NOTE : no need to worry about thread safety as we are just firing off an async
        // method on the underlying interface.

        public void OnThrottleOK()
        {
            if (m_iTN != null)
            {
                m_iTN.OnThrottleOK(this, m_MyOwner);
            }
        }


        //
        // Serialise this object as a CSV formatted like this:
        //     init,x,curr,x,min,x,sec,x
        //
        public string SerialiseCSV()
        {
            // The "sec" key carries ReplenishCredits. DeserialiseCSV reads the same keys in any
            // order.
            return "init," + m_InitialCredits.ToString() +
                ",curr," + m_CurrentCredits.ToString() +
                ",min," + m_MinCredits.ToString() +
                ",sec," + m_ReplenishCredits.ToString();
        }

        //
        // Deserialise a string formatted like this:
        //      init,x,curr,x,min,x,sec,x
        // can include separator of , or ;

        public bool DeserialiseCSV(string strCSV)
        {
            char[] seps = new char[] { ';', ',' };
            string[] ar = strCSV.Split(seps);

            try
            {
                // Reads key and value pairs. An odd number of tokens makes ar[x + 1] throw, which
                // returns false after earlier pairs have already been applied. Unknown keys are
                // ignored.
                for (int x = 0; x < ar.Length; x += 2)
                {
                    string strParam = ar[x];
                    string strVal = ar[x + 1];

                    if (strParam.ToUpper() == "INIT")
                    {
                        this.InitialCredits = Convert.ToInt32(strVal);
                    }

                    if (strParam.ToUpper() == "CURR")
                    {
                        this.CurrentCredits = Convert.ToInt32(strVal);
                    }

                    if (strParam.ToUpper() == "SEC")
                    {
                        this.ReplenishCredits = Convert.ToInt32(strVal);
                    }

                    if (strParam.ToUpper() == "MIN")
                    {
                        this.MinCredits = Convert.ToInt32(strVal);
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }


    }
}
