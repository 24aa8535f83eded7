/*
 * Shows the VR logo image for cells whose Field passes FieldHasDzAny. It also offers static tests
 * for derivative types encoded as bit flags in a Field's integer value; all of them except the raw
 * flag test also require the DZ user permission.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class VrLogoCellViewer : ImageOrTextCellViewer
    {
        public VrLogoCellViewer(Painters painter)
            : base(painter, ImageOrTextMode.Image, ImageId.IMAGE_SHEET_DZ_VR_LOGO)
        {
        }

        /// <summary>
        /// Returns false when the value is not a Field or fails the permission and flag test.
        /// </summary>
        protected override bool ShowImage(MatrixCell cell)
        {
            Field field = cell.Value as Field;
            if (field != null && FieldHasDzAny(field))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The icon needs both MILELIX user permission and every bit of the Any mask.
        /// </summary>
        public static bool FieldHasDzAny(Field field)
        {
            return MarketManager.Data.DataCore.Permissions.IsDZUser && HasGisDerivativeType(field, GisDerivativeType.DzAny);
        }

        /// <summary>
        /// True only when every bit of type is set. For example, a type of 6 with value 7 gives 7
        /// &amp; 6 = 6, so true, while value 4 gives 4, so false. Null or invalid fields give
        /// false.
        /// </summary>
        public static bool HasGisDerivativeType(Field field, GisDerivativeType type)
        {
            return field != null && field.HasValidValue &&
                   (((int) field.IntegerValue & (int) type) == (int) type);
        }

        public static bool HasGisCertificates(Field field)
        {
            return MarketManager.Data.DataCore.Permissions.IsDZUser && HasGisDerivativeType(field, GisDerivativeType.DzCertificate);
        }

        public static bool HasGisWarrants(Field field)
        {
            return MarketManager.Data.DataCore.Permissions.IsDZUser && HasGisDerivativeType(field, GisDerivativeType.DzWarrant);
        }

        public static bool HasGisLeverageProduct(Field field)
        {
            return MarketManager.Data.DataCore.Permissions.IsDZUser && HasGisDerivativeType(field, GisDerivativeType.DzLeverageProduct);
        }

        /// <summary>
        /// Tooltips are switched off for this viewer.
        /// </summary>
        public override bool IsToolTipSupported
        {
            get { return false;  }
        }
    }
}
