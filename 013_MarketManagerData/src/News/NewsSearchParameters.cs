namespace MarketManager.Data.News
{
    using System;
    using MarketManager.Core;
    using static MarketManager.Data.Fields.FieldCache;
    using GALSATO.MarketServer.Core;
    using System.Text;

    /// <summary>
    /// Some objects that can be used for News search or configured search.
    /// </summary>
    public class NewsSearchParameters : System.ICloneable
    {
        /// <summary>
        /// Lower bound for both timestamps. The setters clamp anything earlier to midnight at the
        /// start of 2000, and a freshly constructed search starts here.
        /// </summary>
        public static readonly DateTime MinTimeStamp = new DateTime(2000, 1, 1);
        /// <summary>
        /// Upper bound is midnight at the start of the last day of 2099. A later time on that same
        /// day, such as 10:00, is therefore clamped back to 00:00.
        /// </summary>
        public static readonly DateTime MaxTimeStamp = new DateTime(2099, 12, 31);

        /// <summary>
        /// The field, not the Version getter, decides whether an S_Categories assignment remaps old
        /// category codes. A fresh instance holds "1", and MappingNewsKategories sets it to "2"
        /// once it has run.
        /// </summary>
        private string version = "1";
        /// <summary>
        /// Only ChangeANDOperatorToOROperator sets this to true, and Clone carries it over. Nothing
        /// in this class sets it back to false.
        /// </summary>
        private bool hasChangedAndOperatorToOrOperator = false;
        private bool isProviderCodeBasedSearch;

        /// <summary>
        /// Each of the five lists is created with this instance as its owner, and providerCodes
        /// starts as an empty string rather than null. A plain new instance spans MinTimeStamp to
        /// MaxTimeStamp, has UseEndDate false and has every other Use flag true.
        /// </summary>
        public NewsSearchParameters()
        {
            this.categories = new NewsSearchParameter(this);
            this.keywords = new NewsSearchParameter(this);
            this.languages = new NewsSearchParameter(this);
            this.providers = new NewsSearchParameter(this);
            this.references = new NewsSearchParameter(this);
            this.providerCodes = string.Empty;
        }

        /// <summary>
        /// Search parameters, which need to be set during the license check. 
        /// To display a warning label in the frontend.
        /// </summary>
        public bool HasChangedAndOperatorToOrOperator
        {
            get
            {
                // Once an AND was converted in Languages or Providers, this stays true for the
                // life of the instance, even if later assignments contain no AND.
                return this.hasChangedAndOperatorToOrOperator;
            }
        }

        /// <summary>
        /// Gibt die Version der Kategorien zurück oder setzt sie.
        /// </summary>
        /// <value>Die Version als String.</value>
        /// <remarks>Die Properities wird benötigt, um zu prüfen, ob Kategorien alten Kategorie Mapping umgewandelt werden müssen.
        /// <para>Die Prpoperty wird beim S_Categories Setzen überschrieben, um zu prüfen, ob Kategorien geupdatet werden müssen.
        /// Falls die Version Kleiner als zwei ist, werden die Kategorien gemappt.</para>
        /// </remarks>
        public string Version
        {
            get
            {
                // The getter never returns "1", because a stored "1" is reported as "2". Anything
                // that reads Version and assigns it back before S_Categories therefore stores "2",
                // and that S_Categories assignment then skips the mapping.
                if (this.version == "1")
                {
                    // Änderung zur Version 2 des News-Providerfeedes
                    return "2";
                }
                else
                {
                    return this.version;
                }
            }
            set
            {
                // Any string is accepted. A value that does not parse as an integer makes the
                // S_Categories setter treat the search as older than version 2 and remap.
                this.version = value;
            }
        }
        
        /// <summary>
        /// Gibt an, ob die Suche nach ProviderCodes erfolgt (GALSATO?) oder nach Providern.
        /// </summary>
        /// <value><c>true</c> wenn auf GALSATO, ansonsten <c>false</c>.</value>
        /// <remarks>
        /// Die Property ist seid 6.00.003 nicht mehr nötig. Bleibt aber auf Grund von Abwertskompatibilität erhalten (wegen gespeicherter eigener Suchen).
        /// <para>Grund für Abwärtskompabilität ist, dass Werte in Suchen von Web-Provider, direkt in die Property ProviderCodes gelegt werden.
        /// Da noch nicht angepasst werden konnte, da ein neuer Webservice das Feld anders nutzt.
        /// Ist die Variable intern auf ein default gesetzt sind (vor allem für neue Werte), muss noch geprüft werden, ob Property aus einer Webserivce
        /// compatible muss.</para></remarks>
        public bool IsProviderCodeBasedSearch
        {
            get
            {
                return this.isProviderCodeBasedSearch;
            }
            set
            {
                this.isProviderCodeBasedSearch = value;
            }
        }
        
        /// <summary>
        /// Erstellt ein Standard-Suchobjekt für News.
        /// </summary>
        public static NewsSearchParameters Default
        {
            get
            {
                // Starts from Empty, so the default search has the same rolling start day and open
                // end.
                NewsSearchParameters searchParameters = NewsSearchParameters.Empty;

                // Only the keyword list differs from Empty. UseKeywords is already true, so this
                // "*" takes part in the hash and in the search.
                searchParameters.keywords.Value = "*";
                return searchParameters;
            }
        }

        /// <summary>
        /// Gibt ein leeres NewsSearchParameters-Objekt zurück.
        /// </summary>
        public static NewsSearchParameters Empty // Auch Synonym für volle Suche zurückzuverwenden. Alle Selecten.
        {
            get
            {
                NewsSearchParameters searchParameters = new NewsSearchParameters();

                // Used when AppUtils.Settings is null, and also passed to GetInt as its fallback
                // value.
                int searchDaysOffset = 14;

                if (AppUtils.Settings != null)
                {
                    searchDaysOffset = AppUtils.Settings.GetInt("NEWS_EMPTY_SEARCH_STARTDAY_OFFSET", searchDaysOffset);
                }

                DateTime searchStart = DateTime.Now;
                // Date drops the time of day, so the window starts at local midnight. With the
                // default 14 and a call at 15:40, the start is 00:00 fourteen days back, which is
                // 14 days and 15 hours 40 minutes before now.
                searchStart = searchStart.Date;

                // Writes the field directly and bypasses the StartTimeStamp setter, so nothing is
                // clamped, logged or invalidated. A negative setting puts the start in the future,
                // and a very large one can fall before MinTimeStamp. EndTimeStamp stays at
                // MaxTimeStamp and UseEndDate stays false.
                searchParameters.startTimeStamp = searchStart.Subtract(new TimeSpan(searchDaysOffset, 0, 0, 0));
                return searchParameters;
            }
        }

        public int SearchId
        {
            // Derived from content, not identity. Two instances with the same hashed criteria
            // share a SearchId, and the value changes whenever a hashed field changes, so anything
            // stored under an old SearchId is not found under the new one.
            get { return this.GetHashCode(); }
        }

        /// <summary>
        /// Stichwortsuche.
        /// </summary>
        /// <remarks>
        /// Dieser Parameter wird ausgewertet, wenn beim Aufruf <see cref="UseKeywords"/> auf TRUE gesetzt wurde.
        /// </remarks>
        public NewsSearchParameter Keywords
        {
            get
            {
                return this.keywords;
            }
            set
            {
                // Not checked for null. GetHashCode (while UseKeywords is true) and Clone both
                // call methods on this list and would throw on null.
                this.keywords = value;
            }
        }
        private NewsSearchParameter keywords;

        /// <summary>
        /// Gibt die verwendeten Kategorien des Suchobjekts zurück oder legt diese fest.
        /// </summary>
        /// <value>Das NewsSearchParameter-Objekt, welches die Kategorien beinhaltet.</value>
        /// <remarks>Diese Parameter werden ausgewertet, wenn beim Aufruf <see cref="UseCategories"/> auf TRUE gesetzt wurde.</remarks>
        public NewsSearchParameter Categories
        {
            get
            {
                return this.categories;
            }
            set
            {
                // Not checked for null. GetHashCode (while UseCategories is true) and Clone call
                // methods on it. Assigning here skips the old-code mapping done by S_Categories.
                this.categories = value;
            }
        }
        private NewsSearchParameter categories;

        /// <summary>
        /// Gibt die verwendeten Referenzen des Suchobjekts zurück oder legt diese fest.
        /// </summary>
        /// <value>Das NewsSearchParameter-Objekt, welches die Referenzen beinhaltet.</value>
        /// <remarks>Diese Parameter werden ausgewertet, wenn beim Aufruf <see cref="UseReferences"/> auf TRUE gesetzt wurde.</remarks>
        public NewsSearchParameter References
        {
            get
            {
                return this.references;
            }
            set
            {
                // Not checked for null. GetHashCode (while UseReferences is true) and Clone call
                // methods on it.
                this.references = value;
            }
        }
        private NewsSearchParameter references;

        /// <summary>
        /// Gibt die verwendeten Sprachen des Suchobjekts zurück oder legt diese fest.
        /// </summary>
        /// <value>Das NewsSearchParameter-Objekt, welches die Sprachen beinhaltet.</value>
        /// <remarks>Diese Parameter werden ausgewertet, wenn beim Aufruf <see cref="UseLanguages"/> auf TRUE gesetzt wurde.</remarks>
        public NewsSearchParameter Languages
        {
            get
            {
                return this.languages;
            }
            set
            {
                // Assigning here skips the AND-to-OR conversion that S_Languages applies. Null
                // would make GetHashCode and Clone throw.
                this.languages = value;
            }
        }
        private NewsSearchParameter languages;

        public NewsSearchParameter Providers
        {
            get
            {
                return this.providers;
            }
            set
            {
                // Assigning here skips the AND-to-OR conversion that S_Providers applies. Null
                // would make GetHashCode and Clone throw.
                this.providers = value;
            }
        }
        private NewsSearchParameter providers;

        /// <summary>
        /// A plain string, not a NewsSearchParameter list. It gets no AND-to-OR handling, and Clone
        /// copies the reference.
        /// </summary>
        public string ProviderCodes
        {
            get
            {
                return this.providerCodes;
            }
            set
            {
                this.providerCodes = value;
            }
        }
        private string providerCodes;

        /// <summary>
        /// Gibt an, ob beim Aufruf der End-Timestamp der Suche verwendet werden soll.
        /// </summary>
        /// <value><see langword="true"/>, wenn beim Aufruf die End-Timestamp verwendet werden soll, ansonsten <see langword="false"/>.</value>
        /// <remarks>
        /// <para>
        /// Ist der Wert <see langword="false"/>, dann werden bis auf fahrende Einträge <see cref="EndTimeStamp"/>
        /// ignoriert und <b>keine</b> Einträge aus der Zukunft selektiert.
        /// </para>
        /// </remarks>
        public bool UseEndDate
        {
            get
            {
                return this.useEndDate;
            }
            set
            {
                // Setting the flag does not re-check the pair. The StartTimeStamp setter keeps
                // start at or before end only while this flag is true, so enabling it later can
                // leave a start that is after the end.
                this.useEndDate = value;
            }
        }
        private bool useEndDate;

        /// <summary>
        /// Gibt die gesetzten Kategorien als String-Array zurück oder legt diese fest.
        /// </summary>
        /// <value>Ein String-Array der verwendeten Kategorien</value>
        /// <remarks>Diese Parameter werden ausgewertet, wenn beim Aufruf <see cref="UseCategories"/> auf TRUE gesetzt wurde.</remarks>
        public String[] S_Categories
        {
            get
            {
                // Returns the current list as stored. The getter never maps codes, whatever
                // Version holds.
                return NewsSearchParameter.Serialize(this.categories);
            }
            set
            {
                // int.TryParse writes 0 into this variable when parsing fails, so the initial 1 is
                // never used. A null or non-numeric version gives 0 and takes the mapping branch.
                int newsVersionNumber = 1;

                // Reads the field, so Version has to be assigned before S_Categories if a stored
                // "2" is to prevent remapping.
                int.TryParse(this.version, out newsVersionNumber);

                if (newsVersionNumber < 2)
                {
                    // Bei alter Version müssen Kategorien umgemapped werden in eine großes und umfassende Kategorie Liste
                    this.categories = NewsSearchParameter.Deserialize(value, this);
                    // Must run after the raw codes are stored, because the mapping reads
                    // Categories and then replaces it with the mapped list.
                    this.MappingNewsKategories();
                }
                else
                {
                    // Keine feste Überprüfung bzw. Konvertierung ab News Version 2. Dafür sorgt der News-Web-Provider
                    this.categories = NewsSearchParameter.DeserializeOnlyByMetadata(value, this, NewsServerBase.NewsSelectors.Categories);
                }
            }
        }

        /// <summary>
        /// Gibt die gesetzten Stichwörter ale String-Array zurück oder legt diese fest.
        /// </summary>
        /// <value>Ein String-Array der verwendeten Stiochwörter.</value>
        /// <remarks>Diese Parameter werden ausgewertet, wenn beim Aufruf <see cref="UseKeywords"/> auf TRUE gesetzt wurde.</remarks>
        public String[] S_Keywords
        {
            get
            {
                return NewsSearchParameter.Serialize(this.keywords);
            }
            set
            {
                // Keywords and references go through plain Deserialize rather than the
                // selector-based path. They also keep any AND operators.
                this.keywords = NewsSearchParameter.Deserialize(value, this);
            }
        }

        public String[] S_Languages
        {
            get
            {
                return NewsSearchParameter.Serialize(this.languages);
            }
            set
            {
                this.languages = NewsSearchParameter.DeserializeOnlyByMetadata(value, this, NewsServerBase.NewsSelectors.Languages);
                // Runs after the list is stored and changes its nodes in place. Whether anything
                // changed is recorded in HasChangedAndOperatorToOrOperator.
                this.ChangeANDOperatorToOROperator(this.languages);
            }
        }

        public String[] S_Providers
        {
            get
            {
                return NewsSearchParameter.Serialize(this.providers);
            }
            set
            {
                this.providers = NewsSearchParameter.DeserializeOnlyByMetadata(value, this, NewsServerBase.NewsSelectors.Providers);
                // Same conversion as for languages: after this, provider entries only carry OR,
                // and the flag records that a change happened.
                this.ChangeANDOperatorToOROperator(this.providers);
            }
        }

        /// <summary>
        /// Gibt die gesetzten Referenzen ale String-Array zurück oder legt diese fest.
        /// </summary>
        /// <value>Ein String-Array der verwendeten Referenzen.</value>
        /// <remarks>Diese Parameter werden ausgewertet, wenn beim Aufruf <see cref="UseReferences"/> auf TRUE gesetzt wurde.</remarks>
        public String[] S_References
        {
            get
            {
                return NewsSearchParameter.Serialize(this.references);
            }
            set
            {
                this.references = NewsSearchParameter.Deserialize(value, this);
            }
        }

        /// <summary>
        /// Gibt den für die Stichwörter verwendeten logischen Operator zurück oder setzt diesen.
        /// </summary>
        /// <value>Der logische Operator, der für die Stichwörter verwendet wird.</value>
        public GALSATO.MarketServer.Core.enumLogicalSearchOperator KeywordsOperator
        {
            get
            {
                return this.keywordsOperator;
            }
            set
            {
                this.keywordsOperator = value;
            }
        }
        private GALSATO.MarketServer.Core.enumLogicalSearchOperator keywordsOperator;

        /// <summary>
        /// Gibt den für die Kategorien verwendeten logischen Operator zurück oder setzt diesen.
        /// </summary>
        /// <value>Der logische Operator, der für die Kategorien verwendet wird.</value>
        public GALSATO.MarketServer.Core.enumLogicalSearchOperator CategoriesOperator
        {
            get
            {
                return this.categoriesOperator;
            }
            set
            {
                this.categoriesOperator = value;
            }
        }
        private GALSATO.MarketServer.Core.enumLogicalSearchOperator categoriesOperator;

        /// <summary>
        /// Gibt den für die Referenzen verwendeten logischen Operator zurück oder setzt diesen.
        /// </summary>
        /// <value>Der logische Operator, der für die Referenzen verwendet wird.</value>
        public GALSATO.MarketServer.Core.enumLogicalSearchOperator ReferencesOperator
        {
            get
            {
                return this.referencesOperator;
            }
            set
            {
                this.referencesOperator = value;
            }
        }
        private GALSATO.MarketServer.Core.enumLogicalSearchOperator referencesOperator;

        public GALSATO.MarketServer.Core.enumLogicalSearchOperator ProvidersOperator
        {
            get
            {
                return this.providersOperator;
            }
            set
            {
                this.providersOperator = value;
            }
        }
        private GALSATO.MarketServer.Core.enumLogicalSearchOperator providersOperator;

        public GALSATO.MarketServer.Core.enumLogicalSearchOperator LanguagesOperator
        {
            get
            {
                return this.languagesOperator;
            }
            set
            {
                this.languagesOperator = value;
            }
        }
        private GALSATO.MarketServer.Core.enumLogicalSearchOperator languagesOperator;

        public GALSATO.MarketServer.Core.enumLogicalSearchOperator GalsatoCategoriesOperator
        {
            get
            {
                // The property name and the backing field differ. Clone copies
                // providerCodesOperator, which is this value.
                return this.providerCodesOperator;
            }
            set
            {
                this.providerCodesOperator = value;
            }
        }
        private GALSATO.MarketServer.Core.enumLogicalSearchOperator providerCodesOperator;
        /// <summary>
        /// Gibt den unteren Grenzwert des Zeitfilters zurück. oder legt diesen fest.
        /// </summary>
        /// <value>Der Grenzwert, aber dem der Zeitfilter abfragt.</value>
        /// <remarks>
        /// Falls der Wert kleiner als MinTimestamp wird MinTimestamp genutzt.
        /// <para>Falls der Wert größer als MaxTimestamp wird MaxTimestamp genutzt.</para>
        /// <para>Falls der Wert größer als der EndTimestamp wird EndTimestamp genutzt.</para>
        /// </remarks>
        public DateTime StartTimeStamp
        {
            get
            {
                return this.startTimeStamp;
            }
            set
            {
                // Assigning the current value does nothing: no log entry and no Invalidate.
                if (value != this.startTimeStamp)
                {
                    // Out-of-range values are clamped and logged, and this branch never looks at
                    // EndTimeStamp. Setting a start beyond MaxTimeStamp therefore stores
                    // MaxTimeStamp even when the end is earlier.
                    if (value < MinTimeStamp || value > MaxTimeStamp)
                    {
                        if (value < MinTimeStamp)
                        {
                            this.startTimeStamp = MinTimeStamp;
                        }
                        else if (value > MaxTimeStamp)
                        {
                            this.startTimeStamp = MaxTimeStamp;
                        }

                        AppUtils.Logger.Info("NewsSearchParameters: StartTimeStamp konnte nicht gesetzt werden. Neuer Wert befindet sich nicht im erlaubten Zeitraum.");
                    }
                    else
                    {
                        // The start is limited by the end only while UseEndDate is true. With the
                        // flag false, any in-range start is kept, even one later than
                        // EndTimeStamp.
                        if (this.UseEndDate)
                        {
                            if (this.EndTimeStamp < value)
                            {
                                // Clamped rather than rejected, so a start after the end collapses
                                // the window onto the single instant EndTimeStamp.
                                this.startTimeStamp = this.EndTimeStamp;

                                AppUtils.Logger.Info("NewsSearchParameters: StartTimeStamp konnte nicht gesetzt werden. Neuer Wert ist größer als EndTimeStamp.");
                            }
                            else
                            {
                                this.startTimeStamp = value;
                            }
                        }
                        else
                        {
                            this.startTimeStamp = value;
                        }
                    }
                    // Runs for every differing value, including clamped ones. For example, setting
                    // an earlier year while the start is already MinTimeStamp stores the same
                    // value but still logs and invalidates.
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Empty and Default overwrite this with a start counted back from today.
        /// </summary>
        private DateTime startTimeStamp = NewsSearchParameters.MinTimeStamp;
        /// <summary>
        /// Gibt den oberen Grenzwert des Zeitfilters zurück oder legt diesen fest.
        /// </summary>
        /// <value>Der Grenzwert, aber dem der Zeitfilter abfragt.</value>
        /// <remarks>
        /// Falls der Wert kleiner als MinTimestamp wird MinTimestamp genutzt.
        /// <para>Falls der Wert größer als MaxTimestamp wird MaxTimestamp genutzt.</para>
        /// <para>Falls der Wert kleiner als der StartTimestamp wird StartTimestamp genutzt.</para>
        /// </remarks>
        public DateTime EndTimeStamp
        {
            get
            {
                return this.endTimeStamp;
            }
            set
            {
                if (value != this.endTimeStamp)
                {
                    // DateTime.MinValue means "no end". It switches UseEndDate off and then falls
                    // into the clamp below, which stores MinTimeStamp. While UseEndDate is false,
                    // that stored end is left out of the hash.
                    if (value == DateTime.MinValue)
                    {
                        this.UseEndDate = false;
                    }
                    if (value < MinTimeStamp || value > MaxTimeStamp)
                    {
                        if (value < MinTimeStamp)
                        {
                            this.endTimeStamp = MinTimeStamp;
                        }
                        else if (value > MaxTimeStamp)
                        {
                            this.endTimeStamp = MaxTimeStamp;
                        }

                        AppUtils.Logger.Info("NewsSearchParameters: EndTimeStamp konnte nicht gesetzt werden. Neuer Wert befindet sich nicht im erlaubten Zeitraum.");
                    }
                    else
                    {
                        // Unlike the start setter, this check applies whether or not UseEndDate is
                        // true. An end before the start is raised to the start even for a search
                        // that ignores the end.
                        if (this.StartTimeStamp > value)
                        {
                            this.endTimeStamp = this.StartTimeStamp;

                            AppUtils.Logger.Info("NewsSearchParameters: EndTimeStamp konnte nicht gesetzt werden. Neuer Wert ist kleiner als StartTimeStamp.");
                        }
                        else
                        {
                            this.endTimeStamp = value;
                        }
                    }
                    // Called for every differing value, including clamped ones, the same as for
                    // StartTimeStamp.
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// With UseEndDate false by default, this end is neither hashed nor used to limit the
        /// start.
        /// </summary>
        private DateTime endTimeStamp = NewsSearchParameters.MaxTimeStamp;

        /// <summary>
        /// Gibt die maximale Ergebnisanzahl zurück oder legt diese fest.
        /// </summary>
        /// <value>Die Ergebnisanzahl als Ganzzahl.</value>
        public int MaxResults
        {
            get
            {
                return this.maxResults;
            }
            set
            {
                // No range check is made, so zero and negative values are stored as given. Only an
                // actual change triggers Invalidate.
                if (value != this.maxResults)
                {
                    this.maxResults = value;
                    this.Invalidate();
                }
            }
        }
        private int maxResults = 100;

        /// <summary>
        /// Unique ID of the news alert the current search is referenced from 
        /// </summary>
        public Guid NewsAlertId
        {
            get
            {
                return this.newsAlertId;
            }
            set
            {
                this.newsAlertId = value;
            }
        }
        /// <summary>
        /// Guid.Empty means the search is not tied to a news alert. This value is not hashed, so
        /// two searches that differ only here compare equal.
        /// </summary>
        private Guid newsAlertId = Guid.Empty;

        /// <summary>
        /// Gibt an, ob die Stichwortsuche verwendet werden soll oder nicht.
        /// </summary>
        /// <value>
        /// <see langword="true" />, wenn Stichwörter verwendet werden sollen, ansonsten <see langword="false" />
        /// </value>
        /// <remarks>
        /// <para>
        /// Das <see cref="NewsSearchParameters"/>-Objekt, welches beim Aufruf verwendet wird, enthält in der
        /// Member-Variable <see cref="Keywords"/> eine Zeichenfolge für die Suche. Bei der Ausführung wird ausgewertet,
        /// ob die Variable <see cref="UseKeywords"/> auf <see langword="true" /> gesetzt ist.
        /// </para>
        /// <para>
        /// Ist die Variable <see cref="UseKeywords"/> auf <see langword="true" /> gesetzt, wird nach der Zeichenfolge
        /// in der Member-Variable <see cref="Keywords"/> gesucht. Ist die Variable auf false gesetzt, wird <b>NICHT</b>
        /// nach der Zeichenfolge in Member-Variable <see cref="Keywords"/> gesucht. Die zurück gegebene Trefferliste
        /// ist in diesem Fall abhängig von den weiteren im <see cref="NewsSearchParameters"/>-Objekt verwendeten
        /// Parametern.
        /// </para> 
        /// </remarks>
        public bool UseKeywords
        {
            get
            {
                return this.useKeywords;
            }
            set
            {
                this.useKeywords = value;
            }
        }
        /// <summary>
        /// All Use flags default to true except UseEndDate.
        /// </summary>
        private bool useKeywords = true;

        /// <summary>
        /// Gibt an, ob die Kategoriesuche verwendet werden soll oder nicht.
        /// </summary>
        /// <value>
        /// <see langword="true" />, wenn Kategorien verwendet werden sollen, ansonsten <see langword="false" />
        /// </value>
        /// <remarks>
        /// <para>
        /// Das <see cref="NewsSearchParameters"/>-Objekt, welches beim Aufruf verwendet wird, enthält in der
        /// Member-Variable <see cref="Keywords"/> eine Kategorie für die Suche. Bei der Ausführung wird ausgewertet,
        /// ob die Variable <see cref="UseCategories"/> auf <see langword="true" /> gesetzt ist.
        /// </para>
        /// <para>
        /// Ist die Variable <see cref="UseCategories"/> auf <see langword="true" /> gesetzt, wird nach der Kategorie
        /// in der Member-Variable <see cref="Categories"/> gesucht. Ist die Variable auf false gesetzt, wird
        /// <b>NICHT</b> nach der Kategorie in Member-Variable <see cref="Categories"/> gesucht. Die zurück gegebene
        /// Trefferliste ist in diesem Fall abhängig von den weiteren im <see cref="NewsSearchParameters"/>-Objekt
        /// verwendeten
        /// Parametern.
        /// </para> 
        /// </remarks>
        public bool UseCategories
        {
            get
            {
                return this.useCategories;
            }
            set
            {
                this.useCategories = value;
            }
        }
        private bool useCategories = true;

        /// <summary>
        /// Gibt an, ob die Suche in den Referenzen verwendet werden soll oder nicht.
        /// </summary>
        /// <value>
        /// <see langword="true" />, wenn Referenzen verwendet werden sollen, ansonsten <see langword="false" />
        /// </value>
        /// <remarks>
        /// <para>
        /// Das <see cref="NewsSearchParameters"/>-Objekt, welches beim Aufruf verwendet wird, enthält in der
        /// Member-Variable <see cref="Keywords"/> eine Referenz für die Suche. Bei der Ausführung wird ausgewertet,
        /// ob die Variable <see cref="UseReferences"/> auf <see langword="true" /> gesetzt ist.
        /// </para>
        /// <para>
        /// Ist die Variable <see cref="UseReferences"/> auf <see langword="true" /> gesetzt, wird nach der Referenz
        /// in der Member-Variable <see cref="References"/> gesucht. Ist die Variable auf false gesetzt, wird
        /// <b>NICHT</b> nach der Referenz in Member-Variable <see cref="References"/> gesucht. Die zurück gegebene
        /// Trefferliste ist in diesem Fall abhängig von den weiteren im <see cref="NewsSearchParameters"/>-Objekt
        /// verwendeten
        /// Parametern.
        /// </para> 
        /// </remarks>
        public bool UseReferences
        {
            get
            {
                return this.useReferences;
            }
            set
            {
                this.useReferences = value;
            }
        }
        private bool useReferences = true;

        public bool UseLanguages
        {
            get
            {
                return this.useLanguages;
            }
            set
            {
                this.useLanguages = value;
            }
        }
        private bool useLanguages = true;

        public bool UseProviders
        {
            get
            {
                return this.useProviders;
            }
            set
            {
                this.useProviders = value;
            }
        }
        private bool useProviders = true;

        public bool UseProviderCodes
        {
            get
            {
                return this.useProviderCodes;
            }
            set
            {
                this.useProviderCodes = value;
            }
        }
        /// <summary>
        /// Gates only whether providerCodes enters the hash here. It is independent of
        /// IsProviderCodeBasedSearch.
        /// </summary>
        private bool useProviderCodes = true;

        /// <summary>
        /// The static factory call takes no argument, so it does not say which search changed.
        /// Within this class, only the StartTimeStamp, EndTimeStamp and MaxResults setters call it;
        /// changes to lists, operators or Use flags do not.
        /// </summary>
        internal void Invalidate()
        {
            NewsSearchParametersFactory.Invalidate();
        }

        /// <summary>
        /// Liefert den HashCode der Instanz.
        /// </summary>
        /// <returns>Der HashCode der Instanz als Ganzzahl.</returns>
        /// <remarks>Zunächst werden alle verwendeten Eigenschaften zu einem String zusammengefasst und im Anschluss
        /// ein HashCode der resultierenden Zeichenfolge berechnet.</remarks>
        public override int GetHashCode()
        {
            // Each list is added only while its Use flag is true, so disabled criteria do not
            // affect the hash. Two searches that differ only in a disabled list compare equal. The
            // parts are joined without separators.
            StringBuilder stringBuilder = new StringBuilder();

            if (this.useKeywords)
            {
                stringBuilder.Append(this.keywords.ToString());
            }
            if (this.useCategories)
            {
                stringBuilder.Append(this.categories.ToString());
            }
            if (this.useLanguages)
            {
                stringBuilder.Append(this.languages.ToString());
            }
            if (this.useReferences)
            {
                stringBuilder.Append(this.references.ToString());
            }
            if (this.useProviders)
            {
                stringBuilder.Append(this.providers.ToString());
            }
            if (this.useProviderCodes)
            {
                stringBuilder.Append(this.providerCodes);
            }

            // The start is always included. DateTime.ToString() uses the current culture's general
            // format, which drops milliseconds. Times within the same second therefore hash the
            // same, and the text, and so the hash, depends on the culture.
            stringBuilder.Append(this.startTimeStamp.ToString());
            // Always part of the hash; no Use flag gates it.
            stringBuilder.Append(this.IsProviderCodeBasedSearch.ToString());

            // The end counts only while UseEndDate is true.
            if (this.useEndDate)
            {
                stringBuilder.Append(this.endTimeStamp.ToString());
            }

            // The separate operator fields (KeywordsOperator and the rest), MaxResults,
            // NewsAlertId, Version and the AND-to-OR flag are not in the string. None of them
            // affects the hash, SearchId or Equals.
            return stringBuilder.ToString().GetHashCode();
        }

        /// <summary>
        /// Überprüft ob die aktuelle Instanz identisch mit dem übergebenen Objekt ist.
        /// </summary>
        /// <param name="obj">Das Objekt, mit welchem die aktuelle Instanz verglichen wird.</param>
        /// <returns><c>true</c> wenn zwei Instanzen gleich sind, ansonsten <see langword="false"/>.</returns>
        public override bool Equals(object obj)
        {
            // Equality is hash equality. Everything GetHashCode leaves out is ignored here too,
            // and two different strings with the same hash also compare equal.
            NewsSearchParameters sparams = obj as NewsSearchParameters;
            if ((object)sparams != null)
            {
                return this.GetHashCode() == sparams.GetHashCode();
            }
            // Here obj is null or not a NewsSearchParameters, so reference equality with this
            // instance always gives false.
            return base.Equals(obj);
        }
        public static bool operator ==(NewsSearchParameters lhs, NewsSearchParameters rhs)
        {
            // The casts to object keep the check from calling this operator again. With either
            // side null, object.Equals returns true only when both are null.
            if ((object)lhs != null && (object)rhs != null)
            {
                return lhs.Equals(rhs);
            }
            else
            {
                return object.Equals(lhs, rhs);
            }
        }
        public static bool operator !=(NewsSearchParameters lhs, NewsSearchParameters rhs) { return !(lhs == rhs); }

        /// <summary>
        /// Erstellt eine Kopie der aktuellen Instanz.
        /// </summary>
        /// <returns>Die kopierte Instanz als NewsSearchParameters-Objekt.</returns>
        public NewsSearchParameters Clone()
        {
            // The fresh instance's own lists are replaced right away. All other fields are copied
            // directly, bypassing the setters, so no clamping, logging or Invalidate happens and a
            // start after the end stays as in the source.
            NewsSearchParameters parameters = new NewsSearchParameters();

            // The lists are cloned so that edits to the copy's lists do not reach the source.
            // providerCodes is an immutable string and is shared.
            parameters.keywords = this.keywords.Clone();
            parameters.categories = this.categories.Clone();
            parameters.references = this.references.Clone();
            parameters.languages = this.languages.Clone();
            parameters.providers = this.providers.Clone();
            parameters.providerCodes = this.providerCodes;

            parameters.keywordsOperator = this.keywordsOperator;
            parameters.categoriesOperator = this.categoriesOperator;
            parameters.referencesOperator = this.referencesOperator;
            parameters.languagesOperator = this.languagesOperator;
            parameters.providersOperator = this.providersOperator;
            parameters.providerCodesOperator = this.providerCodesOperator;

            parameters.useKeywords = this.useKeywords;
            parameters.useCategories = this.useCategories;
            parameters.useReferences = this.useReferences;
            parameters.useLanguages = this.useLanguages;
            parameters.useProviders = this.useProviders;
            parameters.useProviderCodes = this.useProviderCodes;
            parameters.useEndDate = this.useEndDate;

            parameters.startTimeStamp = this.startTimeStamp;
            parameters.endTimeStamp = this.endTimeStamp;
            parameters.maxResults = this.maxResults;
            parameters.isProviderCodeBasedSearch = this.isProviderCodeBasedSearch;
            // Copies the raw field, so a clone of an unmapped search still maps on its next
            // S_Categories assignment.
            parameters.version = this.version;
            parameters.newsAlertId = this.newsAlertId;
            // The copy keeps the warning state of the source.
            parameters.hasChangedAndOperatorToOrOperator = this.hasChangedAndOperatorToOrOperator;

            return parameters;
        }

        #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        /// <summary>
        /// Prüft alle NewsSearchParameters und ändert evt. gesetzte AND-Verknüpfungen in OR-Verknüpfunge.
        /// Dies ist notwendig, da über den Web-Server nur OR-Verknüpfungen genutzt werden können.
        /// Da aber ansonsten ein anderes Ergebnis angezeigt wird. (Nur OR-Verknüpfungen haben das gleiche wie in der Lokalen News-Software).
        /// </summary>
        /// <param name="parameters">News-Such-Objekt</param>
        private void ChangeANDOperatorToOROperator(NewsSearchParameter parameters)
        {
            // A quick check on the list's text form using an ordinal, case-sensitive match. The
            // loop runs only when the rendered list contains "And".
            if (parameters.ToString().Contains("And"))
            {
                // Enumerating the list yields its nodes, and each node is changed in place. The
                // caller's list is modified, not a copy.
                foreach (NewsSearchParameter provider in parameters)
                {
                    if (provider.Operator == NewsSearchParameter.LogicalOperator.And)
                    {
                        provider.Operator = NewsSearchParameter.LogicalOperator.Or;
                        // Stays set after this call. A later assignment without any AND does not
                        // clear it.
                        this.hasChangedAndOperatorToOrOperator = true;
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode mapped die Kategorien von dem alten Händlerschlüsselverzeichnis auf den neuen News-Provider-Feed.
        /// </summary>
        private void MappingNewsKategories()
        {
            // Mapped codes are collected in a separate list, so adding them does not disturb the
            // enumeration of Categories below.
            NewsSearchParameter newParameter = new NewsSearchParameter();
            // The first entry's codes are linked with Or. After each entry, this takes that
            // entry's operator, so each entry's new codes are linked with the operator carried by
            // the entry before it.
            NewsSearchParameter.LogicalOperator operatorParameter = NewsSearchParameter.LogicalOperator.Or;

            foreach (NewsSearchParameter category in this.Categories)
            {
                // Old codes are matched by exact, case-sensitive comparison, and an old code not
                // listed here adds nothing and is dropped. One old code can expand to several new
                // ones, and codes shared by several old entries appear once. For example, "4D"
                // followed by "3G" gives COMD and GERM, without a second COMD.
                if (category.Value == "4F") // Penetrated Markets
                {
                    this.AddParameter(newParameter, "COMA", operatorParameter); // Asian Commentary 
                    this.AddParameter(newParameter, "JAPA", operatorParameter); // Japan 
                    this.AddParameter(newParameter, "INDI", operatorParameter); // India 
                    this.AddParameter(newParameter, "CHIN", operatorParameter); // China 
                    this.AddParameter(newParameter, "BRIC", operatorParameter); // Brazil 
                    this.AddParameter(newParameter, "NEXT", operatorParameter); // South Korea 
                    this.AddParameter(newParameter, "SAME", operatorParameter); // South America 
                    this.AddParameter(newParameter, "MIDE", operatorParameter); // Middle East 
                    this.AddParameter(newParameter, "AFRI", operatorParameter); // Africa 
                }
                else if (category.Value == "4D") // Germany & German Speaking
                {
                    this.AddParameter(newParameter, "COMD", operatorParameter); // German Commentary 
                    this.AddParameter(newParameter, "GERM", operatorParameter); // German News Items 
                }
                else if (category.Value == "3G") // German Speaking World
                {
                    this.AddParameter(newParameter, "COMD", operatorParameter); // German Commentary
                }
                else if (category.Value == "4M") // Switzerland
                {
                    this.AddParameter(newParameter, "COMD", operatorParameter); // Deutscher Kommentar
                }
                else if (category.Value == "4V") // Austria
                {
                    this.AddParameter(newParameter, "COMD", operatorParameter); // Deutscher Kommentar
                }
                else if (category.Value == "3U") // France
                {
                    this.AddParameter(newParameter, "COMD", operatorParameter); // Deutscher Kommentar
                }
                else if (category.Value == "8W") // Other German Speaking
                {
                    this.AddParameter(newParameter, "COMD", operatorParameter); // Deutscher Kommentar
                }
                else if (category.Value == "4E") // Europe 
                {
                    this.AddParameter(newParameter, "COME", operatorParameter); // Europe Commentary 
                }
                else if (category.Value == "4U") // United States & Canada 
                {
                    this.AddParameter(newParameter, "COMN", operatorParameter); // North America Commentary 
                    this.AddParameter(newParameter, "USA", operatorParameter); // US News Items 
                    this.AddParameter(newParameter, "NAME", operatorParameter); // North America News Items 
                }
                else if (category.Value == "5A") // Food, Beverages & Tobacco
                {
                    this.AddParameter(newParameter, "FOOD", operatorParameter); // Food & Agriculture 
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                }
                else if (category.Value == "5B") // Health & Healthcare 
                {
                    this.AddParameter(newParameter, "CONS", operatorParameter); // Consumer Affairs 
                }
                else if (category.Value == "5C") // Materials
                {
                    this.AddParameter(newParameter, "CHEM", operatorParameter); // Chemicals 
                    this.AddParameter(newParameter, "INDU", operatorParameter); // Industrial Goods 
                }
                else if (category.Value == "5D") // Consumer & Travel Services
                {
                    this.AddParameter(newParameter, "TRAN", operatorParameter); // Transport 
                    this.AddParameter(newParameter, "MEDI", operatorParameter); // Media Entertainment 
                    this.AddParameter(newParameter, "UTIL", operatorParameter); // Consumer Utilities 
                    this.AddParameter(newParameter, "TOUR", operatorParameter); // Tourism 
                }
                else if (category.Value == "5E") // Information technology 
                {
                    this.AddParameter(newParameter, "INDU", operatorParameter); // Industrial Goods 
                    this.AddParameter(newParameter, "TECH", operatorParameter); // Innovation & Technology 
                    this.AddParameter(newParameter, "TELE", operatorParameter); // Telecoms & Internet 
                }
                else if (category.Value == "5O") // Utilities
                {
                    this.AddParameter(newParameter, "ENER", operatorParameter); // Energy 
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                    this.AddParameter(newParameter, "UTIL", operatorParameter); // Consumer Utilities 
                }
                else if (category.Value == "5F") // Industrials Manufacturing 
                {
                    this.AddParameter(newParameter, "AUTO", operatorParameter); // Auto Industry 
                    this.AddParameter(newParameter, "INDU", operatorParameter); // Industrial Goods 
                }
                else if (category.Value == "5V") // Financials 
                {
                    this.AddParameter(newParameter, "BANK", operatorParameter); // Banking 
                }
                else if (category.Value == "5I") // Processed Foods 
                {
                    this.AddParameter(newParameter, "FOOD", operatorParameter); // Food & Agriculture 
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                }
                else if (category.Value == "5G") // Food, Beverage & Tobacco Related Services
                {
                    this.AddParameter(newParameter, "DURA", operatorParameter); // Durable Consumer Goods 
                    this.AddParameter(newParameter, "FOOD", operatorParameter); // Food & Agriculture 
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                }
                else if (category.Value == "5H") // Retailing 
                {
                    this.AddParameter(newParameter, "RETA", operatorParameter); // Retailing 
                }
                else if (category.Value == "5M") // Engineering & Construction 
                {
                    this.AddParameter(newParameter, "ENGI", operatorParameter); // Construction & Engineering 
                    this.AddParameter(newParameter, "INDU", operatorParameter); // Industrial Goods 
                    this.AddParameter(newParameter, "TECH", operatorParameter); // Innovation & Technology 
                }
                else if (category.Value == "5N") // Leisure Related Services
                {
                    this.AddParameter(newParameter, "DURA", operatorParameter); // Durable Consumer Goods 
                    this.AddParameter(newParameter, "FOOD", operatorParameter); // Food & Agriculture 
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                }
                else if (category.Value == "5T") // Machinery & Equipment 
                {
                    this.AddParameter(newParameter, "INDU", operatorParameter); // Industrial Goods 
                    this.AddParameter(newParameter, "DURA", operatorParameter); // Durable Consumer Goods 
                }
                else if (category.Value == "5K") // Insurance 
                {
                    this.AddParameter(newParameter, "INSU", operatorParameter); // Insurance 
                }
                else if (category.Value == "5Z") // Others
                {
                    this.AddParameter(newParameter, "INDU", operatorParameter); // Industrial Goods
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                }
                else if (category.Value == "19O") // Asia-Pacific const
                {
                    this.AddParameter(newParameter, "ASIA", operatorParameter); // Asia-Pacific 
                    this.AddParameter(newParameter, "AUST", operatorParameter); // Australia 
                }
                else if (category.Value == "3K") // Trends and Events on Economies For Investors
                {
                    this.AddParameter(newParameter, "ECON", operatorParameter); // Economic Development 
                }

                else if (category.Value == "3P") // Trends and Events on Politics For Investors
                {
                    this.AddParameter(newParameter, "POLI", operatorParameter); // Politic Events 
                }
                else if (category.Value == "19R") // European Const
                {
                    this.AddParameter(newParameter, "EEUR", operatorParameter); // Eastern Europe 
                }
                else if (category.Value == "6R") // Specialist Analysis
                {
                    this.AddParameter(newParameter, "ANAL", operatorParameter); // In-Depth Analysis 
                }
                else if (category.Value == "6A") // General Investor Fixed Interest
                {
                    this.AddParameter(newParameter, "BOND", operatorParameter); // Bonds 
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                }
                else if (category.Value == "6W") // General Investor Stocks 
                {
                    this.AddParameter(newParameter, "STOC", operatorParameter); // Stocks 
                }
                else if (category.Value == "6O") // General Investor Derivatives 
                {
                    this.AddParameter(newParameter, "DERI", operatorParameter); // Derivatives 
                }
                else if (category.Value == "6D") // General Investor Foreign Exchange
                {
                    this.AddParameter(newParameter, "CURR", operatorParameter); // Foreign Exchange 
                }

                else if (category.Value == "3B") // Trends and Events on Economies For Fixed Income Investors
                {
                    this.AddParameter(newParameter, "ECON", operatorParameter); // Economic Development 
                }
                else if (category.Value == "3D") // Trends and Events on Politics For Fixed Income Investors
                {
                    this.AddParameter(newParameter, "POLI", operatorParameter); // Politic Events 
                }
                else if (category.Value == "3Z") // Trends and Events on Central Bank For Fixed Income Investors
                {
                    this.AddParameter(newParameter, "CENT", operatorParameter); // Central Banks 
                    this.AddParameter(newParameter, "CURR", operatorParameter); // Foreign Exchange 
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                }
                else if (category.Value == "6F") // Specialist Analysis for Funds
                {
                    this.AddParameter(newParameter, "FUND", operatorParameter); // Funds 
                }
                else if (category.Value == "1H") // Key/Emerging Issues
                {
                    this.AddParameter(newParameter, "HOTS", operatorParameter); // Hot Stories 
                }
                else if (category.Value == "19D") // Continent of origin Asia-Pacific 
                {
                    this.AddParameter(newParameter, "IPON", operatorParameter); // Global Offerings 
                }
                else if (category.Value == "2A") // General Other Political Activity
                {
                    this.AddParameter(newParameter, "POLI", operatorParameter); // Politic Events 
                }
                else if (category.Value == "19S") // Sport's Events
                {
                    this.AddParameter(newParameter, "SPOR", operatorParameter); // Sport 
                }
                else if (category.Value == "1A") // Company Specific Others
                {
                    this.AddParameter(newParameter, "OVER", operatorParameter); // Overview & Key Metrics 
                    this.AddParameter(newParameter, "STOC", operatorParameter); // Stocks 
                }
                else if (category.Value == "3F") // Trends and Events on Central Bank
                {
                    this.AddParameter(newParameter, "CENT", operatorParameter); // Central Banks 
                    this.AddParameter(newParameter, "CURR", operatorParameter); // Foreign Exchange 
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                }
                else if (category.Value == "15I") // Other resources 
                {
                    this.AddParameter(newParameter, "SOFT", operatorParameter); // Soft Commodities
                }
                else if (category.Value == "15R") // Precious metals 
                {
                    this.AddParameter(newParameter, "SOFT", operatorParameter); // Soft Commodities 
                    this.AddParameter(newParameter, "PMET", operatorParameter); // Precious Metals 
                }
                else if (category.Value == "15T") // Iron ore 
                {
                    this.AddParameter(newParameter, "SOFT", operatorParameter); // Soft Commodities 
                }
                else if (category.Value == "15D") // Agricultural commodities 
                {
                    this.AddParameter(newParameter, "SOFT", operatorParameter); // Soft Commodities 
                }
                else if (category.Value == "15J") // Other commodities
                {
                    this.AddParameter(newParameter, "SOFT", operatorParameter); // Soft Commodities 
                }
                else if (category.Value == "15V") // Other metals & mining
                {
                    this.AddParameter(newParameter, "SOFT", operatorParameter); // Soft Commodities 
                }
                else if (category.Value == "15N") // Non-ferrous metals 
                {
                    this.AddParameter(newParameter, "IMET", operatorParameter); // Industrial Metals 
                    this.AddParameter(newParameter, "SOFT", operatorParameter); // Soft Commodities 
                }
                else if (category.Value == "1Y") // Debt
                {
                    this.AddParameter(newParameter, "ISSU", operatorParameter); // New Issues 
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                    this.AddParameter(newParameter, "BOND", operatorParameter); // Bonds 
                }
                else if (category.Value == "1Z") // IPOs & Funds
                {
                    this.AddParameter(newParameter, "KAGM", operatorParameter); // Kagan Deal Debt Book Coverage 
                    this.AddParameter(newParameter, "FUND", operatorParameter); // Funds 
                }
                else if (category.Value == "2W") // Private Equity & Funds
                {
                    this.AddParameter(newParameter, "PRNE", operatorParameter); // Private Equity & Funds 
                }
                else if (category.Value == "1V") // Mergers/Acquisitions
                {
                    this.AddParameter(newParameter, "BINF", operatorParameter); // Business Infocus 
                }
                else if (category.Value == "1C") // Global Insight Aggregate Strategy 
                {
                    this.AddParameter(newParameter, "DGAG", operatorParameter); // Dow Jones Global Agribusiness 
                }
                else if (category.Value == "1E") // Global Insight Aggregate Energy
                {
                    this.AddParameter(newParameter, "DGAE", operatorParameter); // Dow Jones Global Energy 
                }
                else if (category.Value == "1B") // Global Insight Aggregate Consumer
                {
                    this.AddParameter(newParameter, "CNBU", operatorParameter); // Buyer's Guide 
                }
                else if (category.Value == "4H") // Africa
                {
                    this.AddParameter(newParameter, "HUGI", operatorParameter); // Hugin Company News 
                }
                else if (category.Value == "4I") // CIS
                {
                    this.AddParameter(newParameter, "CNIR", operatorParameter); // Interfax Russia & CIS 
                }
                else if (category.Value == "4J") // European Middle East 
                {
                    this.AddParameter(newParameter, "CNNA", operatorParameter); // Interfax Middle Eastern & African Business Report 
                }
                else if (category.Value == "1J") // Global Insight Aggregate Chemicals 
                {
                    this.AddParameter(newParameter, "DGAD", operatorParameter); // Dow Jones Global Chemicals 
                }
                else if (category.Value == "1N") // Global Insight Aggregate Metals 
                {
                    this.AddParameter(newParameter, "DGAW", operatorParameter); // Dow Jones Global Metals 
                }
                else if (category.Value == "1O") // Global Insight Agribusiness
                {
                    this.AddParameter(newParameter, "ADHG", operatorParameter); // AD Hoc Report 
                }
                else if (category.Value == "1P") // Global Insight Energy Insider 
                {
                    this.AddParameter(newParameter, "ADHE", operatorParameter); // AD Hoc Ethanol
                }
                else if (category.Value == "19F") // Flash News Economic Development
                {
                    this.AddParameter(newParameter, "FLAS", operatorParameter); // Flash News 
                }
                else if (category.Value == "19I") // Flash News Forex
                {
                    this.AddParameter(newParameter, "FLAS", operatorParameter); // Flash News 
                }
                else if (category.Value == "19J") // Flash News Fixed Interest
                {
                    this.AddParameter(newParameter, "FLAS", operatorParameter); // Flash News 
                }
                else if (category.Value == "19B") // Flash Media News Economic Development 
                {
                    this.AddParameter(newParameter, "FLAS", operatorParameter); // Flash News 
                    this.AddParameter(newParameter, "ECON", operatorParameter); // Economic Development 
                }
                else if (category.Value == "19K") // Flash News Key Topics
                {
                    this.AddParameter(newParameter, "FLAS", operatorParameter); // Flash News 
                }
                else if (category.Value == "2I") // Europe Wires
                {
                    this.AddParameter(newParameter, "SWIT", operatorParameter); // Switzerland 
                    this.AddParameter(newParameter, "RUSS", operatorParameter); // Russia 
                    this.AddParameter(newParameter, "AUSE", operatorParameter); // Australia 
                    this.AddParameter(newParameter, "NETH", operatorParameter); // Netherlands 
                    this.AddParameter(newParameter, "ITAL", operatorParameter); // Italy 
                    this.AddParameter(newParameter, "FRAN", operatorParameter); // France 
                    this.AddParameter(newParameter, "ENGL", operatorParameter); // England 
                    this.AddParameter(newParameter, "BRIC", operatorParameter); // Brazil 
                    this.AddParameter(newParameter, "BELG", operatorParameter); // Belgium 
                    this.AddParameter(newParameter, "WEUR", operatorParameter); // Western Europe 
                    this.AddParameter(newParameter, "EURO", operatorParameter); // Europe Based News
                }
                else if (category.Value == "3X") // GALSATO App Europe
                {
                    this.AddParameter(newParameter, "COME", operatorParameter); // Europe Commentary 
                }
                else if (category.Value == "19Q") // GALSATO App US
                {
                    this.AddParameter(newParameter, "COMN", operatorParameter); // North America Commentary 
                    this.AddParameter(newParameter, "USA", operatorParameter); // US News Items 
                    this.AddParameter(newParameter, "NAME", operatorParameter); // North America News Items 
                }
                else if (category.Value == "3J") // News
                {
                    this.AddParameter(newParameter, "COMN", operatorParameter); // North America Commentary 
                    this.AddParameter(newParameter, "USA", operatorParameter); // US News Items 
                    this.AddParameter(newParameter, "NAME", operatorParameter); // North America News Items 
                }
                else if (category.Value == "5L") // GALSATO App Food, Beverages & Tobacco
                {
                    this.AddParameter(newParameter, "FOOD", operatorParameter); // Food & Agriculture 
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                }
                else if (category.Value == "2K") // GALSATO General investor/financial debt
                {
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                    this.AddParameter(newParameter, "BOND", operatorParameter); // Bonds 
                }
                else if (category.Value == "5U") // GALSATO App Utilities
                {
                    this.AddParameter(newParameter, "ENER", operatorParameter); // Energy 
                    this.AddParameter(newParameter, "COMM", operatorParameter); // Commodities 
                    this.AddParameter(newParameter, "UTIL", operatorParameter); // Consumer Utilities 
                }
                else if (category.Value == "5W") // GALSATO App Financials
                {
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy
                }
                else if (category.Value == "19C") // GALSATO Country Australia
                {
                    this.AddParameter(newParameter, "AUSE", operatorParameter);
                }
                else if (category.Value == "3C") // GALSATO finance Australia 
                {
                    this.AddParameter(newParameter, "AUSE", operatorParameter);
                }
                else if (category.Value == "3I") // GALSATO General investor/financial Economic
                {
                    this.AddParameter(newParameter, "AUSE", operatorParameter);
                }
                else if (category.Value == "19U") // GALSATO Country Germany
                {
                    this.AddParameter(newParameter, "GERM", operatorParameter); // German News Items
                }
                else if (category.Value == "19W") // GALSATO UK Germany
                {
                    this.AddParameter(newParameter, "GERM", operatorParameter); // German News Items
                }
                else if (category.Value == "6B") // GALSATO General investor/financial commodities
                {
                    this.AddParameter(newParameter, "OVER", operatorParameter); // Overview & Key Metrics
                }
                else if (category.Value == "6C") // GALSATO General investor/financial currencies
                {
                    this.AddParameter(newParameter, "OVER", operatorParameter); // Overview & Key Metrics
                }
                else if (category.Value == "6N") // GALSATO General investor/financial Equites
                {
                    this.AddParameter(newParameter, "STOC", operatorParameter); // Stocks
                }
                else if (category.Value == "4P") // GALSATO URR
                {
                    this.AddParameter(newParameter, "PRES", operatorParameter); // Media
                }
                else if (category.Value == "4K") // GALSATO US Press Releases 
                {
                    this.AddParameter(newParameter, "PRES", operatorParameter); // Media
                }
                else if (category.Value == "3O") // URR 
                {
                    this.AddParameter(newParameter, "PRES", operatorParameter); // Media
                }
                else if (category.Value == "3A") // General investor/financial finance money markets Eurodelegate"
                {
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                }
                else if (category.Value == "2C") // GALSATO CB  General Investor Fixed Interest
                {
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                }
                else if (category.Value == "1D") // Others sharedata business information Others
                {
                    this.AddParameter(newParameter, "OVER", operatorParameter); // Overview & Key Metrics
                }
                else if (category.Value == "6M") // GALSATO General Investor Other
                {
                    this.AddParameter(newParameter, "OVER", operatorParameter); // Overview & Key Metrics
                }
                else if (category.Value == "6T") // GALSATO General Investor Generic All Other Asset Classes
                {
                    this.AddParameter(newParameter, "OVER", operatorParameter); // Overview & Key Metrics
                }
                else if (category.Value == "3T") // GALSATO Indicies
                {
                    this.AddParameter(newParameter, "OVER", operatorParameter); // Overview & Key Metrics
                }
                else if (category.Value == "3004") // Special Update Risk Trends Analysis
                {
                    this.AddParameter(newParameter, "ANAL", operatorParameter); // In-Depth Analysis 
                }
                else if (category.Value == "1U") // Sharedata
                {
                    this.AddParameter(newParameter, "BINF", operatorParameter); // Business Infocus 
                }
                else if (category.Value == "2O") // SnP General Market Commentary
                {
                    this.AddParameter(newParameter, "COME", operatorParameter); // Europe Commentary 
                    this.AddParameter(newParameter, "COMN", operatorParameter); // NA Commentary
                }
                else if (category.Value == "2V") // GALSATO Central Bank 
                {
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy 
                }
                else if (category.Value == "2P") // General investor/financial finance
                {
                    this.AddParameter(newParameter, "MONE", operatorParameter); // Monetary Policy
                }
                else if (category.Value == "19A") // GALSATO Switzerland
                {
                    this.AddParameter(newParameter, "SWIT", operatorParameter); // Switzerland 
                }

                // Read after this entry's codes were added, so it decides the operator for the
                // next entry's codes.
                operatorParameter = category.Operator;
            }

            // If no old code matched, nothing was added to the new list before it replaces the old
            // one.
            this.Categories = newParameter;
            // Marks the search as mapped, so a later S_Categories assignment stores codes without
            // remapping.
            this.version = "2";
        }

        /// <summary>
        /// Adds value at the end of the list with logicalOperator, unless the value is already
        /// present. An empty head takes the value itself and ignores the operator, so the first
        /// code never carries one.
        /// </summary>
        private void AddParameter(NewsSearchParameter newParameter, string value, NewsSearchParameter.LogicalOperator logicalOperator)
        {
            if (String.IsNullOrEmpty(newParameter.Value))
            {
                newParameter.Value = value;
            }
            else
            {
                NewsSearchParameter parameter = newParameter;

                // A shortcut for the head; the full scan below also covers it.
                if (parameter.Value == value)
                {
                    return;
                }

                // Walks to the tail so that Append attaches at the end, keeping codes in the order
                // they were added.
                while (parameter.Next != null)
                {
                    parameter = parameter.Next;
                }

                // Scans from the head, so a value found anywhere earlier is not added again,
                // whatever operator the new call carries.
                if (!ContainsValue(newParameter, value))
                {
                    parameter.Append(new NewsSearchParameter(value), logicalOperator);
                }
            }
        }

        /// <summary>
        /// A linear walk using exact, case-sensitive comparison. Returns false when no node holds
        /// the value.
        /// </summary>
        private bool ContainsValue(NewsSearchParameter newParameter, string value)
        {
            NewsSearchParameter parameter = newParameter;

            while (parameter != null)
            {
                if (parameter.Value == value)
                {
                    return true;
                }

                parameter = parameter.Next;
            }
            
            return false;
        }
    }
}
