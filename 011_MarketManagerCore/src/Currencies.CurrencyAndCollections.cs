/*
 * Currency holds fixed settings for one currency and looks up its region and exchange by id in the
 * shared AppUtils.Currencies registry each time they are read. CurrencyExchanges and
 * CurrencyRegions turn typed data table rows into id-keyed dictionaries that serve those lookups.
 * Ask, Bid and Last are not stored on a currency but read from its exchange. Clones keep the
 * region, exchange, direction and instrument, and can replace the name, base currency and factor.
 */
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core.Xml;
using static MarketManager.Core.Xml.Schemes.Currencies;

namespace MarketManager.Core
{
	public class  Currency
		:	ICurrency, System.ICloneable
	{

		private readonly int	regionId;
		private readonly int	exchangeId;
		private readonly string	name;				private readonly string	baseCurrencyName;
		private readonly bool   direct;				private readonly string instrument;
		private readonly double	factor;				private readonly string countryId;

		/// <summary>
		/// Every other constructor chains to this one, and the overloads without a factor pass 1.0.
		/// </summary>
		private Currency(string name, int regionId, int exchangeId, string baseCurrencyName, bool direct, string instrument, double factor)
		{
			this.name				=	name;
			this.regionId			=   regionId;
			this.exchangeId			=	exchangeId;
			this.baseCurrencyName	=   baseCurrencyName;
			this.direct				=   direct;
			this.instrument			=   instrument;
			this.factor				=   factor;
		}

		internal Currency(string name,int regionId, int exchangeId, string baseCurrencyName, bool direct, string instrument, double factor,string countryId):this(name,regionId,exchangeId,baseCurrencyName,direct,instrument,factor)
		{
			this.countryId = countryId;
		}
		internal Currency(string name,int regionId, int exchangeId, string baseCurrencyName, bool direct, string instrument):this(name,regionId,exchangeId,baseCurrencyName,direct,instrument,1.0)
		{	}

		internal Currency(string name,int regionId, int exchangeId, string baseCurrencyName, bool direct, string instrument,string countryId):this(name,regionId,exchangeId,baseCurrencyName,direct,instrument,1.0,countryId)
		{ }

		/// <summary>
		/// Both lookups run on every read, so a regionId or exchangeId missing from the registry
		/// makes the dictionary indexer throw KeyNotFoundException here rather than at
		/// construction.
		/// </summary>
		public CurrencyRegion	Region			{ get { return AppUtils.Currencies.Regions[regionId];   } }
		public CurrencyExchange Exchange		{ get { return AppUtils.Currencies.Exchanges[exchangeId]; } }

		/// <summary>
		/// Joins the display name for Name with the exchange name in parentheses, so it depends on
		/// the same exchange lookup.
		/// </summary>
		public string DisplayName               { get { return Currencies.GetDisplayName(Name)+" (" + Exchange.Name + ")"; }  }
		public string CountryId					{ get { return countryId; } }
		
		/// <summary>
		/// The shorter overloads below take any argument they do not supply from this instance, so
		/// Clone() gives a copy with the same name, base currency and factor.
		/// </summary>
		public Currency Clone(string name, string baseCurrencyName, double factor)
		{
			return	new Currency(name, regionId, exchangeId,baseCurrencyName, Direct,Instrument, factor);
		}
		public Currency Clone(string name,double factor){ return Clone(name,baseCurrencyName,factor); }
		public Currency Clone(double factor){ return Clone(name,baseCurrencyName,factor); }
		public Currency Clone(){ return Clone(Factor); }
		object System.ICloneable.Clone(){ return Clone(); }

		public string	Name					{ get { return name;				} }
		public string	BaseCurrencyName        { get{ return baseCurrencyName; } }
		public bool   Direct						{ get { return direct; } }
		public string Instrument                    { get { return instrument;} }
		public double   Factor						{ get { return factor;				}  }
		public string	Ask						{ get { return Exchange.Ask;		} }
		public string	Bid                     { get { return Exchange.Bid;        } }
		public string   Last					{ get { return Exchange.Last;       } }

		ICurrency ICurrency.Clone(double factor) { return Clone(factor); }
	}

	public class CurrencyExchanges 
		: IEnumerable<CurrencyExchange>
	{
		private Dictionary<int, CurrencyExchange> exchanges = new Dictionary<int, CurrencyExchange>();

		internal CurrencyExchanges(ExchangeDataTable table)
		{
			// Dictionary.Add throws ArgumentException on a repeated Id, so each row in the table
			// must have a distinct Id.
			foreach (ExchangeRow exchange in table.Rows)
				exchanges.Add(exchange.Id, new CurrencyExchange( exchange.Id, exchange.Name, exchange.Bid, exchange.Ask, exchange.Last));
		}

		public CurrencyExchange this[int id] { get { return exchanges[id]; } }

		public int Count { get { return exchanges.Count; } }

		public IEnumerator<CurrencyExchange> GetEnumerator()
		{
			// The dictionary's value enumerator already implements IEnumerator<CurrencyExchange>,
			// so this cast succeeds, and enumeration follows the dictionary's own order.
			return (IEnumerator<CurrencyExchange>)exchanges.Values.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class CurrencyRegions 
		: IEnumerable<CurrencyRegion>
	{
		private Dictionary<int, CurrencyRegion> regions = new Dictionary<int, CurrencyRegion>();

		internal CurrencyRegions(RegionDataTable table)
		{
			// As with exchanges, a repeated region Id makes Add throw and stops construction.
			foreach (RegionRow region in table.Rows)
				regions.Add(region.Id, new CurrencyRegion( region.Id, region.Name ));
		}

		public CurrencyRegion this[int id] { get { return regions[id]; } }

		public int Count { get { return regions.Count; } }

		public IEnumerator<CurrencyRegion> GetEnumerator()
		{
			// The cast succeeds for the same reason as in CurrencyExchanges.
			return (IEnumerator<CurrencyRegion>)regions.Values.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
