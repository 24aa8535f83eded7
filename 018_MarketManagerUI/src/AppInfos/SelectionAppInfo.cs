/*
 * Carries the selection context handed to UI controls: a control type plus either field lists or
 * field metadata. The private constructor stores only the control type, and each public
 * constructor chains to it and then fills exactly one source, throwing ArgumentNullException when
 * that source is missing, so the other getter returns null. The string overload builds its
 * FieldLists from an instrument name and also rejects the empty string.
 */
using MarketManager.Core.AppInfos;
using MarketManager.Data.Fields;
using System;

namespace MarketManager.Ui.AppInfos
{
    public class SelectionAppInfo : AppInfoBase
    {
        /// <summary>
        /// Unknown only until a constructor runs, and every constructor sets it.
        /// </summary>
        private ControlType controlType = ControlType.Unknown;
        private FieldLists fieldLists = null;
        private FieldMetaData fieldMetaData = null;

        private SelectionAppInfo(ControlType controlType)
        {
            this.controlType = controlType;
        }

        public SelectionAppInfo(ControlType controlType, FieldLists fieldLists)
            : this(controlType)
        {
            if (fieldLists == null) throw new ArgumentNullException("fieldLists");

            this.fieldLists = fieldLists;
        }

        public SelectionAppInfo(ControlType controlType, string instrument)
            : this(controlType)
        {
            if (string.IsNullOrEmpty(instrument)) throw new ArgumentNullException("instrument");

            fieldLists = new FieldLists(instrument);
        }

        public SelectionAppInfo(ControlType controlType, FieldMetaData fieldMetaData)
            : this(controlType)
        {
            if (fieldMetaData == null) throw new ArgumentNullException("fieldMetaData");

            this.fieldMetaData = fieldMetaData;
        }

        public ControlType ControlType
        {
            get { return controlType; }
        }

        public FieldLists FieldLists
        {
            get { return fieldLists; }
        }

        public FieldMetaData FieldMetaData
        {
            get { return fieldMetaData; }
        }
    }
}
