namespace BRANODOR.Workspace.Serialize
{
    /// <summary>
    /// One item of a worksheet's DeserializeInfoList (Worksheet.DeserializeInfoList), which the
    /// workspace loader hands on with the worksheet it reads. No line reads an item's members.
    /// </summary>
    public class DeserializeInfo
    {
    }
}
