/*
 * Wraps an action kind that is set once through the public constructor and read by event arguments
 * when they filter their actions.
 */
namespace Raldator.Common.Data
{
    public class DataAction
    {
        private DataActionType dataActionType;


        private DataAction()
        {

        }

        public DataAction(DataActionType dataActionType)
        {
            this.dataActionType = dataActionType;
        }

        public DataActionType DataActionType
        {
            get { return dataActionType; }
        }
    }
}
