/*
 * Gives every data provider a default lifecycle and the list of provider services it owns, on top
 * of DataServicePublisher. ProviderManager builds each provider and calls Start with its
 * configuration element, then OnMarketServerInitialised, and after that ManageProvider once a
 * second. The defaults here do nothing and report success, so subclasses override only the steps
 * their connection needs. Stop, Kill and ForceOffline all end in SetOffline. Services are found by
 * name across the list, and admin commands and XML status are built first for the provider and
 * then for each of its services, in list order.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Subscriber
{
	/// <summary>
	/// Base class of the data providers (MarketServerProvider, TELDETRAProvider, the extern and the
	/// user provider). A provider is a data service publisher for its own provider services; the
	/// ProviderManager creates it from its Provider element and starts and stops it.
	/// </summary>
	public abstract class Provider : DataServicePublisher
	{
		private ILog log = LoggerFactory.GetLogger("Provider");

		protected ProviderManager m_MyProviderManager = null;
		/// <summary>
		/// Services are kept in the order they were added; AddProviderService keeps each instance
		/// only once.
		/// </summary>
		private ArrayList m_ProviderServices = new ArrayList();
		protected bool m_fForcedOffline = false;

		public Provider(ProviderManager pm, string strName, uint uServiceID, MarketServerParameterSet msParameterSet)
			: base(strName, uServiceID, msParameterSet, 2, enumEventMode.EventModeHighFrequency, false, enumServiceType.Unknown)
		{
			m_MyProviderManager = pm;
			Name = strName;
		}

		public virtual bool Start(XmlElement msProviderConfig, MarketServerCredentials msCredentials)
		{
			return true;
		}

		public virtual bool Stop()
		{
			SetOffline();
			return true;
		}

		public virtual bool Kill()
		{
			return Stop();
		}

		/// <summary>
		/// Brings the provider's connection up where it is down; ProviderManager.SetOnline calls it.
		/// </summary>
		public virtual bool ManageProvider()
		{
			return true;
		}

		public virtual void OnMarketServerInitialised()
		{
		}

		public virtual bool CreateStaticProviderServices(XmlElement nodeConfig)
		{
			return true;
		}

		public bool AddProviderService(ProviderService ps)
		{
			// Null and an instance already in the list are refused with false. Two distinct
			// services with the same name are both kept, and LocateProviderService then finds the
			// one added first.
			if (ps == null || m_ProviderServices.Contains(ps))
				return false;
			m_ProviderServices.Add(ps);
			return true;
		}

		public ProviderService LocateProviderService(string strName)
		{
			foreach (ProviderService ps in m_ProviderServices)
			{
				// The comparison ignores case, so "quotes" finds a service named "QUOTES".
				if (String.Compare(ps.Name, strName, true) == 0)
					return ps;
			}
			return null;
		}

		public ArrayList ProviderServices
		{
			get { return m_ProviderServices; }
		}

		public virtual bool ForceOffline()
		{
			return SetOffline();
		}

		public virtual bool ForceOnline()
		{
			return ManageProvider();
		}

		public virtual void SetupAdminCommands(string strSuperComponent)
		{
			// Example: with strSuperComponent "ms" and Name "feed1", the commands go under
			// "ms.provider.feed1", and each service registers below that same component.
			string strComponent = strSuperComponent + ".provider." + Name;
			MarketServerCore.Admin.RegisterCommand(new AdminCommandDefinition(strComponent, "status", "Show provider status", new CommandHandler(OnAdminCommand_Status)));
			SetupStatsticsAdminCommands(strComponent);
			foreach (ProviderService ps in m_ProviderServices)
			{
				ps.SetupAdminCommands(strComponent);
			}
		}

		private string OnAdminCommand_Status(AdminCommand cmd)
		{
			return AdminGenStatus();
		}

		public virtual string AdminGenStatus()
		{
			// Example: an available provider named feed1 gives "feed1[available] ", including the
			// trailing space.
			return String.Format("{0}[{1}] ", Name, IsAvailable() ? "available" : "unavailable");
		}

		public virtual string GetStatsCSV()
		{
			return Name + "," + (IsAvailable() ? "1" : "0");
		}

		public virtual string GetServerConfigurationInfo()
		{
			return Name;
		}

		public virtual string GetServerConfigurationInfoXML()
		{
			return String.Format("<provider name=\"{0}\" />", Name);
		}

		public string OnAdminCommand_StatusXML(AdminCommand cmd)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<provider name=\"{0}\">", Name);
			sb.Append(BuildStatusXML());
			foreach (ProviderService ps in m_ProviderServices)
			{
				sb.Append(ps.OnAdminCommand_StatusXML(cmd));
			}
			sb.Append("</provider>");
			return sb.ToString();
		}
	}
}
