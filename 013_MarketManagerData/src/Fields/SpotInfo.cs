/*
 * SpotInfo holds a provider and an interpolation request, and its two subclasses describe where a
 * valuta's spot data comes from. SpotInfoExact names one spot instrument for a valuta key;
 * SpotInfoBetween names the instruments and keys on the top and bottom side. Equality and hashing
 * use only the instrument names. Two infos with different keys but the same instruments therefore
 * compare equal and collide as keys in hashed collections.
 */
namespace MarketManager.Data.Fields
{
	#region SpotInfo
	// Base class
	internal class SpotInfo : System.IDisposable
	{
		private ValutaInterpolationFieldProvider provider;
		internal ValutaInterpolationFieldProvider Provider { get { return provider; } }

		private ValutaInterpolationFieldProvider.InterpolationRequestBase interpolationRequest;

		protected SpotInfo(ValutaInterpolationFieldProvider provider, ValutaInterpolationFieldProvider.InterpolationRequestBase interpolationRequest)
		{
			this.provider = provider;
			this.interpolationRequest = interpolationRequest;
		}

		/// <summary>
		/// Dispose only drops the provider reference; the request reference is kept.
		/// </summary>
		public virtual void Dispose()
		{
			if (provider != null)
			{
				provider = null;
			}
		}
	}
	#endregion

	#region ExactSpot
	internal class SpotInfoExact : SpotInfo
	{
		private string valutaKey;
		internal string ValutaKey { get { return valutaKey; } }

		private string spotInstrument;
		internal string SpotInstrument { get { return spotInstrument; } }

		internal SpotInfoExact(ValutaInterpolationFieldProvider provider, string valutaKey, string spotInstrument, ValutaInterpolationFieldProvider.InterpolationRequestBase interpolationRequest)
			: base(provider, interpolationRequest)
		{
			this.valutaKey = valutaKey;
			this.spotInstrument = spotInstrument;
		}
		public override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Compares spot instruments only; the valuta key plays no part.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is SpotInfoExact)
			{
				SpotInfoExact spotInfoExact = (SpotInfoExact)obj;
				if (this.spotInstrument.Equals(spotInfoExact.spotInstrument))
					return true;
				else
					return false;
			}
			return false;
		}

		/// <summary>
		/// The hash is taken from the spot instrument, so equal instances hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return spotInstrument != null ? spotInstrument.GetHashCode() : 0;
		}
	}
	#endregion

	#region InterpolatedSpot
	internal class SpotInfoBetween : SpotInfo
	{
		private string spotValutaKeyTop;
		public string SpotValutaKeyTop { get { return spotValutaKeyTop; } }

		private string spotValutaKeyBottom;
		public string SpotValutaKeyBottom { get { return spotValutaKeyBottom; } }

		private string spotInstrumentTop;
		internal string SpotInstrumentTop { get { return spotInstrumentTop; } }

		private string spotInstrumentBottom;
		internal string SpotInstrumentBottom { get { return spotInstrumentBottom; } }

		internal SpotInfoBetween(ValutaInterpolationFieldProvider provider, string spotValutaKeyTop, string spotValutaKeyBottom, string spotInstrumentTop, string spotInstrumentBottom, ValutaInterpolationFieldProvider.InterpolationRequestBase interpolationRequest)
			: base(provider, interpolationRequest)
		{
			this.spotValutaKeyTop = spotValutaKeyTop;
			this.spotValutaKeyBottom = spotValutaKeyBottom;

			this.spotInstrumentTop = spotInstrumentTop;
			this.spotInstrumentBottom = spotInstrumentBottom;
		}
		public override void Dispose()
		{
			base.Dispose();
		}

		public override bool Equals(object obj)
		{
			if (obj is SpotInfoBetween)
			{
				SpotInfoBetween spotInfoBetween = (SpotInfoBetween)obj;
				// Both top and bottom must match, so an info with top and bottom swapped is not
				// equal.
				if (this.spotInstrumentTop.Equals(spotInfoBetween.SpotInstrumentTop) && this.spotInstrumentBottom.Equals(spotInfoBetween.SpotInstrumentBottom))
					return true;
				else
					return false;
			}
			return false;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The top hash is multiplied by 397 before the XOR, so swapping top and bottom
				// usually changes the hash, in line with Equals treating order as significant.
				return ((spotInstrumentTop != null ? spotInstrumentTop.GetHashCode() : 0) * 397) ^ (spotInstrumentBottom != null ? spotInstrumentBottom.GetHashCode() : 0);
			}
		}
	}
	#endregion
}
