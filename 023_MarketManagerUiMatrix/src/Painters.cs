/*
 * Resolves which painter draws a given consumer. A consumer registered with its own painter or
 * look gets that painter from a per-consumer map, and any other consumer gets the one shared
 * default painter. The default painter is built from the current Appearance and kept in sync by
 * the property setter. GetPainter and TryGetValue read the registrations, AddPainterConsumer and
 * RemovePainterConsumer change them, and Dispose releases the default painter and empties the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix
{
    public class Painters : IDisposable
    {
        /// <summary>
        /// Shared painter for consumers without a specific one; it is null when the current look is
        /// neither a content nor a config appearance.
        /// </summary>
        PainterBase defaultPainter;

        /// <summary>
        /// Per-consumer painters; GetPainter checks this map before falling back to defaultPainter.
        /// </summary>
        Dictionary<IPainterConsumer, PainterBase> spezPainters = new Dictionary<IPainterConsumer, PainterBase>();
        Dictionary<IAppearance, PainterBase> appearancePainters = new Dictionary<IAppearance, PainterBase>();

        /// <summary>
        /// Records membership only and holds no painter; GetPainter does not read it.
        /// </summary>
        List<IPainterConsumer> defaultPainterConsumer = new List<IPainterConsumer>();

        IAppearance appearance;

        #region constructor

        /// <summary>
        /// Assigning through the property rather than the field makes the setter build the matching
        /// default painter at once.
        /// </summary>
        public Painters(IAppearance appearance)
        {
            Appearance = appearance;
        }

        #endregion

        #region properties

        public IAppearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value;

                // A look of the same kind as the current default painter keeps that painter object
                // and only retargets it. For example, a ContentPainter with a new
                // IConfigAppearance falls through to the else branch, is disposed and becomes a
                // ConfigPainter.
                if (value is IContentAppearance && defaultPainter is ContentPainter)
                {
                    (defaultPainter as ContentPainter).Appearance = (IContentAppearance)value;
                }
                else if (value is IConfigAppearance && defaultPainter is ConfigPainter)
                {
                    (defaultPainter as ConfigPainter).Appearance = (IConfigAppearance)value;
                }
                else
                {
                    // A look of another kind replaces the default painter. If the value is neither
                    // content nor config, the old painter is disposed and no default painter remains.
                    if (defaultPainter != null)
                    {
                        defaultPainter.Dispose();
                        defaultPainter = null;
                    }

                    if (value is IContentAppearance)
                    {
                        defaultPainter = new ContentPainter(value as IContentAppearance);
                    }
                    else if (value is IConfigAppearance)
                    {
                        defaultPainter = new ConfigPainter(value as IConfigAppearance);
                    }
                }
            }
        }
        #endregion

        #region methods

        #region add / remove painter
        public void AddPainterConsumer(IPainterConsumer painterConsumer)
        {
            ValidatePainterConsumer(painterConsumer, defaultPainter);

            defaultPainterConsumer.Add(painterConsumer);
        }

        public void AddPainterConsumer(IPainterConsumer painterConsumer, PainterBase painter)
        {
            ValidatePainterConsumer(painterConsumer, painter);

            // Dictionary.Add throws on an existing key, so an earlier entry for this consumer is
            // removed first; adding the same consumer again thus replaces its painter.
            if (spezPainters.ContainsKey(painterConsumer))
            {
                spezPainters[painterConsumer] = null;
                spezPainters.Remove(painterConsumer);
            }

            spezPainters.Add(painterConsumer, painter);
        }

        public void AddPainterConsumer(IPainterConsumer painterConsumer, IAppearance spezAppearance)
        {
            PainterBase spezPainter;

            // A new painter is built to match the kind of the given look; any other kind throws
            // before anything is registered.
            if (!appearancePainters.TryGetValue(spezAppearance, out spezPainter))
            {
                if (spezAppearance is IContentAppearance)
                {
                    spezPainter = new ContentPainter(spezAppearance as IContentAppearance);
                }
                else if (spezAppearance is IConfigAppearance)
                {
                    spezPainter = new ConfigPainter(spezAppearance as IConfigAppearance);
                }
                else
                {
                    throw new Exception("MarketManager.Ui.Matrix.Painters: in die Methode AddPainterConsumer wurde undefiniertes Appearance übergeben.");
                }
            }

            AddPainterConsumer(painterConsumer, spezPainter);
        }

        public bool RemovePainterConsumer(IPainterConsumer painterConsumer)
        {
            // The result reports only the specific-painter map; whether the consumer was in the
            // default list does not change it.
            bool ret = spezPainters.Remove(painterConsumer);
            if (defaultPainterConsumer.Contains(painterConsumer))
            {
                defaultPainterConsumer.Remove(painterConsumer);
            }

            return ret;
        }

        public bool RemovePainter(PainterBase painterBase)
        {
            bool result = false;
            foreach (PainterBase painter in this.spezPainters.Values)
            {
                if (painter == painterBase)
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion

        public bool HasDefaultPainter(IPainterConsumer painterConsumer)
        {
            // GetPainter still prefers an entry in spezPainters, so a consumer listed here can be
            // served a specific painter.
            return this.defaultPainterConsumer.Contains(painterConsumer);
        }

        private void Clear()
        {
            // Only the default painter is disposed; specific painters are just dropped from the
            // map, not disposed.
            if (defaultPainter != null)
            {
                defaultPainter.Dispose();
                defaultPainter = null;
            }
            ClearSpezPainters();
        }

        public bool ValidatePainterConsumer(IPainterConsumer painterConsumer, PainterBase painter)
        {
            return true;
        }

        private void ClearSpezPainters()
        {
            spezPainters.Clear();
        }

        public PainterBase GetPainter(IPainterConsumer painterConsumer)
        {
            // A specific entry wins; otherwise the default is returned, which is null when the
            // current look is of neither supported kind.
            if (spezPainters.ContainsKey(painterConsumer))
            {
                return spezPainters[painterConsumer];
            }

            return defaultPainter;
        }

        public bool TryGetValue(IPainterConsumer painterConsumer, out PainterBase painter)
        {
            // Looks only at specific painters: a consumer served by the default painter yields
            // false, and so does one stored with a null painter.
            if (spezPainters.TryGetValue(painterConsumer, out painter) && painter != null)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Clear();
        }

        #endregion
    }
}
