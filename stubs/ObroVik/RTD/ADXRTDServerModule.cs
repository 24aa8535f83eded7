// Stand-in for ObroVik.RTD.ADXRTDServerModule, the base of an add-in's RTD server. It keeps the RTD
// topics (001's ADXRTDTopic) created in the module's container and serves them to Excel through
// IRtdServer: ConnectData finds the topic whose strings match the call ("*" in a topic string matches
// any value; a topic that is taken, or matched through "*", is cloned for the new topic ID and kept in
// its NestedTopics) and raises its Connect event; every Interval milliseconds the module calls
// UpdateNotify while topics are connected, and RefreshData raises each topic's RefreshData event and
// returns the values in Excel's layout (topic IDs in row 0, values in row 1); DisconnectData raises
// Disconnect. A derived module that implements IRtdServer itself replaces all of this.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace ObroVik.RTD
{
    public class ADXRTDServerModule : Component, IRtdServer
    {
        private readonly List<ADXRTDTopic> connectedTopics = new List<ADXRTDTopic>();
        private IRTDUpdateEvent callback;
        private Timer timer;

        /// <summary>Milliseconds between two UpdateNotify calls while topics are connected.</summary>
        public int Interval { get; set; } = 2000;

        public virtual IContainer GetContainer()
        {
            return null;
        }

        // COM registration of the server: the in-memory Excel finds servers by their ProgId, so there is
        // nothing to write.
        public static void ADXRTDServerRegister(Type t)
        {
        }

        public static void ADXRTDServerUnregister(Type t)
        {
        }

        int IRtdServer.ServerStart(IRTDUpdateEvent callbackObject)
        {
            this.callback = callbackObject;
            this.timer = new Timer(state => this.Notify(), null, this.Interval, this.Interval);
            return 1;
        }

        private void Notify()
        {
            IRTDUpdateEvent target = this.callback;
            bool any;
            lock (this.connectedTopics)
            {
                any = this.connectedTopics.Count > 0;
            }
            if (any && target != null)
            {
                target.UpdateNotify();
            }
        }

        object IRtdServer.ConnectData(int TopicID, ref Array Strings, ref bool GetNewValues)
        {
            string[] values = new string[Strings.Length];
            int i = 0;
            foreach (object value in Strings)
            {
                values[i++] = Convert.ToString(value);
            }
            ADXRTDTopic template = null;
            bool exact = false;
            IContainer container = this.GetContainer();
            foreach (object entry in ADXTopicCollection.Topics.ToArray())
            {
                ADXRTDTopic candidate = entry as ADXRTDTopic;
                if (candidate != null && candidate.Enabled && candidate.ParentContainer == container
                    && Matches(candidate, values, out exact))
                {
                    template = candidate;
                    break;
                }
            }
            if (template == null)
            {
                return null;
            }
            ADXRTDTopic topic = template;
            if (!exact || template.TopicID != -1)
            {
                topic = (ADXRTDTopic)template.Clone();
                template.NestedTopics.Add(topic);
                for (i = 0; i < values.Length; i++)
                {
                    topic[i] = values[i];
                }
            }
            topic.InternalTopicID = TopicID;
            ADXTopicCollection.TopicsID[TopicID] = topic;
            lock (this.connectedTopics)
            {
                this.connectedTopics.Add(topic);
            }
            topic.DoConnect();
            if (topic.UseStoredValue)
            {
                GetNewValues = false;
            }
            return topic.DefaultValue;
        }

        private static bool Matches(ADXRTDTopic topic, string[] values, out bool exact)
        {
            exact = true;
            topic.CalculateParamCount();
            if (topic.ParamCount != values.Length)
            {
                return false;
            }
            for (int i = 0; i < values.Length; i++)
            {
                if (topic[i] == "*")
                {
                    exact = false;
                }
                else if (!string.Equals(topic[i], values[i], StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        Array IRtdServer.RefreshData(ref int TopicCount)
        {
            List<ADXRTDTopic> topics;
            lock (this.connectedTopics)
            {
                topics = new List<ADXRTDTopic>(this.connectedTopics);
            }
            List<object[]> changed = new List<object[]>();
            foreach (ADXRTDTopic topic in topics)
            {
                object value = topic.DoRefreshData();
                if (topic.IsValueChanged || !topic.CheckOldValue)
                {
                    changed.Add(new object[] { topic.TopicID, value });
                }
            }
            object[,] result = new object[2, changed.Count];
            for (int i = 0; i < changed.Count; i++)
            {
                result[0, i] = changed[i][0];
                result[1, i] = changed[i][1];
            }
            TopicCount = changed.Count;
            return result;
        }

        void IRtdServer.DisconnectData(int TopicID)
        {
            ADXRTDTopic topic = ADXTopicCollection.TopicsID[TopicID] as ADXRTDTopic;
            if (topic == null)
            {
                return;
            }
            ADXTopicCollection.TopicsID.Remove(TopicID);
            lock (this.connectedTopics)
            {
                this.connectedTopics.Remove(topic);
            }
            topic.DoDisconnect();
            topic.InternalTopicID = -1;
            foreach (object entry in ADXTopicCollection.Topics.ToArray())
            {
                ADXRTDTopic template = entry as ADXRTDTopic;
                if (template != null && template.NestedTopics != null && template.NestedTopics.Contains(topic))
                {
                    template.NestedTopics.Remove(topic);
                    topic.Dispose();
                }
            }
        }

        int IRtdServer.Heartbeat()
        {
            return 1;
        }

        void IRtdServer.ServerTerminate()
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
            this.callback = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
            base.Dispose(disposing);
        }
    }
}
