// Stand-in for the worksheet-function descriptors of the Excel add-in framework
// (ObroVik.MSO.ADXExcelFunctionCategory, ADXExcelFunctionDescriptor, ADXExcelParameterDescriptor): a
// function's name and texts, and per parameter whether a range comes as an array of its values.
using System.Collections.Generic;
using System.ComponentModel;

namespace ObroVik.MSO
{
    public class ADXExcelFunctionCategory : Component
    {
        private readonly List<ADXExcelFunctionDescriptor> functionDescriptors = new List<ADXExcelFunctionDescriptor>();

        public ADXExcelFunctionCategory(IContainer container)
        {
            container.Add(this);
        }

        public List<ADXExcelFunctionDescriptor> FunctionDescriptors
        {
            get { return this.functionDescriptors; }
        }
    }

    public class ADXExcelFunctionDescriptor : Component
    {
        private readonly List<ADXExcelParameterDescriptor> parameterDescriptors = new List<ADXExcelParameterDescriptor>();

        public ADXExcelFunctionDescriptor(IContainer container)
        {
            container.Add(this);
        }

        public string FunctionName { get; set; }

        public bool IsHidden { get; set; }

        public List<ADXExcelParameterDescriptor> ParameterDescriptors
        {
            get { return this.parameterDescriptors; }
        }
    }

    public class ADXExcelParameterDescriptor : Component
    {
        public ADXExcelParameterDescriptor(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>True: a range argument comes as its values; false: as an ADXExcelRef.</summary>
        public bool AcceptAsArray { get; set; }

        public string Description { get; set; }
    }
}
