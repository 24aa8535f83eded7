/*
 * Defines a process-wide dictionary of classification entries keyed by a composite of category,
 * group and type ids. It also defines the entry type, which computes that key once in its
 * constructor. Because the ids have private setters, an entry's Key stays consistent with them,
 * while the names stay editable.
 */
using System;
using System.Collections.Generic;

namespace Raldator.DataCore.RequestServer.Core
{
    public class FtreffClassMapEntry
    {
        public string CategoryId { get; private set; }

        public string CategoryName { get; set; }

        public string GroupId { get; private set; }

        public string GroupName { get; set; }

        public string TypeId { get; private set; }

        public string TypeName { get; set; }

        public string Key { get; private set; }

        public FtreffClassMapEntry(string categoryId, string groupId, string typeId)
        {
            CategoryId = categoryId;
            GroupId = groupId;
            TypeId = typeId;
            Key = BuildKey(CategoryId, GroupId, TypeId);
        }

        /// <summary>
        /// Joins the ids with hyphens, so ids that contain hyphens can collide, e.g. "1-2","3","4"
        /// and "1","2-3","4" both give "1-2-3-4".
        /// </summary>
        public static string BuildKey(string categoryId, string groupId, string typeId)
        {
            return categoryId + "-" + groupId + "-" + typeId;
        }
    }

    public class FtreffClassMap : Dictionary<string, FtreffClassMapEntry>
    {
        /// <summary>
        /// In its default mode Lazy&lt;T&gt; runs the private constructor once, on the first read
        /// of Instance, even under concurrent reads. The dictionary operations add no locking of
        /// their own.
        /// </summary>
        private static readonly Lazy<FtreffClassMap> lazyInstance = new Lazy<FtreffClassMap>(() => new FtreffClassMap());

        private FtreffClassMap()
        {

        }

        public static FtreffClassMap Instance { get { return lazyInstance.Value; } }
    }
}
