/*
 * Describes one control placed on a worksheet so that it can be saved and recreated. The type and
 * assembly names identify the control's class, alongside its file name, key, parent control name,
 * caption and a free-form Stream string. The constructor that takes the control object fills these
 * from the object's runtime type. The parameterless constructor is used by serializers. The live
 * Worksheet reference is excluded from both binary and XML serialization, so after loading it
 * stays null until it is assigned again.
 */
using System;
using System.Xml.Serialization;

namespace BRANODOR.Workspace.Serialize
{

    [Serializable]
    public class WorksheetElement
    {
        private string controlTypeName;
        private string controlFileName;
        private string assemblyName;
        private string key;
        private bool worksheetKeyEnabled;

        private string parentControlName;

        /// <summary>
        /// NonSerialized keeps binary serialization from writing the live worksheet, and XmlIgnore
        /// on the property below does the same for XmlSerializer.
        /// </summary>
        [NonSerialized]
        private Worksheet worksheetForControl;

        [XmlIgnore]
        public Worksheet WorksheetForControl
        {
            get
            {
                return worksheetForControl;
            }
            set
            {
                this.worksheetForControl = value;
            }
        }

        private string bankordnerId;
        public string BankordnerId
        {
            get
            {
                return bankordnerId;
            }
            set
            {
                bankordnerId = value;
            }
        }

        /// <summary>
        /// These initializers run in both constructors, so caption and Stream start as non-null
        /// empty values, and IsUserCaption starts false.
        /// </summary>
        private bool isUserCaption = false;
        private string userCaption = "";

        private string stream = "";
        public WorksheetElement()
        {
            controlTypeName = ""; // has to be empty string instead of null for xml serialization
            controlFileName = "";
            assemblyName = "";
            key = "";
            // Default is false here, while the typed constructor defaults controls without the
            // composite interface to true.
            worksheetKeyEnabled = false;

            parentControlName = "";
            bankordnerId = "";
        }

        /// <summary>
        /// The names come from type.GetType(), so a null argument throws a NullReferenceException.
        /// AssemblyName gets the full display name, including version, culture and public key
        /// token, so loading must find that exact assembly identity.
        /// </summary>
        public WorksheetElement(object type, string fileName, string worksheetKey, string _parentControlName)
        {
            this.controlTypeName = type.GetType().FullName;
            this.assemblyName = type.GetType().Assembly.FullName;
            this.controlFileName = fileName;
            this.parentControlName = _parentControlName;

            this.key = worksheetKey;

            //Set whether the control is composite instrument enabled
            if (type is MarketManager.Ui.ICompositeInstrumentControl)
            {
                MarketManager.Ui.ICompositeInstrumentControl ctl = (type as MarketManager.Ui.ICompositeInstrumentControl);

                this.worksheetKeyEnabled = ctl.CompositeInstrumentEnabled;
            }
            else
            {
                // Any control that does not implement ICompositeInstrumentControl counts as
                // key-enabled.
                this.worksheetKeyEnabled = true;
            }
        }



        public bool IsUserCaption
        {
            set
            {
                isUserCaption = value;
            }
            get
            {
                return isUserCaption;
            }
        }

        public string UserCaption
        {
            set
            {
                userCaption = value;
            }
            get
            {
                return userCaption;
            }
        }

        /// <summary>
        /// This property is the only serialized view of worksheetKeyEnabled, under the name
        /// WorkSheetKeyEnabled.
        /// </summary>
        public bool WorkSheetKeyEnabled
        {
            get { return worksheetKeyEnabled; }
            set { worksheetKeyEnabled = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public string ControlTypeFullName
        {
            get { return this.controlTypeName; }
            set { this.controlTypeName = value; }
        }


        public string ControlFileName
        {
            get { return this.controlFileName; }
            set { this.controlFileName = value; }
        }


        public string AssemblyName
        {
            get { return this.assemblyName; }
            set { this.assemblyName = value; }
        }

        public string ParentControlName
        {
            get { return this.parentControlName; }
            set { this.parentControlName = value; }
        }

        /// <summary>
        /// Stream is an opaque string that this class never interprets.
        /// </summary>
        public string Stream
        {
            get { return this.stream; }
            set { this.stream = value; }
        }
    }

}
