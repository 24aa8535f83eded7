/*
 * Keeps track of which consumers still wait for recap data: a nested map from consumer to field
 * provider to instrument to field ids. When the Remove overloads empty a consumer's last entry,
 * that consumer is passed to the AllProvidersRemoved callback. Instruments are matched by their
 * name and all aliases from the field server. SuspendCallbacks and ResumeCallbacks nest through a
 * counter; while it is above zero, finished consumers are only collected and are delivered on the
 * last resume. Whenever both locks are held, providersLock is taken first and then
 * callbacksSuspendedLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace MarketManager.Data.Fields
{
	internal class PendingRecaps
	{
		private FieldServer fieldServer;
		/// <summary>
		/// An empty field id in the innermost list marks a request for the whole instrument (see
		/// the three-argument Add) rather than for a single field.
		/// </summary>
		private Dictionary<object, Dictionary<FieldProvider, Dictionary<string, List<string>>>> providers = new Dictionary<object, Dictionary<FieldProvider, Dictionary<string, List<string>>>>();
		private object providersLock = new object();		
		private AllProvidersRemoved callback;
		private object callbacksSuspendedLock = new object();
		private int callbacksSuspended;
		/// <summary>
		/// Consumers whose callback was held back while suspended, each stored once.
		/// </summary>
		private List<object> callbackConsumers = new List<object>();
		private DoCallbackIntenalDelegate doCallbackIntenalDelegate;

		public delegate void AllProvidersRemoved(object consumer);

		public PendingRecaps(FieldServer fieldServer, AllProvidersRemoved callback)
		{
			if (fieldServer == null)
			{
				throw new ArgumentNullException("fieldServer");
			}

			this.fieldServer = fieldServer;
			this.callback = callback;
			// The delegate is created once so BeginInvoke can be handed a typed target.
			this.doCallbackIntenalDelegate = new DoCallbackIntenalDelegate(DoCallbackInternal);
		}

		private delegate void DoCallbackIntenalDelegate(List<object> consumers);

		private void DoCallbackInternal(List<object> consumers)
		{
			if (this.callback != null)
			{
				foreach (object consumer in consumers)
				{
					this.callback(consumer);
				}
			}
		}

		private void DoCallback(List<object> consumers)
		{
			// An empty list is a no-op, so the Remove overloads can call this without checking
			// first.
			if (consumers.Count > 0)
			{
				lock (this.callbacksSuspendedLock)
				{
					if (this.callbacksSuspended > 0)
					{
						foreach (object consumer in consumers)
						{
							if (!this.callbackConsumers.Contains(consumer))
							{
								this.callbackConsumers.Add(consumer);
							}
						}
						return;
					}

					// When a UI helper exists, the callback is queued and runs later; each caller
					// passes a list it no longer changes, so the queued call sees stable contents.
					if (UiThreadHelper.HasInstance)
					{
						UiThreadHelper.Instance.BeginInvoke(this.doCallbackIntenalDelegate, consumers);
					}
					else
					{
						this.DoCallbackInternal(consumers);
					}
				}
			}
		}

		public void Add(object consumer, FieldProvider fieldProvider, string instrument, string fieldId)
		{
			lock (this.providersLock)
			{
				lock (this.callbacksSuspendedLock)
				{
					// A consumer that gets new pending work must not be reported as finished on
					// resume, so it is taken off the held-back list.
					if (this.callbacksSuspended > 0)
					{
						this.callbackConsumers.Remove(consumer);
					}

					Dictionary<FieldProvider, Dictionary<string, List<string>>> fieldProviders;
					Dictionary<string, List<string>> instruments;
					List<string> fields;

					if (!this.providers.TryGetValue(consumer, out fieldProviders))
					{
						fieldProviders = new Dictionary<FieldProvider, Dictionary<string, List<string>>>();
						this.providers.Add(consumer, fieldProviders);
					}

					if (!fieldProviders.TryGetValue(fieldProvider, out instruments))
					{
						instruments = new Dictionary<string, List<string>>();
						fieldProviders.Add(fieldProvider, instruments);
					}

					if (!instruments.TryGetValue(instrument, out fields))
					{
						fields = new List<string>();
						instruments.Add(instrument, fields);
					}

					// Adding the same field twice keeps a single entry.
					if (!fields.Contains(fieldId))
					{
						fields.Add(fieldId);
					}
				}
			}
		}

		public void Add(object consumer, FieldProvider fieldProvider, string instrument)
		{
			this.Add(consumer, fieldProvider, instrument, "");
		}

		public void Remove(object consumer, FieldProvider fieldProvider, string instrument, string fieldId)
		{
			lock (this.providersLock)
			{
				Dictionary<FieldProvider, Dictionary<string, List<string>>> fieldProviders;
				Dictionary<string, List<string>> instruments;
				List<string> fields;

				if (this.providers.TryGetValue(consumer, out fieldProviders)
					&& fieldProviders.TryGetValue(fieldProvider, out instruments)
					&& instruments.TryGetValue(instrument, out fields))
				{
					// The steps short-circuit in order. For example, if consumer C has provider P
					// with "X" -> ["BID"], then Remove(C, P, "X", "BID") empties the list, drops
					// "X", clears the alias entries of X, drops P, and C is then finished. If any
					// step fails, nothing is reported.
					if (fields.Remove(fieldId) && fields.Count == 0 && instruments.Remove(instrument)
						&& this.InstrumentsEmptyAfterAliasesRemoved(instrument, instruments, fieldId)
						&& fieldProviders.Remove(fieldProvider) && fieldProviders.Count == 0)
					{
						// all handled
						this.providers.Remove(consumer);

						List<object> consumers = new List<object>();
						consumers.Add(consumer);

						// check if the consumer may be a FieldProviderByInstrument.SubstituteConsumer 
						object checkConsumer = consumer;
						// Walks the chain of wrapped consumers. Each wrapped consumer is dropped
						// and reported only if it has no providers left after the same field is
						// stripped. The walk goes on even when a wrapped consumer is still
						// pending, and it stops at the first object that is not a
						// SubstituteConsumer, including null.
						while (checkConsumer is FieldProviderByInstrument.SubstituteConsumer)
						{
							checkConsumer = ((FieldProviderByInstrument.SubstituteConsumer)checkConsumer).Consumer;	// may be another SubstituteConsumer
							if (checkConsumer != null && !this.HasPendingProvidersAfterFieldRemoved(checkConsumer, fieldProvider, instrument, fieldId))
							{
								this.providers.Remove(checkConsumer);
								consumers.Add(checkConsumer);
							}
						}

						this.DoCallback(consumers);
					}
				}
			}
		}

		/// <summary>
		/// Alias entries are removed when their list is empty or whole-instrument (FirstOrDefault
		/// gives null or ""), or when removing fieldId empties them. Returns true only if the
		/// provider has no instruments left at all, aliases or not.
		/// </summary>
		private bool InstrumentsEmptyAfterAliasesRemoved(string instrument, Dictionary<string, List<string>> instruments, string fieldId)
		{
			string[] aliases = this.fieldServer.InstrumentAliases.GetNameAndAliases(instrument);
			foreach (string alias in aliases)
			{
				List<string> fields;
				if (instruments.TryGetValue(alias, out fields))
				{
					if (string.IsNullOrEmpty(fields.FirstOrDefault()) || (fields.Remove(fieldId) && fields.Count == 0))
					{
						instruments.Remove(alias);
					}
				}
			}

			return instruments.Count == 0;
		}

		/// <summary>
		/// This changes state: every provider of the consumer whose alias entries all become empty
		/// is deleted. A consumer that is missing from the map counts as having nothing pending, so
		/// the caller reports it.
		/// </summary>
		private bool HasPendingProvidersAfterFieldRemoved(object consumer, FieldProvider fieldProvider, string instrument, string fieldId)
		{
			bool hasPendingProvidersAfterFieldRemoved = false;

			Dictionary<FieldProvider, Dictionary<string, List<string>>> instrumentsWithFieldProviders;
			if (consumer != null && this.providers.TryGetValue(consumer, out instrumentsWithFieldProviders))
			{
				List<string> instrumentAliases = new List<string>();
				instrumentAliases.AddRange(this.fieldServer.InstrumentAliases.GetNameAndAliases(instrument));
				// Deletions are collected first because the dictionary being enumerated can't be
				// changed inside the foreach.
				List<FieldProvider> providersToDelete = new List<FieldProvider>();
				foreach (KeyValuePair<FieldProvider, Dictionary<string, List<string>>> fieldProvidersWithInstruments in instrumentsWithFieldProviders)
				{
					// CheckWatcherProvider of FieldServer requests _ALL_FIELDS on a substituted instrument WITHOUT letting the instrument itself request those fields!
					// -> So we'll ignore that request for internal purposes from PendingRecaps.
					if (this.ProviderToBeRemoved(fieldProvidersWithInstruments.Value, instrumentAliases, fieldId))
					{
						providersToDelete.Add(fieldProvidersWithInstruments.Key);
					}
				}

				foreach (FieldProvider provider in providersToDelete)
				{
					instrumentsWithFieldProviders.Remove(provider);
				}

				hasPendingProvidersAfterFieldRemoved = instrumentsWithFieldProviders.Count > 0;
			}
			return hasPendingProvidersAfterFieldRemoved;
		}

		/// <summary>
		/// Only instruments in aliasList are touched. A list with two or more fields is left as it
		/// is. Returns true when the provider's instrument map ends up empty, so any unrelated
		/// instrument keeps the provider alive.
		/// </summary>
		private bool ProviderToBeRemoved(Dictionary<string, List<string>> instruments, List<string> aliasList, string fieldId)
		{
			List<string> aliasesToRemove = new List<string>();
			foreach (string instName in instruments.Keys)
			{
				if (aliasList.Contains(instName))
				{
					List<string> flds = instruments[instName];
					if (flds.Count == 1)	// may be we have two identical instruments with differen quality, which one shall we delete
					{
						if (flds[0] == "" || flds[0] == fieldId)	// no field id assigned so far, may be _ALL_FIELDS were requested by a MarketOtherFI
						{
							flds.Clear();
						}
					}

					if (flds.Count == 0)
					{
						aliasesToRemove.Add(instName);
					}
				}
			}

			foreach (string instNameToBeRemoved in aliasesToRemove)
			{
				instruments.Remove(instNameToBeRemoved);
			}

			return instruments.Count == 0;
		}

		/// <summary>
		/// Removes one field of an instrument (with aliases) from every consumer that has this
		/// provider, and reports consumers left with no providers.
		/// </summary>
		public void Remove(FieldProvider fieldProvider, string instrument, string fieldId)
		{
			lock (this.providersLock)
			{
				if (this.providers.Count > 0)
				{
					// The outer map is only read inside the loop; consumers are deleted
					// afterwards, because changing it during enumeration would throw.
					List<object> consumersToDelete = new List<object>();
					string[] instAliases = this.fieldServer.InstrumentAliases.GetNameAndAliases(instrument);
					foreach (KeyValuePair<object, Dictionary<FieldProvider, Dictionary<string, List<string>>>> consumer in this.providers)
					{
						Dictionary<FieldProvider, Dictionary<string, List<string>>> fieldProviders = consumer.Value;
						Dictionary<string, List<string>> instruments;
						if (fieldProviders.TryGetValue(fieldProvider, out instruments))
						{
							foreach (string instAlias in instAliases)
							{
								List<string> fields;
								if (instruments.TryGetValue(instAlias, out fields) && fields.Remove(fieldId))
								{
									if (fields.Count == 0 && instruments.Remove(instAlias))
									{
										// A consumer is added once, at most, because the provider
										// is removed on the first alias that empties it, so later
										// aliases no longer find it.
										if (instruments.Count == 0 && fieldProviders.Remove(fieldProvider) && fieldProviders.Count == 0)
										{
											// all handled
											consumersToDelete.Add(consumer.Key);
										}
									}
								}
							}
						}
					}

					foreach (object consumer in consumersToDelete)
					{
						this.providers.Remove(consumer);
					}

					this.DoCallback(consumersToDelete);
				}
			}
		}

		/// <summary>
		/// Drops the instrument and its aliases for one consumer, whatever fields they hold.
		/// </summary>
		public void Remove(object consumer, FieldProvider fieldProvider, string instrument)
		{
			lock (this.providersLock)
			{
				Dictionary<FieldProvider, Dictionary<string, List<string>>> fieldProviders;
				Dictionary<string, List<string>> instruments;
				if (this.providers.TryGetValue(consumer, out fieldProviders)
					&& fieldProviders.TryGetValue(fieldProvider, out instruments))
				{
					string[] instAliases = this.fieldServer.InstrumentAliases.GetNameAndAliases(instrument);
					foreach (string instAlias in instAliases)
					{
						if (instruments.Remove(instAlias))
						{
							if (instruments.Count == 0 && fieldProviders.Remove(fieldProvider) && fieldProviders.Count == 0)
							{
								// all handled
								List<object> consumers = new List<object>();
								// Only the directly wrapped consumer is reported here, and only
								// when it has no other pending providers.
								if (consumer is FieldProviderByInstrument.SubstituteConsumer)
								{
									object substConsumer = ((FieldProviderByInstrument.SubstituteConsumer)consumer).Consumer;
									// An empty fieldId means only whole-instrument or single empty
									// entries of the wrapped consumer are cleared. Unlike the
									// four-argument Remove, only one level of wrapping is checked,
									// and the wrapped consumer comes first in the callback list.
									if (substConsumer != null && !this.HasPendingProvidersAfterFieldRemoved(substConsumer, fieldProvider, instrument, ""))
									{
										consumers.Add(substConsumer);
										this.providers.Remove(substConsumer);
									}
								}

								this.providers.Remove(consumer);

								consumers.Add(consumer);

								this.DoCallback(consumers);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as the field-level overload, but whole alias entries are removed without looking at
		/// their fields.
		/// </summary>
		public void Remove(FieldProvider fieldProvider, string instrument)
		{
			lock (this.providersLock)
			{
				if (this.providers.Count > 0)
				{
					List<object> consumersToDelete = new List<object>();
					foreach (KeyValuePair<object, Dictionary<FieldProvider, Dictionary<string, List<string>>>> consumer in this.providers)
					{
						Dictionary<FieldProvider, Dictionary<string, List<string>>> fieldProviders = consumer.Value;
						Dictionary<string, List<string>> instruments;
						if (fieldProviders.TryGetValue(fieldProvider, out instruments))
						{
							// The aliases are looked up again for each consumer that has this
							// provider.
							string[] instAliases = this.fieldServer.InstrumentAliases.GetNameAndAliases(instrument);
							foreach (string instAlias in instAliases)
							{
								if (instruments.Remove(instAlias))
								{
									if (instruments.Count == 0 && fieldProviders.Remove(fieldProvider) && fieldProviders.Count == 0)
									{
										// all handled
										consumersToDelete.Add(consumer.Key);
									}
								}
							}
						}
					}

					// Deleting after the loop keeps the enumeration of the outer map valid.
					foreach (object consumer in consumersToDelete)
					{
						this.providers.Remove(consumer);
					}

					this.DoCallback(consumersToDelete);
				}
			}
		}

		public bool CallbacksSuspended
		{
			get
			{
				lock (this.callbacksSuspendedLock)
				{
					return this.callbacksSuspended > 0;
				}
			}
		}

		public void SuspendCallbacks()
		{
			lock (this.callbacksSuspendedLock)
			{
				this.callbacksSuspended++;
			}
		}

		/// <summary>
		/// The count does not go below zero. An extra resume still reaches the flush, but with
		/// nothing held back it does nothing.
		/// </summary>
		public void ResumeCallbacks()
		{
			lock (this.callbacksSuspendedLock)
			{
				if (this.callbacksSuspended > 0)
				{
					this.callbacksSuspended--;
				}

				if (this.callbacksSuspended == 0)
				{
					// A copy is passed because the list is cleared at once and a queued UI
					// callback may run later. DoCallback takes callbacksSuspendedLock again on
					// this thread, and C# lock allows that.
					this.DoCallback(new List<object>(this.callbackConsumers));
					this.callbackConsumers.Clear();
				}
			}
		}

		/// <summary>
		/// Reads under providersLock.
		/// </summary>
		internal bool Contains(FieldProvider provider, object firstConsumer, string instrument, string fieldId)
		{
			Dictionary<FieldProvider, Dictionary<string, List<string>>> fieldProviders;
			Dictionary<string, List<string>> instruments;
			List<string> fields;

			lock (this.providersLock)
			{
				// This is an exact lookup with no alias resolution. Pass "" as fieldId to test for
				// a whole-instrument request.
				return this.providers.TryGetValue(firstConsumer, out fieldProviders)
					&& fieldProviders.TryGetValue(provider, out instruments)
					&& instruments.TryGetValue(instrument, out fields)
					&& fields.Contains(fieldId);
			}
		}
	}
}
