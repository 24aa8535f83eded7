namespace MarketManager.Ui.HeadingsManager
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;

    using Raldator.Util;
    using System.Xml.Serialization;


    using MarketManager.Core;
    using MarketManager.Core.Util.Status;
    using MarketManager.Core.Xml.Schemes;

    /// <summary>
    /// Klasse, welche die anwenderspezifischen Quotelistheadern verwaltet
    /// </summary>
    public class HeadingsManager
    {
        /// <summary>
        /// Dateiname der benutzerdefinierten Headings
        /// </summary>
        private const string userHeadingFileName = "UserHeadings.xml";
        /// <summary>
        /// Dateiname der benutzerdefinierten HeadingsMappings
        /// </summary>
        private const string userHeadingMappingFileName = "UserHeadingsMapping.xml";
        /// <summary>
        /// HeadingsManager-Instanz
        /// </summary>
        static private HeadingsManager instance = null;
        /// <summary>
        /// Standard-Headings von der Data-Datenbank
        /// </summary>
        private StandardQuoteListHeader stdqlHeader = null;
        /// <summary>
        /// User-Headings von der Client-Datenbank
        /// </summary>
        private Headings userHeadings = null;
        /// <summary>
        /// true wenn die User-Headings zuletzt vollständig von der Festplatte gelesen wurden
        /// </summary>
        private bool userHeadingsLoaded = false;
        /// <summary>
        /// Mappings von Standard-Headings auf die User-Headings
        /// </summary>
        private UserHeadingMappings userHeadingMappings = new UserHeadingMappings();

        /// <summary>
        /// Konstruktor der Singelton-Klasse
        /// </summary>
        private HeadingsManager()
        {
            // Loads standard headings, user headings and mappings once when the instance is first
            // requested; later reads reload through the properties.
            this.LoadStandardHeadings();
            this.LoadUserHeadings();
            this.LoadUserHeadingsMappings();
        }

        /// <summary>
        /// liefert die HeadingsManager-Instanz
        /// </summary>
        public static HeadingsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on the first read of Instance; every later read returns the same
                    // object.
                    instance = new HeadingsManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Liefert den Pfad zur Files mit den benutzerdefinierten Headings
        /// </summary>
        public string UserHeadingsFilePath
        {
            get
            {
                if (AppUtils.Settings != null)
                {
                    return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User), userHeadingFileName);
                }
                else
                {
                    // Without settings the path is empty, and LoadUserHeadings then keeps an empty
                    // set without touching the disk.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Liefert den Pfad der Datei mit den benutzerdefinierten Headings-Mappings
        /// </summary>
        public string UserHeadingsMappingFilePath
        {
            get
            {
                return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User), userHeadingMappingFileName);
            }
        }

        /// <summary>
        /// Liefert eine Referenz auf die Standard-Headings
        /// </summary>
        public Headings StandardHeadings
        {
            get
            {
                this.LoadStandardHeadings();
                // Reloads the metadata on every read but returns the static StandardHeadings of
                // StandardQuoteListHeader, not a member of stdqlHeader.
                return StandardQuoteListHeader.StandardHeadings;
            }
        }

        /// <summary>
        /// Liefert eine Referenz auf die Benutzer-Headings
        /// </summary>
        public Headings UserHeadings
        {
            get
            {
                // Reads the file on every access, so each read returns a new Headings object.
                this.LoadUserHeadings();
                return userHeadings;
            }
        }

        /// <summary>
        /// Liefert eine Referenz auf die Quotelist-Headings-Mappings
        /// </summary>
        public ReadOnlyCollection<UserHeadingMapping> UserHeadingMappings
        {
            get
            {
                // Reloads from disk on every access; the read-only wrapper stops callers from
                // changing the list without going through the save methods.
                this.LoadUserHeadingsMappings();
                return this.userHeadingMappings.AsReadOnly();
            }
        }

        /// <summary>
        /// Benutzerdefinierte Headings aus der Datenbank laden
        /// </summary>
        private void LoadUserHeadings()
        {
            try
            {
                // A fresh empty set is assigned first, so every load replaces the object.
                // References taken from UserHeadings earlier do not see later loads, and after a
                // failed read the field holds an empty or partly filled set rather than null.
                this.userHeadings = new Headings();
                this.userHeadingsLoaded = false;
                if (string.IsNullOrEmpty(this.UserHeadingsFilePath)) return;
                if (!File.Exists(this.UserHeadingsFilePath))
                {
                    // Writing the empty set first lets the ReadXml below succeed on first use.
                    this.userHeadings.WriteXml(this.UserHeadingsFilePath);
                }
                this.userHeadings.ReadXml(this.UserHeadingsFilePath);
                this.userHeadingsLoaded = true;
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Quotelist-Headings-Mappings laden
        /// </summary>
        private void LoadUserHeadingsMappings()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(UserHeadingMappings));
                // A missing file is created from the in-memory list rather than cleared, so the
                // list held at that moment becomes the new file content.
                if (!File.Exists(this.UserHeadingsMappingFilePath))
                {
                    using (StreamWriter sw = new StreamWriter(this.UserHeadingsMappingFilePath))
                    {
                        xmlSerializer.Serialize(sw, this.userHeadingMappings);
                    }
                }
                else
                {
                    using (StreamReader sr = new StreamReader(this.UserHeadingsMappingFilePath))
                    {
                        // On a read or parse error the previous list stays in place; only a
                        // successful read replaces it.
                        this.userHeadingMappings = (UserHeadingMappings)xmlSerializer.Deserialize(sr);
                    }
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Neues Mapping von Standard-Heading auf Benutzer-Heading hinzufügen
        /// </summary>
        /// <param name="mapping">zu speicherndes Mapping</param>
        public void AddUserHeadingMapping(UserHeadingMapping mapping)
        {
            try
            {
                // Reloading before the change keeps edits made in the file since the last load.
                // Duplicate mappings are not checked for.
                this.LoadUserHeadingsMappings();
                this.userHeadingMappings.Add(mapping);
                this.SaveUserHeadingsMapping();
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Update von Mapping von Standard-Heading auf Benutzer-Heading auf der Festplatte
        /// </summary>
        /// <param name="oldMapping"></param>
        /// <param name="newMapping"></param>
        public void UpdateUserHeadingMapping(UserHeadingMapping oldMapping, UserHeadingMapping newMapping)
        {
            try
            {
                this.LoadUserHeadingsMappings();
                // Every matching entry is changed, not only the first. A null name in a stored
                // mapping makes Equals throw; the exception is logged and nothing is saved.
                for (int i = 0; i < this.userHeadingMappings.Count; i++)
                {
                    var mapping = this.userHeadingMappings[i];
                    if (mapping.StandardHeaderName.Equals(oldMapping.StandardHeaderName) &&
                        mapping.UserHeaderName.Equals(oldMapping.UserHeaderName))
                    {
                        mapping.StandardHeaderName = newMapping.StandardHeaderName;
                        mapping.UserHeaderName = newMapping.UserHeaderName;
                    }
                }
                this.SaveUserHeadingsMapping();
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Mapping auf Festplatte löschen
        /// </summary>
        /// <param name="match">zu löschendes Mapping</param>
        public void DeleteUserHeadingMapping(Predicate<UserHeadingMapping> match)
        {
            try
            {
                this.LoadUserHeadingsMappings();
                List<UserHeadingMapping> result = this.userHeadingMappings.FindAll(match);
                // FindAll returns an empty list rather than null, so the save runs even when
                // nothing matched.
                if (result != null)
                {
                    this.userHeadingMappings.RemoveAll(match);
                    this.SaveUserHeadingsMapping();
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Mapping auf Festplatte löschen
        /// </summary>
        /// <param name="mapping">zu löschendes Mapping</param>
        public void DeleteUserHeadingMapping(UserHeadingMapping mapping)
        {
            try
            {
                this.DeleteUserHeadingMapping(match => match.StandardHeaderName.Equals(mapping.StandardHeaderName) && match.UserHeaderName.Equals(mapping.UserHeaderName));
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Mappings auf Festplatte speichern
        /// </summary>
        private void SaveUserHeadingsMapping()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(UserHeadingMappings));
                // Writes only when the file already exists. Every caller runs
                // LoadUserHeadingsMappings first, which creates the file, so keep that order or
                // changes are silently not saved.
                if (File.Exists(this.UserHeadingsMappingFilePath))
                {
                    using (StreamWriter sw = new StreamWriter(this.UserHeadingsMappingFilePath))
                    {
                        xmlSerializer.Serialize(sw, this.userHeadingMappings);
                    }
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// Standard-Headings aus der Datenbank laden
        /// </summary>
        private void LoadStandardHeadings()
        {
            try
            {
                // A new object is created on every call; if LoadMetaData throws, the field holds
                // this unloaded object, not null.
                this.stdqlHeader = new StandardQuoteListHeader();
                this.stdqlHeader.LoadMetaData();
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        /// <summary>
        /// liefert ein Standard-Heading anhand des Namens
        /// </summary>
        /// <param name="name">Name des zu liefernden Headings</param>
        /// <returns>Standard-Heading</returns>
        public Headings.HeadingCaptionRow GetStandardHeadingRowByName(string name)
        {
            try
            {
                // Unlike the user lookups this does not reload; it uses whatever the last
                // LoadStandardHeadings left.
                if (this.stdqlHeader == null) return null;
                return this.stdqlHeader.GetStandardHeadingsRowFromHeadingName(name);
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return null;
            }
        }

        /// <summary>
        /// liefert ein Benutzer-Heading anhand des Namens
        /// </summary>
        /// <param name="name">Name des zu liefernden Headings</param>
        /// <returns>Benutzer-Heading</returns>
        public Headings.HeadingCaptionRow GetUserHeadingRowByName(string name)
        {
            try
            {
                Headings.HeadingCaptionRow result = null;
                this.LoadUserHeadings();
                if (this.userHeadings != null)
                {
                    foreach (Headings.HeadingCaptionRow headingRow in this.userHeadings.HeadingCaption.Rows)
                    {
                        // Exact, case-sensitive match; the first row with the name is returned.
                        if (headingRow.Name.Equals(name))
                        {
                            result = headingRow;
                            break;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return null;
            }
        }

        /// <summary>
        /// liefert den Namen des Benutzer-Headings anhand des HashCodes
        /// </summary>
        /// <param name="hashCode">HashCode des zu liefernden Headings</param>
        /// <returns>Name des Benutzer-Headings</returns>
        public string GetUserHeadingNameByHashCode(int hashCode)
        {
            try
            {
                this.LoadUserHeadings();
                if (this.userHeadings != null)
                {
                    foreach (Headings.HeadingCaptionRow headingRow in this.userHeadings.HeadingCaption.Rows)
                    {
                        // String hash codes are only stable within one process, so only compare
                        // with a hash taken in this run; if two names share a hash, the first row
                        // in the table wins.
                        if (headingRow.Name.GetHashCode() == hashCode)
                        {
                            return headingRow.Name;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
            return null;
        }

        /// <summary>
        /// löscht ein Benutzerdefiniertes Heading
        /// </summary>
        /// <param name="userHeadingName">Name des zu löschenden Headings</param>
        /// <returns>true wenn das Heading gelöscht werden konnte, false bei Fehler</returns>
        public bool DeleteUserHeadingsByName(string userHeadingName)
        {
            bool result = false;
            try
            {
                // This call reloads userHeadings from disk, so the returned row belongs to the
                // current userHeadings and can be removed from it below.
                var headingCaptionRow = this.GetUserHeadingRowByName(userHeadingName);
                if (headingCaptionRow != null)
                {
                    this.userHeadings.HeadingCaption.RemoveHeadingCaptionRow(headingCaptionRow);
                    this.userHeadings.AcceptChanges();
                    this.SaveUserHeadings();
                }

                //Mappings-Eintrag löschen
                this.DeleteUserHeadingMapping(match => match.UserHeaderName.Equals(userHeadingName));

                result = true;
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// benennt ein Benutzer-Heading um
        /// </summary>
        /// <param name="oldName">Alter Name des zu umbenennenden Headings</param>
        /// <param name="newName">Neuer Name des Headings</param>
        /// <returns>true wenn Heading umbenannt werden konnte, false bei Fehler</returns>
        public bool RenameUserHeading(string oldName, string newName)
        {
            bool result = false;
            try
            {
                var headingCaptionRow = this.GetUserHeadingRowByName(oldName);
                if (headingCaptionRow != null)
                {
                    // Accepting changes on the row and the set keeps the rename from being written
                    // as a pending change.
                    headingCaptionRow.Name = newName;
                    headingCaptionRow.AcceptChanges();
                    this.userHeadings.AcceptChanges();
                    this.SaveUserHeadings();
                    //Mappings-Eintrag umbenennen
                    this.LoadUserHeadingsMappings();
                    // All mappings pointing at the old user name follow the rename. The new name
                    // is not checked against existing headings, so two headings can end up with
                    // the same name.
                    for (int i = 0; i < this.userHeadingMappings.Count; i++)
                    {
                        var mapping = this.userHeadingMappings[i];
                        if (mapping.UserHeaderName.Equals(oldName))
                        {
                            mapping.UserHeaderName = newName;
                        }
                    }
                    this.SaveUserHeadingsMapping();

                    result = true;
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// true wenn bestehendes Heading überschrieben werden soll
        /// </summary>
        /// <param name="userHeadingName">Name des Users-Heading</param>
        /// <returns>true wenn Heading überschrieben werden soll, false wenn Abbruch</returns>
        private bool CheckShouldOverrideUserHeading(string userHeadingName)
        {
            return true;
        }

        /// <summary>
        /// Kopfbereich des Quotelisten speichern
        /// </summary>
        /// <param name="userHeadingName">Name des Kopfbereichs zB. 'Datum', 'Name', 'Kurse', ...</param>
        /// <param name="columnPropertieList">Liste der Spalteneigenschaften jeder Spalte</param>
        /// <returns>true wenn der Kopfbereich gespeichert werden konnte, false wenn Speichern fehlgeschlagen oder User abgebrochen hat</returns>
        public bool SaveUserHeading(string userHeadingName, List<QuotelistColumnProperty> columnPropertieList)
        {
            return this.SaveUserHeading(userHeadingName, columnPropertieList, true);
        }

        /// <summary>
        /// Kopfbereich des Quotelisten speichern
        /// </summary>
        /// <param name="userHeadingName">Name des Kopfbereichs zB. 'Datum', 'Name', 'Kurse', ...</param>
        /// <param name="columnPropertieList">Liste der Spalteneigenschaften jeder Spalte</param>
        /// <param name="headingVisible">Kopfbereich angezeigt oder versteckt</param>
        /// <returns>true wenn der Kopfbereich gespeichert werden konnte, false wenn Speichern fehlgeschlagen oder User abgebrochen hat</returns>
        public bool SaveUserHeading(string userHeadingName, List<QuotelistColumnProperty> columnPropertieList, bool headingVisible)
        {
            if (!this.CheckShouldOverrideUserHeading(userHeadingName))
            {
                return false;
            }
            
            try
            {
                this.LoadUserHeadings();
                if (this.userHeadings != null)
                {
                    // Alter Kopfbereich mit gleichem Namen wird zuerst entfernt
                    Headings.HeadingCaptionRow oldHeadingCaptionRow = null;
                    // GetUserHeadingRowByName reloads userHeadings again, so the row found here
                    // and the removal both refer to that reloaded set. Removing first keeps each
                    // name in the file at most once.
                    oldHeadingCaptionRow = this.GetUserHeadingRowByName(userHeadingName);
                    if (oldHeadingCaptionRow != null)
                    {
                        this.userHeadings.HeadingCaption.RemoveHeadingCaptionRow(oldHeadingCaptionRow);
                        this.userHeadings.AcceptChanges();
                    }

                    // Neuer Kopfbereich wird nun erzeugt un mit Spalteneigenschaften gefüllt
                    this.userHeadings.BeginInit();
                    var headingCaptionRow = this.userHeadings.HeadingCaption.AddHeadingCaptionRow(userHeadingName, userHeadingName, headingVisible, true, "");
                    
                    foreach (var columnProperty in columnPropertieList)
                    {
                        // A missing style is replaced by a default so the style fields below can
                        // be read without null checks. Empty colour strings are stored as null and
                        // a missing font height difference as 0.
                        var columnStyle = columnProperty.ColumnStyle != null ? columnProperty.ColumnStyle : new ColumnStyle();
                        this.userHeadings.SingleHeading.AddSingleHeadingRow(columnProperty.FieldID, columnProperty.ColumnName, columnProperty.ColumnWidth, (int)columnProperty.HorizontalAlignment, 
                                                                         (int)columnProperty.SortDirection, columnProperty.VisibleIndex, columnProperty.CellViewerName, columnProperty.CellViewerParameter, columnProperty.CellEditorName, columnProperty.Format, 
                                                                         columnProperty.AllowSorting, columnProperty.Visible, columnProperty.PermissionableFunction, (int)columnProperty.ColumnType,
                                                                         string.IsNullOrEmpty(columnStyle.S_BACK_COLOR) ? null : columnStyle.S_BACK_COLOR,
                                                                         string.IsNullOrEmpty(columnStyle.S_FORE_COLOR) ? null : columnStyle.S_FORE_COLOR,
                                                                         columnStyle.FontInfo.HasValue ? columnStyle.FontInfo.Value.ToString() : null,
                                                                         columnStyle.FontHeightDifference.HasValue ? columnStyle.FontHeightDifference.Value : 0,
                                                                         (int)columnProperty.IsLocked, columnProperty.IsExcplicitWidth, columnProperty.ExplicitWidth, headingCaptionRow);
                    }

                    this.userHeadings.EndInit();
                    this.userHeadings.AcceptChanges();

                    // Reported after the file is written; SaveUserHeadings rethrows write errors,
                    // so a failed write returns false without the message.
                    this.SaveUserHeadings();

                    Status.WriteLine(StatusType.Success, AppUtils.Translations["UI.HEADINGS_MANAGER_Header"] + userHeadingName + AppUtils.Translations["UI.HEADINGS_MANAGER_wurde überschrieben"]);
                }

                return true;
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return false;
            }
        }

        /// <summary>
        /// Exception ausgeben/loggen
        /// </summary>
        /// <param name="ex">zu loggende Exception</param>
        private void TraceException(Exception ex)
        {
            // Errors are logged at Info level and then swallowed by the callers, which return
            // null, false or keep the old state.
            AppUtils.Logger.Info($"{this.GetType().FullName}:: Fehler: {ex.ToString()}");
        }

        /// <summary>
        /// Benutzer-Headings auf Festplatte speichern
        /// </summary>
        private void SaveUserHeadings()
        {
            try 
            { 
                // Overwrites the whole file with the current in-memory set.
                if (!this.userHeadingsLoaded)
                {
                    throw new InvalidOperationException("Benutzer-Headings wurden nicht vollständig geladen.");
                }
                this.userHeadings.WriteXml(this.UserHeadingsFilePath);
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw;
            }
        }

        /// <summary>
        /// doppelte Einträge löschen
        /// </summary>
        /// <param name="headings">headings</param>
        /// <param name="headingsList">headings-list</param>
        public void Filter(Headings headings, ref List<Headings.HeadingCaptionRow> headingsList)
        {
            foreach (var heading in headings.HeadingCaption)
            {
                // Headings with no Visible value count as visible; only rows explicitly set to
                // false are skipped.
                if (heading.IsVisibleNull() || (!heading.IsVisibleNull() && heading.Visible))
                {
                    // Names are compared after trimming and with case, so "Kurse " and "Kurse"
                    // count as one. Entries already in the list win over later ones.
                    var row = headingsList.Find(existing => existing.Name.Trim().Equals(heading.Name.Trim()));
                    if (row == null)
                    {
                        headingsList.Add(heading);
                    }
                }
            }
        }

        /// <summary>
        /// gibt die zugrunde liegende Mapping für die jeweilige standardHeadingName
        /// </summary>
        /// <param name="standardHeadingName">Name der Standard-Überschrift</param>
        /// <param name="userHeadingMapping">UserMapping</param>
        /// <returns>true oder false</returns>
        public bool TryGetUnderlyingMapping(string standardHeadingName, out UserHeadingMapping userHeadingMapping)
        {
            try
            {
                // Going through the property reloads the mappings from disk; the copy gives access
                // to Find. The first mapping for the standard name is returned.
                var all = new List<UserHeadingMapping>(this.UserHeadingMappings);
                userHeadingMapping = all.Find(userMapping => userMapping.StandardHeaderName.Equals(standardHeadingName));
                return userHeadingMapping != null;
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                userHeadingMapping = null;
                return false;
            }
        }
    }
}
