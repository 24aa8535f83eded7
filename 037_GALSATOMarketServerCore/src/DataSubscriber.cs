/*
 * Abstract base for market-data subscribers. It keeps an ordered list of the publishers it is
 * attached to. Its update, status and broadcast callbacks are empty virtual methods that derived
 * classes override. The list methods return true whatever happens to the list.
 */
using System;
using System.Collections.Generic;

namespace GALSATO.MarketServer.Core {
public abstract class DataSubscriber : MarketServerObject, IDataSubscriber {
	/// <summary>
	/// AddLast does not check membership, so subscribing the same publisher twice stores it twice.
	/// </summary>
	protected LinkedList<IDataPublisher> m_DataPublishers = new LinkedList<IDataPublisher>();

	public DataSubscriber() {}
	
	public virtual void OnPublishDataUpdate(MarketServerRequestID requestID, MarketTalk msUpdate){}
	
	public virtual void OnPublishDataStatus(MarketServerRequestID requestID, MarketServerRequestStatus reqStatus){}

  public virtual void OnPublishBroadcast(MarketTalk msUpdate){}

  public virtual void NotifyDataUpdate(MarketServerRequestID requestID, MarketTalk msUpdate){}
	
  public virtual void NotifyDataStatus(MarketServerRequestID requestID, MarketServerRequestStatus reqStatus){}

	/// <summary>
	/// SubscribeDataPublisher 
	/// </summary>
	/// <param name="s"></param>
	/// <returns></returns>
	public bool SubscribeDataPublisher(IDataPublisher s)
	{
		m_DataPublishers.AddLast(s);
		return true;
	}

	
	/// <summary>
	/// UnsubscribeDataPublisher
	/// </summary>
	/// <param name="s"></param>
	/// <returns></returns>
	public bool UnsubscribeDataPublisher(IDataPublisher s)
	{
		try
		{
			// LinkedList.Remove deletes only the first match and returns false, rather than
			// throwing, when s is absent; that result is discarded, so true is returned then too.
			m_DataPublishers.Remove(s);
		}
		catch (Exception)
		{	
			return false;
		}
		return true;
	}

	
	/// <summary>
	/// UnsubscribeAllDataPublisher
	/// </summary>
	/// <returns></returns>
	public bool UnsubscribeAllDataPublisher()
	{
		m_DataPublishers.Clear();
		return true;
	}

	public LinkedList<IDataPublisher> Publishers 
	{ 
		get { return m_DataPublishers;} 
	}		

  public string GetName()
  {
    return Name;
  }

  public MarketServerCredentials GetCredentials()
  {
    // Hooks internally can do what they want
    return null;
  }
}
}
