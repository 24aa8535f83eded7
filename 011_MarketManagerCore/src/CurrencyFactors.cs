/*
 * A two-level table of conversion factors between currency names, where factors[name][base] holds
 * the factor from name to base. Add stores each pair in both directions using the reciprocal, so a
 * lookup works either way round. A repeated pair is logged and the first value is kept.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Core
{
    public class CurrencyFactors
    {
        Dictionary<string, Dictionary<string, double>> factors = new Dictionary<string, Dictionary<string, double>>();

        private void AddInternal(string name, string @base, double factor)
        {
            Dictionary<string, double> currencyFactors;

            // If there is no dictionary for the given name, create one.
            if (!factors.TryGetValue(name, out currencyFactors))
            {
                currencyFactors = new Dictionary<string, double>();
                factors.Add(name, currencyFactors);
            }

            if (currencyFactors.ContainsKey(@base))
            {
                AppUtils.Logger.Info("CurrencyFactors: mehrfacher Faktor für '" + name + "'->'" + @base + "'.");
            }
            else
            {
                currencyFactors.Add(@base, factor);
            }
        }

        internal void Add(string name, string @base, double factor)
        {
            AddInternal(name, @base, factor);
            // Example: Add("A", "B", 0.01) stores A->B 0.01 and B->A 100. A factor of 0 stores an
            // infinite reverse factor, and if either direction already exists only that direction
            // is skipped.
            AddInternal(@base, name, 1.0 / factor);
        }

        // Is there an entry for 'name'?
        public bool Contains(string name)
        {
            return factors.ContainsKey(name);
        }

        // Get all factors of the given 'name'.
        public bool TryGetBases(string name, out Dictionary<string, double> bases)
        {
            Dictionary<string, double> baseFactors;

            // Returns a copy, so callers can iterate or change the result without affecting the
            // table.
            if (factors.TryGetValue(name, out baseFactors))
            {
                bases = new Dictionary<string, double>();

                foreach(KeyValuePair<string, double> keyValuePair in baseFactors)
                {
                    bases.Add(keyValuePair.Key, keyValuePair.Value);
                }

                return true;
            }

            bases = null;

            return false;
        }

        // Is there a factor for the pair 'name'-'base'?
        public bool Contains(string name, string @base)
        {
            Dictionary<string, double> currencyFactors;

            if (factors.TryGetValue(name, out currencyFactors))
            {
                // Gives the same answer as a key lookup, done by a linear scan over the bases.
                foreach (string currency in currencyFactors.Keys)
                {
                    if (currency == @base)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool TryGetFactor(string name, string @base, out double factor)
        {
            Dictionary<string, double> currencyFactors;

            if (factors.TryGetValue(name, out currencyFactors))
            {
                if (currencyFactors.TryGetValue(@base, out factor))
                {
                    return true;
                }
            }

            // Set to NaN on failure, so an unchecked factor turns any arithmetic it enters into
            // NaN.
            factor = Double.NaN;

            return false;
        }
    }
}
