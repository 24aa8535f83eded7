/*
 * Collects the output of one BinaryMessageList parse: single parsed messages go in
 * BinaryMessageList and parsed binary lists go in ListParseResults, each in packet order.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Data.GenericServers.Messages
{
    public class ParseResultLists
    {
        private List<ParseResult> binaryMessageList;

        private List<BinaryListParseResult> listParseResults;

        public ParseResultLists()
        {
            binaryMessageList = new List<ParseResult>();
            listParseResults = new List<BinaryListParseResult>();
        }

        public List<ParseResult> BinaryMessageList
        {
            get
            {
                return this.binaryMessageList;
            }
        }

        public List<BinaryListParseResult> ListParseResults
        {
            get
            {
                return this.listParseResults;
            }
        }

        /// <summary>
        /// Builds a new filtered list on every access and keeps packet order. Changing that list
        /// does not alter BinaryMessageList. A type with no messages gives an empty list, not null.
        /// </summary>
        public List<ParseResult> this[BinaryMessageType messageType]
        {
            get
            {
                List<ParseResult> parseResults = new List<ParseResult>();
                foreach (ParseResult returnMessage in binaryMessageList)
                {
                    if (returnMessage.MessageType.Equals(messageType))
                    {
                        parseResults.Add(returnMessage);
                    }
                }
                return parseResults;
            }
        }
    }

}
