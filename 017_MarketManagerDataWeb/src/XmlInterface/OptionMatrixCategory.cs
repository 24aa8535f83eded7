/*
 * Turns one option-category node of an option matrix tree into a period label and a filtered list
 * of exercise types. All the work happens in the Data setter, which the constructor calls. The
 * setter takes the period from the node and wraps each child in an OptionMatrixExerciseType,
 * keeping only those with a name and at least one contract size. SelectedExerciseType is plain
 * state for callers and is not set here.
 */
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class OptionMatrixCategory
    {
        private string period = "";

        private List<OptionMatrixExerciseType> exerciseTypes
            = new List<OptionMatrixExerciseType>();

        private OptionMatrixExerciseType selectedExerciseType = null;

        private ChildNode data = null;

        public OptionMatrixCategory(ChildNode data)
        {
            this.Data = data;
        }

        public string Period
        {
            get { return period; }
            set { period = value; }
        }

        public List<OptionMatrixExerciseType> ExerciseTypes
        {
            get { return exerciseTypes; }
        }

        public OptionMatrixExerciseType SelectedExerciseType
        {
            get { return selectedExerciseType; }
            set { selectedExerciseType = value; }
        }

        public ChildNode Data
        {
            get { return data; }
            set
            {
                data = value;
                // A null node leaves Period and ExerciseTypes as they were.
                if (this.Data != null)
                {
                    if (this.Data.group == "optionCategory")
                    {
                        Period = this.Data.value;
                    }
                    else
                    {
                        // Any node not grouped as optionCategory gets the fixed period "standard".
                        Period = "standard";
                    }

                    if (this.Data.child != null && this.Data.child.Length > 0)
                    {
                        foreach (ChildNode child in this.Data.child)
                        {
                            OptionMatrixExerciseType oMET = null;

                            if (child.group == "exerciseType")
                            {
                                oMET = new OptionMatrixExerciseType(child);
                            }
                            else
                            {
                                // A child of another group gets an entry built from the whole
                                // category node, so each such child adds another entry from that
                                // same node.
                                oMET = new OptionMatrixExerciseType(value);
                            }

                            if (oMET.ContractSizes.Count > 0 && !string.IsNullOrEmpty(oMET.Name))
                            {
                                // Entries are appended, so assigning Data again adds to the
                                // existing list instead of replacing it.
                                ExerciseTypes.Add(oMET);
                            }
                            else
                            {
                                // Rejected entries are only logged, with their name and contract
                                // size count.
                                AppUtils.Logger.Info(string.Format("OptionenMatrix: Category-> Der ExerciseType '{0}' wurde herausgefiltert [ChiledCount: {1}]", oMET.Name, oMET.ContractSizes.Count));
                            }
                        }
                    }
                }
            }
        }
    }
}
