/*
 * Shows a chain-type code as translated text, looked up by the enum name of the code.
 */
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using System;
using Xceed.Grid;
using ChainType = MarketManager.Data.ChainUtils.ChainType;

namespace MarketManager.Ui.Quotelist.CellViewer {
    public class ChainTypeCellViewer : TranslateCellViewer {
        public ChainTypeCellViewer( PainterBase painter )
            : base( painter ) {
        }

        protected override string Prefix {
            get { return "ChainType."; }
        }

        /// <summary>
        /// Values at or above 0 are cast to ChainType and give the key "ChainType." plus the member
        /// name. A code that is not an enum member gives its number instead, such as "ChainType.7".
        /// The value -1 means no value and shows "".
        /// </summary>
        public override string GetCellText( Cell cell ) {
            if( GetCellIntValue( cell ) >= 0 )
                return AppUtils.Translations[Prefix + ((ChainType)GetCellIntValue( cell )).ToString()];
            else
                return "";
        }

        /// <summary>
        /// A non-empty string value is parsed with int.Parse, which throws on non-numeric text. An
        /// integer value is narrowed to int.
        /// </summary>
        public static int GetCellIntValue( Cell cell ) {
            Field field = GetCellField( cell );
            if( field != null && field.HasValidValue ) {
                if( field.IsStringValue && !String.IsNullOrEmpty( field.StringValue ) ) {
                    return int.Parse( field.StringValue );
                }
                if( field.IsIntegerValue ) {
                    return (int)field.IntegerValue;
                }
            }
            return -1;
        }
    }
}
