namespace BRANODOR.Navigator
{
    /// <summary>
    /// Kinds of nodes in the structure tree.
    /// </summary>
    public enum StructureTreeNodeType
    {
        Folder = 0,
        Index = 1,
        Leaf = 2,
        Dummy = 3,
        /// <summary>
        /// Undefined is set to 99, away from the consecutive kinds 0 to 3.
        /// </summary>
        Undefined = 99
    }
}
