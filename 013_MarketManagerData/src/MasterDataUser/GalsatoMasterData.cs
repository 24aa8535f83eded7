/*
 * Collects one user's master data from an XML node. An instance is built either with application
 * and user IDs, to be filled later by FillUserInformations, or empty through the parameterless
 * constructor. FillUserInformations deserializes the node into galsatoUsers and hands it to
 * ProcessUserInformation. That method copies names, account logins, mandator data and service
 * codes into fields exposed as read-only properties. Errors during deserializing or processing are
 * kept in UserStammByGalsatoIdException rather than thrown.
 */
namespace MarketManager.Data.MasterDataUser
{
    using System;
    using System.Collections.Generic;

    using MarketManager.Core;

    public class GalsatoMasterData
    {
        public delegate void GalsatoPermissionServiceInitialisedHandler(bool successfull);

        #region Felder		

        /// <summary>
        /// Holds the deserialized document after FillUserInformations; ProcessUserInformation reads
        /// only its first user.
        /// </summary>
        private MarketManager.Data.MasterDataUser.galsatoUsers galsatoUserInformation;
        private string applicationId;
        private string terminalUserId;
        private string customerNumber;
        private string institut;
        private string userName;
        private string userFirstName;
        private string rz;
        private string centralBank;
        private string customerServiceEmail;
        private string appTitle;
        private string institutsNummer;
        private string citrixUser;
        private string valorDataUser;
        private string valorDataPassword;
        private string theScreenerPdfClientId;
        /// <summary>
        /// Set when deserialization or processing throws, or when the document has no user array;
        /// it stays null otherwise.
        /// </summary>
        private Exception userStammByGalsatoIdException = null;
        private string blz;
        private string bic;
        /// <summary>
        /// Defaults to false, so an instance from the two-argument constructor reports not empty
        /// until FillUserInformations decides.
        /// </summary>
        private bool isEmpty;

        /// <summary>
        /// The properties return these same live instances. ProcessUserInformation appends to them
        /// without clearing, so a second fill adds the codes again.
        /// </summary>
        private List<string> userGroupCodes = new List<string>();
        private Dictionary<string, List<string>> services = new Dictionary<string, List<string>>();
        /// <summary>
        /// Stays -1 until a mandator entry of type 102 is read, and becomes 0 when that entry has
        /// no listId attribute.
        /// </summary>
        private Int32 centralBankId = -1;
        #endregion

        #region Eigenschaften		

        public string BIC
        {
            get { return bic; }
        }

        public string BLZ
        {
            get { return blz; }
        }

        public bool IsEmpty
        {
            get { return isEmpty; }
        }

        public Exception UserStammByGalsatoIdException
        {
            get { return userStammByGalsatoIdException; }
        }

        /// <summary>
        /// Stays false until a user is processed, and also when that user has no Name element.
        /// </summary>
        public bool HasValidUserName
        {
            get { return !string.IsNullOrEmpty(userName); }
        }

        public bool HasValidFirstName
        {
            get { return !string.IsNullOrEmpty(userFirstName); }
        }

        public string ApplicationId
        {
            get { return applicationId; }
        }

        public string TerminalUserId
        {
            get { return terminalUserId; }
        }

        public string CustomerNumber
        {
            get { return customerNumber; }
        }

        public string UserName
        {
            get { return userName; }
        }

        public string UserFirstName
        {
            get { return userFirstName; }
        }

        public string Institut
        {
            get { return institut; }
        }

        public string Rz
        {
            get { return rz; }
        }

        public string CentralBank
        {
            get { return centralBank; }
        }

        public System.Int32 CentralBankId
        {
            get { return centralBankId; }
        }


        public string AppTitle
        {
            get { return appTitle; }
        }

        public List<string> UserGroupCodes
        {
            get { return userGroupCodes; }
        }

        /// <summary>
        /// Maps each service type name to its display strings, each one a name and a code joined by
        /// " - ".
        /// </summary>
        public Dictionary<string, List<string>> Services
        {
            get { return services; }
        }

        public string InstitutsNummer
        {
            get { return institutsNummer; }
        }

        public string CitrixUser
        {
            get { return citrixUser; }
        }

        public string ValorDataUser
        {
            get { return valorDataUser; }
        }

        public string ValorDataPassword
        {
            get { return valorDataPassword; }
        }

        public string TheScreenerPdfClientId
        {
            get { return theScreenerPdfClientId; }
        }

        public string CustomerServiceEmail
        {
            get { return customerServiceEmail; }
        }

        #endregion

        #region Öffentliche Methoden		

        /// <summary>
        /// True only when both the login and the password from an account of type 3 are non-empty;
        /// a login alone gives false.
        /// </summary>
        public bool HasValorDataAccount
        {
            get
            {
                bool result = false;

                if (!string.IsNullOrEmpty(valorDataUser) && !string.IsNullOrEmpty(valorDataPassword))
                {
                    result = true;
                }

                return result;
            }
        }

        #endregion

        #region Konstruktor		

        /// <summary>
        /// Leaves IsEmpty false and every data field null until FillUserInformations runs.
        /// </summary>
        public GalsatoMasterData(string applId, string userId)
        {
            this.applicationId = applId;
            this.terminalUserId = userId;
        }

        /// <summary>
        /// Marks the instance empty; its IDs stay null.
        /// </summary>
        public GalsatoMasterData()
        {
            this.isEmpty = true;
        }

        #endregion

        #region Nicht öffentliche Methoden		

        /// <summary>
        /// A null node marks the data empty. A deserialization or processing exception leaves
        /// IsEmpty false and sets UserStammByGalsatoIdException, so callers can tell a failure apart
        /// from a user without data.
        /// </summary>
        internal void FillUserInformations(System.Xml.XmlNode userInformations)
        {
            if (userInformations != null)
            {
                // The serializer is created outside the try, so an error while constructing it
                // reaches the caller.
                System.Xml.Serialization.XmlSerializer serializer = 
                    new System.Xml.Serialization.XmlSerializer(typeof(MarketManager.Data.MasterDataUser.galsatoUsers));

                this.isEmpty = false;

                try
                {
                    this.galsatoUserInformation = 
                        serializer.Deserialize(new System.Xml.XmlNodeReader(userInformations)) 
                            as MarketManager.Data.MasterDataUser.galsatoUsers;

                    // A null deserialization result makes ProcessUserInformation return false, so
                    // IsEmpty becomes true. An exception inside ProcessUserInformation is caught
                    // there and also returns false, so IsEmpty is true while
                    // UserStammByGalsatoIdException is still set. Only a deserialization exception
                    // reaches the catch below and leaves IsEmpty false.
                    this.isEmpty = !ProcessUserInformation();
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                    this.userStammByGalsatoIdException = ex;
                    this.isEmpty = false;
                }
                
            }
            else
            {
                this.isEmpty = true;
            }
        }


        /// <summary>
        /// Only the first galsatoUser element is read; any further ones are ignored. Returns true only
        /// when that element was processed without an exception. A null user array records an
        /// exception, while an empty array returns false without one. Fields assigned before an
        /// exception keep their values.
        /// </summary>
        private bool ProcessUserInformation()
        {
            bool result = false;

            try
            {
                if (this.galsatoUserInformation != null)
                {
                    if (this.galsatoUserInformation.galsatoUser != null && this.galsatoUserInformation.galsatoUser.Length > 0)
                    {
                        galsatoUsersGalsatoUser galsatoU = this.galsatoUserInformation.galsatoUser[0];
                        userName = galsatoU.Name;
                        userFirstName = galsatoU.Vorname;						
                        // A user without a Kunde element throws a NullReferenceException here,
                        // which the catch records.
                        institut = galsatoU.Kunde.Value;
                        // The text is empty when the id attribute is absent; an id of 123 becomes
                        // "123".
                        institutsNummer = galsatoU.Kunde.idSpecified == true ? galsatoU.Kunde.id.ToString() : "";
                        appTitle = galsatoU.TerminalTitel;

                        // The customer service address stays null when the CService element is
                        // absent.
                        if (galsatoU.CService != null)
                        {
                            this.customerServiceEmail = galsatoU.CService.email;
                        }

                        if (galsatoU.Accounts != null)
                        {
                            // Account types 1, 3 and 20 fill their login fields and other types
                            // are skipped. A later account of the same type overwrites an earlier
                            // one.
                            foreach (galsatoUsersGalsatoUserAccount account in galsatoU.Accounts)
                            {
                                switch (account.type)
                                {
                                    case 1:
                                        citrixUser = account.Login;

                                        break;

                                    case 3:
                                        valorDataUser = account.Login;
                                        valorDataPassword = account.Passwd;

                                        break;

                                    case 20:
                                        this.theScreenerPdfClientId = account.Login;

                                        break;

                                    default:
                                        break;
                                }
                            }
                        }

                        // Mandator data and services are optional; without a Mandator element the
                        // user still counts as processed.
                        if (galsatoU.Mandator != null)
                        {
                            MarketManager.Data.MasterDataUser.galsatoUsersGalsatoUserMandator mandator = galsatoU.Mandator;

                            if (mandator.Masterdata != null)
                            {
                                // Each recognised data type fills one field, with later entries of
                                // the same type overwriting earlier ones. Unknown types are
                                // skipped.
                                foreach (MarketManager.Data.MasterDataUser.galsatoUsersGalsatoUserMandatorData masterData in 
                                    mandator.Masterdata)
                                {
                                    switch (masterData.type)
                                    {
                                        case 10:
                                            customerNumber = masterData.value;

                                            break;

                                        case 102:
                                            centralBank = masterData.value;
                                            // listId is used only when the attribute was present;
                                            // otherwise the value is 0, replacing the initial -1.
                                            centralBankId = masterData.listIdSpecified == true ? masterData.listId : 0;

                                            break;

                                        case 104:
                                            rz = masterData.value;

                                            break;

                                        case 111:
                                            blz = masterData.value;
                                            break;
                                        case 112:
                                            bic = masterData.value;

                                            break;

                                        default:
                                            break;
                                    }
                                }
                            }

                            if (mandator.Services != null)
                            {
                                foreach (MarketManager.Data.MasterDataUser.galsatoUsersGalsatoUserMandatorServiceType serviceType in 
                                    mandator.Services)
                                {
                                    // A fresh list is made for each service type and stored only
                                    // under a name not seen before. For a repeated name the log
                                    // line is written and the new list is dropped, yet its service
                                    // codes still reach userGroupCodes. A service type without a
                                    // name attribute makes ContainsKey throw
                                    // ArgumentNullException, which the outer catch records.
                                    List<string> serviceTypeEntries = new List<string>();

                                    if (!this.services.ContainsKey(serviceType.name))
                                    {
                                        this.services.Add(serviceType.name, serviceTypeEntries);
                                    }
                                    else
                                    {
                                        AppUtils.Logger.Info(
                                            "GalsatoMasterData: Mehrfacher Name für ServiceType '" + 
                                            serviceType.name + 
                                            "' wird ignoriert.");
                                    }

                                    // A new service type with no Service elements keeps an empty
                                    // entry list in Services.
                                    if (serviceType.Service != null)
                                    {
                                        foreach (MarketManager.Data.MasterDataUser.galsatoUsersGalsatoUserMandatorServiceTypeService 
                                            service in serviceType.Service)
                                        {
                                            this.userGroupCodes.Add(service.Code);
                                            // Name "Basic" with Code "B1" gives the entry "Basic -
                                            // B1".
                                            serviceTypeEntries.Add(service.Name + " - " + service.Code);
                                        }
                                    }
                                }
                            }
                        }

                        result = true;
                    }
                    else if (this.galsatoUserInformation.galsatoUser == null)
                    {
                        this.userStammByGalsatoIdException = 
                            new Exception(
                                AppUtils.Translations["DATA.VWDCMS_Für den angemeldeten Benutzer liegen keine Benutzerinformationen vor"]);
                    }
                }

            }
            catch (Exception ex)
            {
                result = false;
                this.userStammByGalsatoIdException = ex;
            }

            return result;
        }

        #endregion
    }
}
