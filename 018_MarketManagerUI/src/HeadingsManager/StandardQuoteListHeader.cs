/*
 * Turns named heading sets into sorted lists of QuotelistColumnProperty objects that describe
 * quote-list columns. The heading sets are read once from XML in the general settings directory.
 * LoadMetaData fills the static StandardHeadings and SecTypeHeadings tables, and the list-building
 * methods call it before they look up a heading row. CreateColumnListFromHeading(string, bool)
 * first asks StandardHeadingWithUserOverride whether a mapping leads to an existing user heading
 * from HeadingsManager.Instance; if so, the user path builds the columns, otherwise the standard
 * path does. Both paths copy each single-heading row field by field, fill defaults for missing
 * values and sort the result by VisibleIndex. The two small classes at the end hold the
 * user-to-standard heading name pairs that the mapping lookup returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MarketManager.Core;
using MarketManager.Core.Xml.Schemes;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Ui.ColumnAndRowAppearance;
using Xceed.Grid;

namespace MarketManager.Ui.HeadingsManager
{
    /// <summary>
    /// Verwaltung und Bereitstellung eines der im Standardverzeichnis
    /// abgelegten Überschriftssätze.
    /// </summary>
    public class StandardQuoteListHeader
    {
        #region Properties
        /// <summary>
        /// Metadatenauslagerung von allen Überschriften/Headings
        /// </summary>
        private static Headings userHeadings = new Headings();

        /// <summary>
        /// The backing field is static, so one Headings instance is shared by every
        /// StandardQuoteListHeader; it starts empty.
        /// </summary>
        public static Headings UserHeadings
        {
            get { return userHeadings; }
        }

        /// <summary>
        /// Static table of standard headings, filled by LoadMetaData from Headings.xml and read by
        /// all lookups below; it stays empty until a load has run.
        /// </summary>
        private static Headings standardHeadings = new Headings();

        public static Headings StandardHeadings
        {
            get { return standardHeadings; }
        }

        /// <summary>
        /// Settable, so callers can replace the whole table; GetHeadingNameFromSecType reads
        /// whatever instance is current at call time.
        /// </summary>
        public static SecTypeHeadings SecTypeHeadings
        {
            get { return secTypeHeadings; }
            set { secTypeHeadings = value; }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Holds the security-type to heading-name rows read from SecTypeHeadings.xml.
        /// </summary>
        private static SecTypeHeadings secTypeHeadings = new SecTypeHeadings();
        /// <summary>
        /// Static flag guarding LoadMetaData: once any instance has loaded, later calls from every
        /// instance skip the file reads.
        /// </summary>
        private static bool Loaded = false;

        public void LoadMetaData()
        {
            // When Settings is null nothing is read and Loaded stays false, so a later call tries
            // again; the XML files are read at most once after settings exist.
            if (!Loaded && MarketManager.Core.AppUtils.Settings != null)
            {
                //Lade Standardüberschriften
                string dir = MarketManager.Core.AppUtils.Settings.GetDirectory(Core.Settings.Directory.General);
				string filename = Path.Combine(dir, "Headings.xml");
                StandardHeadings.ReadXml(filename);

                //lade secTypeHeadings
                dir = MarketManager.Core.AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.General);
                filename = Path.Combine(dir, "SecTypeHeadings.xml");
                SecTypeHeadings.ReadXml(filename);

                // Set only after both reads have returned, so a read that throws leaves the flag
                // false and the next call starts over.
                Loaded = true;
            }
        }

        /// <summary>
        /// Does not call LoadMetaData itself, so it sees only what an earlier load put into
        /// SecTypeHeadings.
        /// </summary>
        public string GetHeadingNameFromSecType(SecType secType)
        {
            // Translated default returned when no row matches the security type.
            string HeadingName = AppUtils.Translations["UI.QUOTEWINDOW_QL_HEADING_Name"];
            foreach (SecTypeHeadings.SecTypeHeadingRow row in SecTypeHeadings.SecTypeHeading)
            {
                // Compares the stored integer with the enum's numeric value; the first matching
                // row wins and the loop stops there.
                if (row.SecType == (int)secType)
                {
                    HeadingName = row.HeadingName;
                    break;
                }
            }
            return HeadingName;
        }

        /// <summary>
        /// Returns the visible caption of the first standard heading whose Name equals name
        /// (ordinal, case-sensitive), the name itself when that row has no VisibleName, and a
        /// translated default when no row matches.
        /// </summary>
        public static string GetHeadingVisibleNameFromName(string name)
        {
            string VisibleHeadingName = AppUtils.Translations["UI.QUOTEWINDOW_QL_HEADING_VisibleName"];

            foreach (Headings.HeadingCaptionRow QuotePanelHeadingCaptionRow in StandardHeadings.HeadingCaption.Rows)
            {
                if (QuotePanelHeadingCaptionRow.Name == name)
                {
                    // Example: a matching row with null VisibleName gives back the passed name,
                    // while one with VisibleName "Y" gives "Y".
                    return QuotePanelHeadingCaptionRow.IsVisibleNameNull() ? name : QuotePanelHeadingCaptionRow.VisibleName;
                }
            }
            return VisibleHeadingName;
        }

        /// <summary>
        /// Liefert den Standardüberschriftssatz aus dem XML-File Headings.
        /// </summary>
        public Headings Headings
        {
            // Instance access to the same static standard table, so every instance returns the
            // same object.
            get { return StandardHeadings; }
        }

        /// <summary>
        /// Liefert einen Zeiger auf eine Zeile in der Tabelle
        /// HeadingCaption (Standardheadings) passend zum Parameter headingname.
        /// </summary>
        /// <param name="name">Name der Überschrift</param>
        /// <returns>Zeiger aus der Tabelle Heading.HeadingCaption (Headings.HeadingCaptionRow).</returns>
        public Headings.HeadingCaptionRow GetStandardHeadingsRowFromHeadingName(string name)
        {
            // Stays null when no row matches; callers must check for null, as
            // CreateColumnListFromHeading does.
            Headings.HeadingCaptionRow ReturnValue = null;
            foreach (Headings.HeadingCaptionRow QuotePanelHeadingCaptionRow in StandardHeadings.HeadingCaption.Rows)
            {
                // Equals here is ordinal and case-sensitive; with duplicate names only the first
                // row in table order is returned.
                if (QuotePanelHeadingCaptionRow.Name.Equals(name))
                {
                    ReturnValue = QuotePanelHeadingCaptionRow;
                    break;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Erstellen einer Collection (Überschriftenliste) per Überschriftenname. 
        /// Die Standardüberschriften in der Headings.xml-Datei können per 
        /// benutzerdefinierten Standard-Headers in der MarketManager.UserHeaders.xml-Datei
        /// überschrieben werden.
        /// </summary>
        /// <param name="headingName"></param>
        /// <param name="userOverride"></param>
        /// <returns></returns>
        public List<QuotelistColumnProperty> CreateColumnListFromHeading(string headingName, bool userOverride)
        {
            string userHeadingName = string.Empty;

            List<QuotelistColumnProperty> columns = null;

            // The userOverride test short-circuits, so the mapping lookup runs only when
            // overriding is wanted; otherwise, or when no usable mapping exists, the standard
            // heading of the same name is used.
            if (userOverride && StandardHeadingWithUserOverride(headingName, out userHeadingName, userOverride))
            {
                // userHeadingName was filled by the override check and names a user heading that
                // existed at that moment.
                columns = CreateColumnListFromUserHeading(userHeadingName);
            }
            else
            {
                columns = CreateColumnListFromHeading(headingName);
            }

            return columns;
        }

        /// <summary>
        /// Funktion liefert eine Collection der Headings (stdQuotePanel_Heading) der StandardHeadings(Headings.xml).
        /// </summary>
        /// <param name="headingName"></param>
        /// <returns></returns>
        public List<QuotelistColumnProperty> CreateColumnListFromHeading(string headingName)
        {
            // Ensures the standard tables are loaded before the lookup; repeated calls cost only
            // the flag check.
            this.LoadMetaData();
            Headings.HeadingCaptionRow QuotePanelHeadingCaptionRow = this.GetStandardHeadingsRowFromHeadingName(headingName);
            // An unknown heading name is logged and yields an empty list rather than null, so
            // callers can iterate the result directly.
            if (QuotePanelHeadingCaptionRow == null) 
            {
                AppUtils.Logger.Info("Exception in CreateColumnListFromHeading: Es wurde kein Heading zum HeadingName " + headingName + " ermittelt. Kein Wert in XMLPropertieLoader.GetHeadingsRowFromHeadingName!!!");
                return new List<QuotelistColumnProperty>();
            }
            Headings.SingleHeadingRow[] HeadingSingleHeadingRows = QuotePanelHeadingCaptionRow.GetSingleHeadingRows();
            List<QuotelistColumnProperty> QLColumnProperties = new List<QuotelistColumnProperty>();

            // Fallback position for rows without VisibleIndex; it counts only columns actually
            // added, so a column dropped for missing permission does not use up a position.
            // Example: rows A, B (denied) and C, all without index, get 1, 2 and 2, so A and C end
            // up as 1 and 2.
            int currentIndex = 1;
            foreach (Headings.SingleHeadingRow cr in HeadingSingleHeadingRows)
            {
                QuotelistColumnProperty QLColumnProperty = new QuotelistColumnProperty();
                // GALSATOFieldNumber becomes the field ID, which is also used below to look up
                // field metadata when no caption text is stored.
                QLColumnProperty.FieldID = cr.GALSATOFieldNumber;

                if (!cr.IsTextNull())
                    QLColumnProperty.ColumnName = cr.Text;

                // MARKETMANAGER-552 
                if (!cr.IsVisibleIndexNull())
                {
                    QLColumnProperty.VisibleIndex = cr.VisibleIndex;
                }
                else
                {
                    // Rows with an explicit VisibleIndex still advance currentIndex when added, so
                    // explicit and fallback indexes can coincide; example: rows with index 2, none
                    // and none get 2, 2 and 3.
                    QLColumnProperty.VisibleIndex = currentIndex;
                }

                if (!cr.IsVisibleNull())
                {
                    QLColumnProperty.Visible = cr.Visible;
                }
                else
                {
                    // A missing Visible value means the column is shown; this flag does not decide
                    // whether the column enters the list.
                    QLColumnProperty.Visible = true;
                }

                if (!cr.IsCellViewerNull())
                    QLColumnProperty.CellViewerName = cr.CellViewer;

                if (!cr.IsCellEditorNull())
                {
                    QLColumnProperty.CellEditorName = cr.CellEditor;
                }

                // An empty or missing caption falls back to the field's metadata name from
                // MainUi.Instance.DataCore; if no metadata exists for the ID, ColumnName keeps the
                // empty text or its default.
                if (cr.IsTextNull() || String.IsNullOrEmpty(cr.Text))
                {
                    FieldMetaData fmd = MainUi.Instance.DataCore.GetFieldMetaData(QLColumnProperty.FieldID);
                    if (fmd != null)
                    {
                        QLColumnProperty.ColumnName = fmd.Name;
                    }
                }

                if (!cr.IsWidthNull())
                {
                    QLColumnProperty.ColumnWidth = cr.Width;
                }
                else
                {
                    // Columns without a stored width get 100.
                    QLColumnProperty.ColumnWidth = 100;
                }

                if (!cr.IsAlignmentNull())
                    QLColumnProperty.HorizontalAlignment = (HorizontalAlignment)cr.Alignment;

                if (!cr.IsSortDirectionNull())
                    QLColumnProperty.SortDirection = (SortDirection)cr.SortDirection;

                if (!cr.IsFormatNull())
                    QLColumnProperty.Format = cr.Format;

                // Mit diesen Werten soll ein Style des Columns vorgenommen werden
                if (!cr.IsAllowSortingNull())
                    QLColumnProperty.AllowSorting = cr.AllowSorting;

                if (!cr.IsCellViewerParameterNull())
                    QLColumnProperty.CellViewerParameter = cr.CellViewerParameter;

                // A column style is created only when a fore colour, back colour or font is given,
                // or when a font height difference is present and positive; a negative difference
                // alone creates no style, but it is copied if a style is made for another reason.
                if (cr.IsBackColorNull() == false || cr.IsForeColorNull() == false || cr.IsFontNull() == false || (cr.IsFontHeightDifferenceNull() == false && cr.FontHeightDifference > 0))
                {
                    QLColumnProperty.ColumnStyle = new ColumnStyle(true);
                    QLColumnProperty.ColumnStyle.S_FORE_COLOR = cr.IsForeColorNull() ? null : cr.ForeColor;
                    QLColumnProperty.ColumnStyle.S_BACK_COLOR = cr.IsBackColorNull() ? null : cr.BackColor;
                    if (cr.IsFontNull() == false)
                    {
                        // The stored font text is turned into font information by
                        // ColumnAndRowAppearanceSettings.
                        QLColumnProperty.ColumnStyle.FontInfo = ColumnAndRowAppearanceSettings.GetFontInfo(cr.Font);
                    }
                    QLColumnProperty.ColumnStyle.FontHeightDifference = cr.IsFontHeightDifferenceNull() ? 0 : cr.FontHeightDifference; // Dieses Feld ist in der PerFieldStyleInf-Klasse nicht enthalten
                }

                // This local decides whether the column is added to the list at all; it is
                // separate from QLColumnProperty.Visible, which only records the stored
                // visibility.
                bool Visible = false;
                if (cr.IsPermissionableFunctionNull())
                {
                    Visible = true;
                }
                else
                {
                    // The stored text must match a PermissionableFunction member name exactly,
                    // because Enum.Parse is called without ignoring case; the permission answer
                    // then decides inclusion.
                    Visible = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned((MarketManager.Data.DataCore.Permissions.PermissionableFunction)Enum.Parse(typeof(MarketManager.Data.DataCore.Permissions.PermissionableFunction), cr.PermissionableFunction));
                }

                // MARKETMANAGER-376 sets a property in the belonging QLColumnPropertie-instance
                if(!cr.IsColumnTypeNull())
                {
                    QLColumnProperty.ColumnType = (QuotelistColumnType)(cr.ColumnType);
                }

                if (!cr.IsLockStateNull())
                {
                    QLColumnProperty.IsLocked = (QuotelistColumnLocked)(cr.LockState);
                }
                else
                {
                    // A missing lock state is set explicitly to undefined on this path.
                    QLColumnProperty.IsLocked = QuotelistColumnLocked.undefined;
                }

                // IsExcplicitWidth is true only when the flag is present and true; ExplicitWidth
                // becomes 0 when absent, and the two values come from separate row fields.
                QLColumnProperty.IsExcplicitWidth = (!cr.IsIsExplicitWidthNull() && cr.IsExplicitWidth);
                QLColumnProperty.ExplicitWidth = (cr.IsExplicitWidthNull() ? 0 : cr.ExplicitWidth);

                // Denied columns are skipped entirely and do not advance currentIndex.
                if (Visible)
                {
                    QLColumnProperties.Add(QLColumnProperty);
                    currentIndex++;
                }
            }
            // Liste nach VisibleIndex sortieren!!!! MARKETMANAGER-552
            QLColumnProperties.Sort(SortColumnIndexComparison);

            // The returned list holds only permitted columns, ordered ascending by VisibleIndex.
            return QLColumnProperties;
        }

        /// <summary>
        /// Sortierrung von je zwei Spaltiendefinitionen (<see cref="QuotelistColumnProperty"/>) aufgrund der Eigenschaft <see cref="MarketManager.Ui.ColumnAndRowAppearance.QuotelistColumnProperty.VisibleIndex"/>
        /// <returns><code>
        /// -1 --> lhs.VisibleIndex kleiner als rhs.VisibleIndex
        ///  0 --> lhs.VisibleIndex gleich rhs.VisibleIndex
        ///  1 --> lhs.VisibleIndex groesser als rhs.VisibleIndex
        /// </code></returns>
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static int SortColumnIndexComparison(QuotelistColumnProperty lhs, QuotelistColumnProperty rhs)
        {
            // Orders ascending by VisibleIndex through int.CompareTo; equal indexes compare as 0,
            // and because List.Sort is not stable, such columns keep no guaranteed relative order.
            return lhs.VisibleIndex.CompareTo(rhs.VisibleIndex);
        }


        /// <summary>
        /// Funktion liefert eine Collection der Headings (User_Heading) der 
        /// UserDefiniertenHeading (per Konfiguration) des MarktManagerUserHeader.XML-Datei.
        /// </summary>
        /// <param name="headingName"></param>
        /// <returns></returns>
        public List<QuotelistColumnProperty> CreateColumnListFromUserHeading(string headingName)
        {
            // Loads the standard metadata too, although the heading row itself comes from
            // HeadingsManager.Instance.
            this.LoadMetaData();

            // Without a HeadingsManager instance there are no user headings, and an empty list is
            // returned.
            if (HeadingsManager.Instance != null)
            {
                Headings.HeadingCaptionRow QuotePanelHeadingCaptionRow = HeadingsManager.Instance.GetUserHeadingRowByName(headingName);

                // A missing user heading is logged and gives an empty list rather than null.
                if (QuotePanelHeadingCaptionRow == null)
                {
                    AppUtils.Logger.Info("Es existiert kein User-Header mit dem Namen: '" + headingName + "'");
                    return new List<QuotelistColumnProperty>();
                }

                // Each child single-heading row of the caption row yields one column.
                Headings.SingleHeadingRow[] HeadingSingleHeadingRows = QuotePanelHeadingCaptionRow.GetSingleHeadingRows();
                List<QuotelistColumnProperty> QLColumnProperties = new List<QuotelistColumnProperty>();

                // Here currentIndex advances for every row, since every row is added; rows without
                // VisibleIndex get their position in row order, counting from 1.
                int currentIndex = 1;

                foreach (Headings.SingleHeadingRow cr in HeadingSingleHeadingRows)
                {
                    QuotelistColumnProperty QLColumnProperty = new QuotelistColumnProperty();
                    QLColumnProperty.FieldID = cr.GALSATOFieldNumber;

                    if (!cr.IsTextNull())
                        QLColumnProperty.ColumnName = cr.Text;

                    // MARKETMANAGER-552
                    if (!cr.IsVisibleIndexNull())
                    {
                        QLColumnProperty.VisibleIndex = cr.VisibleIndex;
                    }
                    else
                    {
                        QLColumnProperty.VisibleIndex = currentIndex;
                    }

                    if (!cr.IsVisibleNull())
                    {
                        QLColumnProperty.Visible = cr.Visible;
                    }
                    else
                    {
                        QLColumnProperty.Visible = true;
                    }

                    if (!cr.IsCellViewerNull())
                        QLColumnProperty.CellViewerName = cr.CellViewer;

                    if (!cr.IsCellViewerParameterNull())
                        QLColumnProperty.CellViewerParameter = cr.CellViewerParameter;

                    if (!cr.IsCellEditorNull())
                    {
                        QLColumnProperty.CellEditorName = cr.CellEditor;
                    }

                    // Same caption fallback as the standard path; Text is read only after its null
                    // check.
                    if (cr.IsTextNull() || cr.Text.Length == 0)
                    {
                        FieldMetaData fmd = MainUi.Instance.DataCore.GetFieldMetaData(QLColumnProperty.FieldID);
                        if (fmd != null)
                        {
                            QLColumnProperty.ColumnName = fmd.Name;
                        }
                    }

                    // Same style rule as the standard path: only a positive font height difference
                    // creates a style on its own.
                    if (cr.IsBackColorNull() == false || cr.IsForeColorNull() == false || cr.IsFontNull() == false || (cr.IsFontHeightDifferenceNull() == false && cr.FontHeightDifference > 0))
                    {
                        QLColumnProperty.ColumnStyle = new ColumnStyle(true);
                        QLColumnProperty.ColumnStyle.S_FORE_COLOR = cr.IsForeColorNull() ? null : cr.ForeColor;
                        QLColumnProperty.ColumnStyle.S_BACK_COLOR = cr.IsBackColorNull() ? null : cr.BackColor;
                        if (cr.IsFontNull() == false)
                        {
                            QLColumnProperty.ColumnStyle.FontInfo = ColumnAndRowAppearanceSettings.GetFontInfo(cr.Font);
                        }
                        QLColumnProperty.ColumnStyle.FontHeightDifference = cr.IsFontHeightDifferenceNull() ? 0 : cr.FontHeightDifference; // Dieses Feld ist in der PerFieldStyleInf-Klasse nicht enthalten
                    }

                    if (!cr.IsWidthNull())
                    {
                        QLColumnProperty.ColumnWidth = cr.Width;
                    }
                    else
                    {
                        QLColumnProperty.ColumnWidth = 100;
                    }

                    if (!cr.IsColumnTypeNull())
                    {
                        QLColumnProperty.ColumnType = (QuotelistColumnType)(cr.ColumnType);
                    }

                    if (!cr.IsAlignmentNull())
                        QLColumnProperty.HorizontalAlignment = (HorizontalAlignment)cr.Alignment;

                    if (!cr.IsSortDirectionNull())
                        QLColumnProperty.SortDirection = (SortDirection)cr.SortDirection;

                    if (!cr.IsFormatNull())
                        QLColumnProperty.Format = cr.Format;

                    if (!cr.IsAllowSortingNull())
                        QLColumnProperty.AllowSorting = cr.AllowSorting;

                    // Without a stored lock state, IsLocked keeps the value a new
                    // QuotelistColumnProperty starts with, whereas the standard path sets
                    // undefined.
                    if (!cr.IsLockStateNull())
                    {
                        QLColumnProperty.IsLocked = (QuotelistColumnLocked)(cr.LockState);
                    }

                    QLColumnProperty.IsExcplicitWidth = (!cr.IsIsExplicitWidthNull() && cr.IsExplicitWidth);
                    QLColumnProperty.ExplicitWidth = (cr.IsExplicitWidthNull() ? 0 : cr.ExplicitWidth);

                    // Every user heading row is added; no permission check is made on this path.
                    QLColumnProperties.Add(QLColumnProperty);
                    currentIndex++;
                }

                // Liste nach VisibleIndex sortieren MARKETMANAGER-552!!!!
                QLColumnProperties.Sort(SortColumnIndexComparison);

                // Sorted by VisibleIndex through the same comparison as the standard list.
                return QLColumnProperties;
            }
            else
                return new List<QuotelistColumnProperty>();
        }

        /// <summary>
        /// Liefert von einem Standardheading eine Benutzerdefinierten user-Heading.
        /// Die Methode liefert true, wenn es eine für ein Heading eine 
        /// UserHeading-Zuordnung gibt.
        /// </summary>
        /// <param name="heading">Benötigte Heading</param>
        /// <param name="userHeading">UserHeadingname der Benutzerdefinierten Heading die laut Mapping statt Heading genutzt wird</param>
        /// <returns>bool true/false</returns>
        public static bool StandardHeadingWithUserOverride(string heading, out string userHeading, bool withUserOverride)
        {
            // Without HeadingsManager.Instance no mapping can be looked up, so the method falls
            // through to false.
            if (HeadingsManager.Instance != null)
            {
                try
                {
                    UserHeadingMapping userHeadingMapping;

                    // The mapping is accepted only if the user heading it names actually exists; a
                    // mapping to a missing user heading counts as no override.
                    if (HeadingsManager.Instance.TryGetUnderlyingMapping(heading, out userHeadingMapping))
                    {
                        if (HeadingsManager.Instance.GetUserHeadingRowByName(userHeadingMapping.UserHeaderName) != null)
                        {
                            userHeading = userHeadingMapping.UserHeaderName;
                            return true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any exception during the lookup is logged at info level and treated as no
                    // override.
                    AppUtils.Logger.Info("QuotePanel.StandardHeadingWithUserOverride Exception: " + exc.ToString());
                }
            }

            // Every path that finds no usable user heading ends here, so the out value is always
            // set, to an empty string on failure.
            userHeading = string.Empty;
            return false;

        }
        #endregion
    }

    /// <summary>
    /// Zuordnungsklasse Benutzerdefinierte-Überschriften &lt;--&gt; Standard(MM)-Überschrift
    /// </summary>
    public class UserHeadingMapping
    {
        /// <summary>
        /// The parameterless constructor chains to the two-argument one with empty names, so
        /// neither property starts as null.
        /// </summary>
        public UserHeadingMapping() : this(String.Empty, String.Empty){}
        
        private String userHeaderName = String.Empty;
        private String standardHeaderName = String.Empty;

        /// <summary>
        /// Stores both names as given, without checks.
        /// </summary>
        public UserHeadingMapping(String userHeaderName, String standardHeaderName)
        {
            this.userHeaderName = userHeaderName;
            this.standardHeaderName = standardHeaderName;
        }

        /// <summary>
        /// Name of the user heading that is used in place of the standard one.
        /// </summary>
        public String UserHeaderName
        {
            get { return userHeaderName; }
            set { userHeaderName = value; }
        }

        /// <summary>
        /// Name of the standard heading that the user heading replaces.
        /// </summary>
        public String StandardHeaderName
        {
            get { return standardHeaderName; }
            set { standardHeaderName = value; }
        }

    }

    /// <summary>
    /// Mappingkollektion UserHeader &lt;--&gt; StandardHeadertemplates (MM-Standard)
    /// </summary>
    public class UserHeadingMappings : List<UserHeadingMapping> 
    {
        /// <summary>
        /// The parameterless constructor only calls the base list constructor; the class adds no
        /// behaviour to List&lt;UserHeadingMapping&gt;.
        /// </summary>
        public UserHeadingMappings() : base(){}
    }

}
