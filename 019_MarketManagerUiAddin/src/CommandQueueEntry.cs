using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// A command for the add-in's queue: the method of the target object, named by MethodName and
    /// called with Parameters once ExecutionTime has come (AddinModule.ProcessCommandQueue).
    /// </summary>
    public class CommandQueueEntry
    {
        public CommandQueueEntry(object target, string methodName, List<object> parameters, DateTime executionTime)
        {
            Target = target;
            MethodName = methodName;
            Parameters = parameters ?? new List<object>();
            ExecutionTime = executionTime;
        }

        public object Target { get; private set; }

        public string MethodName { get; private set; }

        public List<object> Parameters { get; private set; }

        public DateTime ExecutionTime { get; private set; }
    }
}
