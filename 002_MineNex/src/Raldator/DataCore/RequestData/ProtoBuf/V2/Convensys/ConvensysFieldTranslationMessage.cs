/*
 * Wraps the field-translation entries of one language as a protobuf-net message. The constructor
 * starts the list empty so entries can be added at once.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// The field names of one language.
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldTranslationMessage
    {
        public ConvensysFieldTranslationMessage()
        {
            fieldTranslations = new List<ConvensysFieldTranslationEntryMessage>();
        }

        [ProtoMember(1)]
        public List<ConvensysFieldTranslationEntryMessage> fieldTranslations { get; set; }
    }
}
