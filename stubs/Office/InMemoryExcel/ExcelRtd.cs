// Part of the in-memory Excel (stand-in for Excel): the RTD side of Excel. It starts a registered
// server (ServerStart) when a formula first asks for it, gives each distinct list of topic strings an
// ID and connects it (ConnectData), lets a topic go when no cell shows it any more (DisconnectData,
// then ServerTerminate when the server has none left), and after a server's UpdateNotify fetches the
// new values (RefreshData) and recalculates the cells that show them.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using ObroVik.RTD;

namespace InMemoryExcel
{
    internal sealed class RtdTopic
    {
        internal int Id;
        internal string Key;
        internal IRtdServer Server;
        internal object Value;
        internal readonly List<Tuple<ExcelWorksheet, int, int>> Cells = new List<Tuple<ExcelWorksheet, int, int>>();
    }

    public class ExcelRtd : RTD
    {
        private readonly ExcelApplication application;
        private readonly Dictionary<string, IRtdServer> servers = new Dictionary<string, IRtdServer>(StringComparer.OrdinalIgnoreCase);
        private readonly List<IRtdServer> started = new List<IRtdServer>();
        private readonly Dictionary<string, RtdTopic> topics = new Dictionary<string, RtdTopic>();
        private readonly Dictionary<int, RtdTopic> topicsById = new Dictionary<int, RtdTopic>();
        private int lastId;
        private int notified;

        internal ExcelRtd(ExcelApplication application)
        {
            this.application = application;
            this.ThrottleInterval = 2000;
        }

        /// <summary>Milliseconds Excel waits between two updates; the host decides when to process them.</summary>
        public int ThrottleInterval { get; set; }

        internal Dictionary<string, IRtdServer> Servers
        {
            get { return this.servers; }
        }

        /// <summary>The topic for these strings, connected on first use; null when no server has the ProgId.</summary>
        internal RtdTopic Connect(string progId, string[] strings)
        {
            string key = progId.ToUpperInvariant() + "\n" + string.Join("\n", strings);
            RtdTopic topic;
            if (this.topics.TryGetValue(key, out topic))
            {
                return topic;
            }
            IRtdServer server;
            if (!this.servers.TryGetValue(progId, out server))
            {
                return null;
            }
            if (!this.started.Contains(server))
            {
                server.ServerStart(this.application);
                this.started.Add(server);
            }
            topic = new RtdTopic { Id = ++this.lastId, Key = key, Server = server };
            Array values = Array.ConvertAll(strings, text => (object)text);
            bool getNewValues = true;
            topic.Value = FormulaEvaluator.ValueOf(server.ConnectData(topic.Id, ref values, ref getNewValues));
            this.topics[key] = topic;
            this.topicsById[topic.Id] = topic;
            return topic;
        }

        /// <summary>Records which topics a cell shows now; a topic no cell shows any more is disconnected.</summary>
        internal void Update(ExcelWorksheet sheet, int row, int column, List<RtdTopic> before, List<RtdTopic> now)
        {
            Tuple<ExcelWorksheet, int, int> cell = Tuple.Create(sheet, row, column);
            foreach (RtdTopic topic in now)
            {
                if (!topic.Cells.Contains(cell))
                {
                    topic.Cells.Add(cell);
                }
            }
            foreach (RtdTopic topic in before)
            {
                if (now.Contains(topic))
                {
                    continue;
                }
                topic.Cells.Remove(cell);
                if (topic.Cells.Count == 0)
                {
                    this.topics.Remove(topic.Key);
                    this.topicsById.Remove(topic.Id);
                    topic.Server.DisconnectData(topic.Id);
                    this.TerminateIfUnused(topic.Server);
                }
            }
        }

        private void TerminateIfUnused(IRtdServer server)
        {
            foreach (RtdTopic topic in this.topics.Values)
            {
                if (topic.Server == server)
                {
                    return;
                }
            }
            this.started.Remove(server);
            server.ServerTerminate();
        }

        internal void Notified()
        {
            Interlocked.Exchange(ref this.notified, 1);
        }

        internal bool Refresh()
        {
            if (Interlocked.Exchange(ref this.notified, 0) == 0)
            {
                return false;
            }
            List<Tuple<ExcelWorksheet, int, int>> cells = new List<Tuple<ExcelWorksheet, int, int>>();
            foreach (IRtdServer server in this.started.ToArray())
            {
                int count = 0;
                Array data = server.RefreshData(ref count);
                for (int i = 0; data != null && i < count; i++)
                {
                    RtdTopic topic;
                    if (this.topicsById.TryGetValue(Convert.ToInt32(data.GetValue(0, i)), out topic))
                    {
                        topic.Value = FormulaEvaluator.ValueOf(data.GetValue(1, i));
                        cells.AddRange(topic.Cells);
                    }
                }
            }
            List<ExcelWorksheet> sheets = new List<ExcelWorksheet>();
            foreach (Tuple<ExcelWorksheet, int, int> cell in cells)
            {
                Cell stored = cell.Item1.GetCell(cell.Item2, cell.Item3, false);
                if (stored != null && stored.Formula != null)
                {
                    cell.Item1.CalculateCell(cell.Item2, cell.Item3, stored);
                    if (!sheets.Contains(cell.Item1))
                    {
                        sheets.Add(cell.Item1);
                    }
                }
            }
            foreach (ExcelWorksheet sheet in sheets)
            {
                this.application.OnSheetCalculate(sheet);
            }
            return true;
        }
    }
}
