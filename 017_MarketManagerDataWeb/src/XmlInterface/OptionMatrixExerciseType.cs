using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// An exercise type of an option matrix category: its name (the node's value) and the
    /// contract sizes given by its contractSize children.
    /// </summary>
    public class OptionMatrixExerciseType
    {
        private readonly List<string> contractSizes = new List<string>();

        public OptionMatrixExerciseType(ChildNode data)
        {
            Name = data.value;
            if (data.child != null)
            {
                foreach (ChildNode child in data.child)
                {
                    if (child.group == "contractSize" && !string.IsNullOrEmpty(child.value))
                    {
                        contractSizes.Add(child.value);
                    }
                }
            }
        }

        public string Name { get; private set; }

        public List<string> ContractSizes
        {
            get { return contractSizes; }
        }
    }
}
