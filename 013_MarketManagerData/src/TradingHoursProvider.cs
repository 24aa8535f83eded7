/*
 * Turns trading-hours requests into XmlInterfaceRequest objects with one TradingHoursParameters
 * entry per instrument, and starts them through the DataCore's WebRequestServer. The caller's
 * identifier travels as the request's user data and comes back in every
 * TradingHoursReceivedEventArgs, so callers can match replies to requests.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data
{
    class TradingHoursProvider
    {
        private DataContext dataContext;
        public event EventHandler<TradingHoursReceivedEventArgs> TradingHoursRecieved;

        public TradingHoursProvider(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public void GetTradingHours(object identifier, List<string> instruments, int days)
        {
            XmlInterfaceRequest<object> xmlInterfaceRequest = new XmlInterfaceRequest<object>(XmlInterfaceRequest_Succeeded, XmlInterfaceRequest_Failed, identifier);
            foreach (string instrument in instruments)
            {
                // Each entry is named by the instrument followed by " TradingHours" and asks for
                // the given number of days.
                xmlInterfaceRequest.Add(new TradingHoursParameters(instrument + " TradingHours", instrument, days));
            }
            dataContext.DataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
        }

        public void GetTradingHours(object identifier, string instrument, int days)
        {
            XmlInterfaceRequest<object> xmlInterfaceRequest = new XmlInterfaceRequest<object>(XmlInterfaceRequest_Succeeded, XmlInterfaceRequest_Failed, identifier);
            xmlInterfaceRequest.Add(new TradingHoursParameters(instrument + " TradingHours", instrument, days));
            dataContext.DataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
        }

        private void XmlInterfaceRequest_Succeeded(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
        {
            // Only the first parameter entry is read, so a multi-instrument request reports one
            // series; a request with no entries raises no event.
            IEnumerator<RequestParametersBase> enumerator = xmlInterfaceRequest.GetEnumerator();
            if (enumerator.MoveNext())
            {
                TradingHoursSeries tradingHours = ((TradingHoursParameters)enumerator.Current).TradingHours;
                if (tradingHours != null)
                {
                    TradingHoursRecieved.Invoke(this, new TradingHoursReceivedEventArgs(xmlInterfaceRequest.UserData, tradingHours));
                }
                else
                {
                    // A successful request without data is reported as a failure carrying an
                    // exception.
                    TradingHoursRecieved.Invoke(this, new TradingHoursReceivedEventArgs(xmlInterfaceRequest.UserData, new Exception("No TradingHours available.")));
                }
            }
        }

        private void XmlInterfaceRequest_Failed(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
        {
            // Transport or server errors are passed on as the exception of the event args.
            TradingHoursRecieved.Invoke(this, new TradingHoursReceivedEventArgs(xmlInterfaceRequest.UserData, ex));
        }
    }
}
