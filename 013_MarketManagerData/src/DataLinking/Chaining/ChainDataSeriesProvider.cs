/*
 * Keeps one data series filled with points at chain timestamps. Each point is built from the jobs
 * registered for its timestamp: live field values per instrument, values from an editor, or values
 * interpolated and extrapolated from the other points. Add sorts each link into one of the three
 * job kinds and stores the job in a dictionary keyed by timestamp. Request picks the field id and
 * runs Refresh, which clears the series and subscribes every instrument through the fields
 * consumer. Until the recap handler runs, single field changes and interpolation passes are held
 * back; after it, each field change, edit or removal rebuilds the affected point and, when
 * something changed, reruns the interpolation pass. Dispose releases subscriptions and jobs, and
 * disposes the series only when the provider created it.
 */
using MarketManager.Core;
using MarketManager.Data.DataLinking.Chaining.Interpolation;
using MarketManager.Data.Fields;
using Raldator.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// Subclasses turn their concrete link types into timestamps and instruments through the
    /// abstract Add and lookup members, then call the protected Internal methods.
    /// allowMultipleValues decides whether a timestamp keeps one job or many. With many jobs, their
    /// values are averaged into a single point.
    /// </summary>
    public abstract class ChainDataSeriesProvider<TBaseLink, TEditable, TInterpol> : IChainDataSeriesProvider, IDisposable
        where TBaseLink : class, IChainDataSeriesLink
        where TEditable : class, IChainEditableDataSeriesLink
        where TInterpol : class, IChainInterpolateDataSeriesLink
    {
        #region RequestJob

        /// <summary>
        /// A request for one timestamp. CurrentValue is the value the job adds to its point, or
        /// null when it has none yet. UpdateDataPointValue reads it, and removal code uses Equals
        /// and EqualsLink to match jobs.
        /// </summary>
        private abstract class RequestJob : IDisposable
        {
            internal abstract double? CurrentValue { get; }

            public DateTime TimeStamp { get; protected set; }

            protected RequestJob(DateTime timeStamp)
            {
                TimeStamp = timeStamp;
            }

            /// <summary>
            /// Any job type with the same timestamp counts as equal here. Subclasses narrow this
            /// further.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as RequestJob;
                return other != null && other.TimeStamp == TimeStamp;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Used by RemoveLinkMultiple to decide whether a job belongs to the link being
            /// removed. The base rule only compares timestamps.
            /// </summary>
            internal virtual bool EqualsLink(DateTime linkTimeStamp, IChainDataSeriesLink link)
            {
                return linkTimeStamp == TimeStamp;
            }

            public virtual void Dispose()
            {                
            }
        }

        /// <summary>
        /// A job whose value comes from a subscribed field. The value is not stored: each read of
        /// CurrentValue calls the delegate with the instrument, so it reflects whatever the fields
        /// consumer holds at that moment.
        /// </summary>
        private class FieldsConsumerRequestJob : RequestJob
        {
            private Func<string, double?> retrieveValue;
            public string Instrument { get; private set; }

            public FieldsConsumerRequestJob(Func<string, double?> retrieveValue, string instrument, DateTime timeStamp)
                : base(timeStamp)
            {
                Instrument = instrument;
                this.retrieveValue = retrieveValue;
            }

            /// <summary>
            /// Returns null after Dispose, because Dispose clears the delegate.
            /// </summary>
            internal override double? CurrentValue
            {
                get
                {
                    double? returnValue = null;
                    if (retrieveValue != null)
                    {
                        returnValue = retrieveValue(Instrument);
                    }
                    return returnValue;
                }
            }

            /// <summary>
            /// Two field jobs are equal when they share timestamp and instrument, compared
            /// case-sensitively. SetRequestJob uses this to replace a repeated instrument in
            /// multiple-value mode instead of adding it twice.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as FieldsConsumerRequestJob;
                return base.Equals(obj) && other != null && other.Instrument == Instrument;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Matches only a plain instrument link. The timestamps must agree, the link must be
            /// neither editable nor interpolating, and its instrument must equal this job's
            /// instrument exactly.
            /// </summary>
            internal override bool EqualsLink(DateTime linkTimeStamp, IChainDataSeriesLink link)
            {
                var result = base.EqualsLink(linkTimeStamp, link);
                result = result && !(link is IChainEditableDataSeriesLink) && !(link is IChainInterpolateDataSeriesLink);

                if (result)
                {
                    var instrumentLink = link as IChainInstrumentLink;
                    result = instrumentLink != null && instrumentLink.Instrument == Instrument;
                }
                return result;
            }

            public override void Dispose()
            {
                base.Dispose();
                retrieveValue = null;
            }
        }

        /// <summary>
        /// A job whose value is read from an editor link. It listens to the editor's
        /// PropertyChanged so that a change of Value reaches the provider through the action
        /// delegate.
        /// </summary>
        private class EditableRequestJob : RequestJob
        {
            private IChainEditableDataSeriesLink editor;
            private Action<DateTime, double?> action;

            internal override double? CurrentValue
            {
                get 
                {
                    double? returnValue = null;
                    if (editor != null)
                    {
                        returnValue = editor.Value;
                    }
                    return returnValue;
                }
            }

            /// <summary>
            /// The handler is attached here and detached only in Dispose. A job that is dropped
            /// without Dispose keeps the editor pointing at it.
            /// </summary>
            public EditableRequestJob(DateTime timeStamp, IChainEditableDataSeriesLink editor, Action<DateTime, double?> action) 
                : base(timeStamp)
            {
                this.editor = editor;
                this.action = action;
                if (this.editor != null)
                {
                    this.editor.PropertyChanged += EditorPropertyChangedHandler;
                }
            }

            /// <summary>
            /// Only the Value property triggers the callback. The provider's EditDataPoint receives
            /// the timestamp and rebuilds the whole point from all jobs there, not just from this
            /// value.
            /// </summary>
            private void EditorPropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (action != null && e.PropertyName == "Value")
                {
                    action(TimeStamp, editor.Value);
                }
            }

            /// <summary>
            /// Reference equality: a new editable job never equals an existing one, so in
            /// multiple-value mode it is added beside earlier jobs.
            /// </summary>
            public override bool Equals(object obj)
            {
                return this == obj;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Matches by the editor instance alone; the timestamp is not compared.
            /// </summary>
            internal override bool EqualsLink(DateTime linkTimeStamp, IChainDataSeriesLink link)
            {
                return editor == link;
            }

            public override void Dispose()
            {
                action = null;
                if (editor != null)
                {
                    editor.PropertyChanged -= EditorPropertyChangedHandler;
                    editor = null;
                }
                base.Dispose();
            }
        }

        /// <summary>
        /// A job whose value is computed by InterpolationCalculations. It holds the last calculated
        /// value and stays null until a pass gives its timestamp a point.
        /// </summary>
        private class InterpolationRequestJob : RequestJob
        {
            private IChainInterpolateDataSeriesLink interpolation;
            private double? currentValue;

            internal override double? CurrentValue
            {
                get { return currentValue; }
            }

            /// <summary>
            /// Write-only setter used by SetupCalculatedDataPoint to store the Close value of the
            /// calculated point.
            /// </summary>
            internal double? SetCurrentValue
            {
                set { this.currentValue = value; }
            }

            public InterpolationRequestJob(DateTime timeStamp, IChainInterpolateDataSeriesLink interpolation) 
                : base(timeStamp)
            {
                this.interpolation = interpolation;
            }

            public override bool Equals(object obj)
            {
                return this == obj;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Matches by the interpolation link instance alone, like the editable job.
            /// </summary>
            internal override bool EqualsLink(DateTime linkTimeStamp, IChainDataSeriesLink link)
            {
                return interpolation == link;
            }
        }
        #endregion

        #region InterpolationCalculations

        /// <summary>
        /// Runs the interpolation and extrapolation pass. It collects base points from the parent's
        /// series, computes a point for each interpolation timestamp, writes it into the series and
        /// stores its Close value in the matching jobs.
        /// </summary>
        private class InterpolationCalculations : IDisposable
        {
            /// <summary>
            /// Set while a pass runs, so a nested call made during that pass returns without doing
            /// anything.
            /// </summary>
            private bool suspendInterpolation;
            private ChainDataSeriesProvider<TBaseLink, TEditable, TInterpol> parent;
            private ExtrapolationType extrapolationType;
            private InterpolationType interpolationType;
            private List<InterpolationRequestJob> interpolationJobs = new List<InterpolationRequestJob>();

            internal InterpolationCalculations(ChainDataSeriesProvider<TBaseLink, TEditable, TInterpol> parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// A change reruns the pass right away, but only while a field is requested and no
            /// recap is pending; otherwise the new type applies at the next pass.
            /// </summary>
            public ExtrapolationType ExtrapolationType
            {
                get { return extrapolationType; }
                set
                {
                    if (extrapolationType != value)
                    {
                        extrapolationType = value;
                        if (parent.IsRequesting && !parent.recapRunning)
                        {
                            CalculateInterpolationRequests();
                        }
                    }
                }
            }

            public InterpolationType InterpolationType
            {
                get { return interpolationType; }
                set
                {
                    if (interpolationType != value)
                    {
                        interpolationType = value;
                        if (parent.IsRequesting && !parent.recapRunning)
                        {
                            CalculateInterpolationRequests();
                        }
                    }
                }
            }

            private IDataSeries ManagedDataSeries
            {
                get { return parent.ManagedDataSeries; }
            }

            /// <summary>
            /// The parent adds jobs here right after storing them in its timestamp dictionary. Both
            /// lists must stay in step, which RemoveJobFromData and Remove take care of.
            /// </summary>
            internal void Add(InterpolationRequestJob job)
            {
                interpolationJobs.Add(job);
            }

            /// <summary>
            /// Accepts null, which lets the parent's Remove pass the result of an "as" cast for
            /// every job without checking it first.
            /// </summary>
            internal bool Remove(InterpolationRequestJob job)
            {
                bool returnValue = false;
                if (job != null)
                {
                    returnValue = interpolationJobs.Remove(job);
                }
                return returnValue;
            }

            /// <summary>
            /// Order: sort jobs by timestamp, collect base points, build the calculator, fill inner
            /// timestamps, then handle the outer ones. With no base points nothing is written and
            /// the series is not touched. The finally block resets the guard even if a calculator
            /// throws.
            /// </summary>
            internal void CalculateInterpolationRequests()
            {
                if (!suspendInterpolation)
                {
                    try
                    {
                        suspendInterpolation = true;
                        if (interpolationJobs.Count > 0)
                        {
                            interpolationJobs.Sort(RequestJobComparison);
                            var basePoints = GetBasePoints();

                            var interpolCalculator = InterpolationCalculator.GetCalculator(interpolationType, ManagedDataSeries, basePoints);
                            if (basePoints.Count > 0)
                            {
                                ManagedDataSeries.BeginUpdate();
                                // Several interpolation jobs at one timestamp share one calculated
                                // point. The first job's timestamp is used and every job in the
                                // group gets the value.
                                foreach (var interpolationGroup in interpolationJobs.GroupBy(j => j.TimeStamp))
                                {
                                    var job = interpolationGroup.First();
                                    IDataPoint dataPoint;
                                    if (interpolCalculator.TryInterpolate(job.TimeStamp, out dataPoint))
                                    {
                                        SetupCalculatedDataPoint(dataPoint, basePoints, interpolationGroup);
                                    }
                                }

                                // Runs inside the same BeginUpdate and EndUpdate pair, so inner
                                // and outer points are published together.
                                CalculateExtrapolations(interpolCalculator, this.extrapolationType, basePoints);
                                ManagedDataSeries.EndUpdate();
                            }
                        }
                    }
                    finally
                    {
                        suspendInterpolation = false;
                    }
                }
            }

            /// <summary>
            /// With no extrapolation, points left at outer timestamps by an earlier pass are
            /// removed from the series.
            /// </summary>
            private void CalculateExtrapolations(InterpolationCalculator interpolCalculator, ExtrapolationType currentExtrapolationType, IDictionary<DateTime, IDataPoint> basePoints)
            {
                if (currentExtrapolationType != ExtrapolationType.None)
                {
                    CalculateExtrapolationPoints(interpolCalculator, currentExtrapolationType, basePoints);
                }
                else
                {
                    RemoveExtrapolationPoints(basePoints);
                }
            }

            /// <summary>
            /// Lower jobs are ordered nearest first, moving outward. For example, with base points
            /// on days 10 and 20 and jobs on days 2, 5 and 25, the lower list is 5 then 2 and the
            /// upper list is 25.
            /// </summary>
            private void CalculateExtrapolationPoints(InterpolationCalculator interpolCalculator, ExtrapolationType currentExtrapolationType, IDictionary<DateTime, IDataPoint> basePoints)
            {
                var minBaseTimeStamp = basePoints.Keys.Min();
                var lowerTimeStampJobs =
                    interpolationJobs.Where(i => i.TimeStamp < minBaseTimeStamp)
                    .OrderByDescending(i => i.TimeStamp)
                    .ToList();
                CalculateExtrapolationsPart(interpolCalculator, currentExtrapolationType, basePoints, lowerTimeStampJobs, true);

                var maxBaseTimeStamp = basePoints.Keys.Max();
                var higherTimeStampJobs =
                    interpolationJobs.Where(i => i.TimeStamp > maxBaseTimeStamp)
                    .OrderBy(i => i.TimeStamp)
                    .ToList();
                CalculateExtrapolationsPart(interpolCalculator, currentExtrapolationType, basePoints, higherTimeStampJobs, false);
            }

            /// <summary>
            /// Only series points at job timestamps outside the base range are removed. Inner
            /// interpolated points and base points stay. Jobs are grouped so that each timestamp is
            /// removed once.
            /// </summary>
            private void RemoveExtrapolationPoints(IDictionary<DateTime, IDataPoint> basePoints)
            {
                var minBaseTimeStamp = basePoints.Keys.Min();
                var maxBaseTimeStamp = basePoints.Keys.Max();
                foreach (var extraPolationPointJobGroup in from i in interpolationJobs.ToList()
                                                           where i.TimeStamp < minBaseTimeStamp || i.TimeStamp > maxBaseTimeStamp
                                                           orderby i.TimeStamp descending
                                                           group i by i.TimeStamp)
                {
                    var dataPointToRemove = ManagedDataSeries[extraPolationPointJobGroup.Key, DataSeriesAccessMode.Raw];
                    if (dataPointToRemove != null)
                    {
                        ManagedDataSeries.Remove(dataPointToRemove);
                    }
                }
            }

            /// <summary>
            /// LinearExtension needs a linear calculator. If the current one is of another kind, a
            /// linear calculator is built over the same base points just for the outer jobs.
            /// </summary>
            private void CalculateExtrapolationsPart(InterpolationCalculator interpolCalculator, ExtrapolationType currentExtrapolationType, IDictionary<DateTime, IDataPoint> basePoints, List<InterpolationRequestJob> jobsOfPart, bool extendAsLowerTimeStamp)
            {
                var interpolCalc = interpolCalculator;
                if (currentExtrapolationType == ExtrapolationType.LinearExtension && !(interpolCalc is LinearInterpolationCalculator))
                {
                    interpolCalc = InterpolationCalculator.GetCalculator(InterpolationType.Linear, ManagedDataSeries, basePoints);
                }

                // When no calculator is available, nothing is extended.
                if (interpolCalc != null)
                {
                    foreach (var jobsAtSameTimeStamp in jobsOfPart.GroupBy(j => j.TimeStamp))
                    {
                        var job = jobsAtSameTimeStamp.First();
                        IDataPoint dataPoint;
                        if (interpolCalc != null && interpolCalc.TryExtend(job.TimeStamp, extendAsLowerTimeStamp, out dataPoint))
                        {
                            SetupCalculatedDataPoint(dataPoint, basePoints, jobsAtSameTimeStamp);
                        }
                    }
                }
            }

            /// <summary>
            /// Updates the point when the timestamp already has one in the series, so a repeated
            /// pass overwrites earlier results instead of adding duplicates. It relies on the
            /// series mapping having a Close slot, whose value the jobs keep.
            /// </summary>
            private void SetupCalculatedDataPoint(IDataPoint dataPoint, IDictionary<DateTime, IDataPoint> basePoints, IGrouping<DateTime, InterpolationRequestJob> interpolationGroup)
            {
                if (ManagedDataSeries[dataPoint.TimeStamp, DataSeriesAccessMode.Raw] != null)
                {
                    ManagedDataSeries.Update(dataPoint);
                }
                else
                {
                    ManagedDataSeries.Add(dataPoint);
                }

                foreach (var job in interpolationGroup)
                {
                    job.SetCurrentValue = dataPoint[ManagedDataSeries.InnerValueMapping[DataValue.Close]];
                }
            }

            /// <summary>
            /// Walks every point in the series and keeps those the parent accepts as base points.
            /// The sorted dictionary gives ascending keys, which the extrapolation code reads as
            /// the range limits through Min and Max.
            /// </summary>
            private SortedDictionary<DateTime, IDataPoint> GetBasePoints()
            {
                var points = new SortedDictionary<DateTime, IDataPoint>();
                for (var i = 0; i < ManagedDataSeries.Count; i++)
                {
                    var point = ManagedDataSeries[i];
                    if (parent.IsBasePoint(point))
                    {
                        points.Add(point.TimeStamp, point);
                    }
                }
                return points;
            }

            /// <summary>
            /// Orders jobs by timestamp only; jobs with equal timestamps compare as equal.
            /// </summary>
            private static int RequestJobComparison(InterpolationRequestJob job1, InterpolationRequestJob job2)
            {
                return job1.TimeStamp.CompareTo(job2.TimeStamp);
            }

            /// <summary>
            /// Drops the back reference and the job list. The jobs themselves are disposed by the
            /// parent.
            /// </summary>
            public void Dispose()
            {
                parent = null;
                interpolationJobs.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Chosen once in the constructor. It decides the series value mapping, how SetRequestJob
        /// replaces jobs, how RemoveLink works and whether UpdateDataPointValue looks past the
        /// first job.
        /// </summary>
        private bool allowMultipleValues;
        private IDataSeries managedDataSeries;
        /// <summary>
        /// True only when SetDataSeries created the series itself. Dispose then disposes it.
        /// </summary>
        private bool ownsSeries;
        /// <summary>
        /// All jobs by timestamp. This is the single place from which points are rebuilt. In
        /// single-value mode each list holds at most one job, because SetRequestJob clears the list
        /// before adding.
        /// </summary>
        private Dictionary<DateTime, List<RequestJob>> workingDir = new Dictionary<DateTime, List<RequestJob>>();
        /// <summary>
        /// Reference count per instrument, keyed in upper case. An instrument stays subscribed
        /// until its last field job is removed.
        /// </summary>
        private Dictionary<string, int> fieldsConsumerInstruments = new Dictionary<string, int>();
        private InterpolationCalculations interpolationCalculations;

        private MarketManager.Data.Fields.FieldsConsumer fieldsConsumer;
        /// <summary>
        /// True during Refresh and after Dispose. Field changes and recaps are ignored while it is
        /// set.
        /// </summary>
        private bool suspended;
        /// <summary>
        /// True from the start of a subscription until the recap handler has filled the series, and
        /// again after a disconnect. While it is set, single field changes are dropped and
        /// interpolation passes are postponed.
        /// </summary>
        private bool recapRunning;

        /// <summary>
        /// The field requested for every instrument. Null or empty means nothing is requested,
        /// which is what IsRequesting checks.
        /// </summary>
        private string runningFieldId;
        private DataContext dataContext;

        private Func<Field, DataPointFilterAction> filterFunction;

        /// <summary>
        /// allowMultipleValues must be set before SetDataSeries, which uses it to pick the value
        /// mapping. The data context must be set before InitFieldsConsumer, which passes it to the
        /// consumer.
        /// </summary>
        public ChainDataSeriesProvider(DataContext dataContext, IDataSeries seriesToManage, bool allowMultiple)
        {
            this.allowMultipleValues = allowMultiple;
            this.managedDataSeries = seriesToManage;
            this.SetDataSeries(seriesToManage);
            this.interpolationCalculations = new InterpolationCalculations(this);
            this.dataContext = dataContext;
            this.dataContext.ConnectionStatusChanged += new EventHandler<DataContext.ConnectionStatusChangedEventArgs>(DataContextConnectionStatusChanged);

            InitFieldsConsumer();
        }

        protected abstract DataSeriesBaseType DataSeriesBaseType
        {
            get;
        }

        public IDataSeries ManagedDataSeries
        {
            get
            {
                return managedDataSeries;
            }
        }

        /// <summary>
        /// Interpolation and subscription work only happens while this is true.
        /// </summary>
        private bool IsRequesting
        {
            get { return !string.IsNullOrEmpty(this.runningFieldId); }
        }

        public ExtrapolationType ExtrapolationType
        {
            get { return interpolationCalculations.ExtrapolationType; }
            set { interpolationCalculations.ExtrapolationType = value; }
        }

        public InterpolationType InterpolationType
        {
            get { return interpolationCalculations.InterpolationType; }
            set { interpolationCalculations.InterpolationType = value; }
        }

        /// <summary>
        /// If FilterFunction is set, every field change is filtered by this function.
        /// If the function returns Set, the value will be added to the data series.
        /// If the function returns Remove, the value will be removed.
        /// If the function returns Ignore, the value will be neither added nor removed.
        /// If no FilterFunction is set (or the function returns Default), Ignore is returned for NaN values, Set is returned otherwise.
        /// </summary>
        public Func<Field, DataPointFilterAction> FilterFunction
        {
            get { return this.filterFunction; }
            set 
            {
                this.filterFunction = value;
                // Changing the filter while live runs a full Refresh, so that all existing fields
                // are filtered again. While a recap or Refresh is in progress, the new filter only
                // applies to later field updates.
                if (IsRequesting && !recapRunning && !suspended)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Raised after the recap handler has filled the series. A Refresh that finds no
        /// instruments clears recapRunning without raising it.
        /// </summary>
        public event EventHandler RecapReceived;
        private void OnRecapReceived()
        {
            if (RecapReceived != null)
            {
                RecapReceived(this, EventArgs.Empty);
            }
        }

        public void Add(IEnumerable<TBaseLink> links)
        {            
            foreach (var link in links)
            {
                Add(link);
            }
        }

        /// <summary>
        /// Each link is typed and sorted in order: editable first, then interpolating, and only if
        /// it is neither, a field-consumer link.
        /// </summary>
        public void Add(TBaseLink link)
        {
            // Sets the series type from the subclass before any point is added, while the series
            // is still empty.
            TypeSeries();

            var editableLink = link as TEditable;
            if (editableLink != null)
            {
                AddEditable(editableLink);
                return;
            }

            var interpolationLink = link as TInterpol;
            if (interpolationLink != null)
            {
                AddInterpolation(interpolationLink);
                return;
            }
            
            AddFieldsConsumer(link);
        }

        protected abstract void AddFieldsConsumer(TBaseLink link);

        /// <summary>
        /// Throws ArgumentException for a null or empty instrument. When already live, the new
        /// instrument is subscribed and recapRunning is set, so the recap handler supplies its
        /// first value and blocks single updates until then.
        /// </summary>
        protected void AddFieldsConsumerInternal(string instrument, DateTime timeStamp)
        {
            if (string.IsNullOrEmpty(instrument))
            {
                throw new ArgumentException("instrument must not be null", "instrument");
            }

            SetRequestJob(new FieldsConsumerRequestJob(GetFieldValue, instrument, timeStamp));

            SetFieldConsumerInstrument(instrument);
            if (IsRequesting)
            {
                recapRunning = true;
                fieldsConsumer.Add(instrument, runningFieldId);
            }
        }

        /// <summary>
        /// Example: adding "abc" and then "ABC" gives the key "ABC" a count of 2. Removing one of
        /// these jobs leaves 1, so the instrument stays subscribed.
        /// </summary>
        private void SetFieldConsumerInstrument(string instrument)
        {
            int instrumentCount;
            if (!fieldsConsumerInstruments.TryGetValue(instrument.ToUpperInvariant(), out instrumentCount))
            {
                instrumentCount = 0;
            }
            fieldsConsumerInstruments[instrument.ToUpperInvariant()] = ++instrumentCount;
        }

        protected abstract void AddEditable(TEditable link);

        /// <summary>
        /// The editable job is created with EditDataPoint as its callback. The point is built right
        /// away from the editor's current value, and interpolation is rerun if the provider is
        /// live.
        /// </summary>
        protected void AddEditableInternal(DateTime timeStamp, IChainEditableDataSeriesLink virtualPointLink)
        {
            SetRequestJob(new EditableRequestJob(timeStamp, virtualPointLink, EditDataPoint));

            managedDataSeries.BeginUpdate();
            UpdateDataPoint(timeStamp);
            if (IsRequesting && !recapRunning)
            {
                interpolationCalculations.CalculateInterpolationRequests();
            }
            managedDataSeries.EndUpdate();
        }

        protected abstract void AddInterpolation(TInterpol link);

        /// <summary>
        /// The job is stored in both the timestamp dictionary and the interpolation list. Its value
        /// appears only after a pass; while a recap is pending, the pass runs from the recap
        /// handler.
        /// </summary>
        protected void AddInterpolationInternal(DateTime timeStamp, IChainInterpolateDataSeriesLink virtualPointLink)
        {
            var interpolationRequest = new InterpolationRequestJob(timeStamp, virtualPointLink);
            SetRequestJob(interpolationRequest);

            interpolationCalculations.Add(interpolationRequest);

            if (IsRequesting && !recapRunning)
            {
                interpolationCalculations.CalculateInterpolationRequests();
            }
        }

        /// <summary>
        /// In multiple-value mode only jobs equal to the new one are replaced. In single-value mode
        /// whatever was there is dropped. An InvalidOperationException from the multiple-value
        /// check leaves the list unchanged and the new job unstored.
        /// </summary>
        private void SetRequestJob(RequestJob job)
        {
            List<RequestJob> allJobs;
            if (workingDir.TryGetValue(job.TimeStamp, out allJobs))
            {
                if (allowMultipleValues)
                {
                    RemoveGivenJobsMultiple(job, allJobs);
                }
                else
                {
                    RemoveGivenJobsSingle(allJobs);
                }
            }
            else
            {
                allJobs = null;
            }

            if (allJobs == null)
            {
                allJobs = new List<RequestJob>();
                workingDir[job.TimeStamp] = allJobs;
            }
            allJobs.Add(job);
        }

        /// <summary>
        /// Disposes and unregisters only the first job. Given the single-value rule, the list holds
        /// no other job.
        /// </summary>
        private void RemoveGivenJobsSingle(List<RequestJob> givenJobs)
        {
            var jobToRemove = givenJobs.FirstOrDefault();
            RemoveJobFromData(givenJobs, jobToRemove);
            givenJobs.Clear();
        }

        /// <summary>
        /// Collects matches first and removes them afterwards, so the list is not changed while it
        /// is being walked. An interpolation job may only join a timestamp whose jobs are all
        /// interpolation jobs.
        /// </summary>
        private void RemoveGivenJobsMultiple(RequestJob job, List<RequestJob> givenJobs)
        {
            var interpolRequest = job as InterpolationRequestJob;
            var jobsToRemove = new List<RequestJob>();
            foreach (var givenJob in givenJobs)
            {
                if (givenJob.Equals(job))
                {
                    jobsToRemove.Add(givenJob);
                }

                if (interpolRequest != null && !(givenJob is InterpolationRequestJob))
                {
                    throw new InvalidOperationException("Interpolationlink cannot be added. A fixed link is set for this timeStamp.");
                }
            }

            foreach (var jobToRemove in jobsToRemove)
            {
                RemoveJobFromData(givenJobs, jobToRemove);
                givenJobs.Remove(jobToRemove);
            }
        }

        private void RemoveJobFromData(List<RequestJob> givenJobs, RequestJob originalJob)
        {
            if (originalJob != null)
            {
                // This checks originalJob itself, so each removal releases the instrument count
                // or the interpolation registration that belongs to that job.
                var originalFieldsConsumerJob = originalJob as FieldsConsumerRequestJob;
                if (originalFieldsConsumerJob != null)
                {
                    RemoveJobFromFieldsConsumer(originalFieldsConsumerJob);
                }
                else
                {
                    var originalInterpolationJob = originalJob as InterpolationRequestJob;
                    if (originalInterpolationJob != null)
                    {
                        interpolationCalculations.Remove(originalInterpolationJob);
                    }
                }
                originalJob.Dispose();
            }
        }

        /// <summary>
        /// Drops every job at the timestamp together with the series point, and reruns
        /// interpolation when live. It returns false when the timestamp has no jobs.
        /// </summary>
        protected bool Remove(DateTime timeStamp)
        {
            bool returnValue = false;
            List<RequestJob> allJobs;
            if (workingDir.TryGetValue(timeStamp, out allJobs))
            {
                // The fields-consumer counts and interpolation registrations are released here.
                // Editable jobs are not disposed, so their PropertyChanged handlers stay attached.
                foreach (var job in allJobs)
                {
                    RemoveJobFromFieldsConsumer(job as FieldsConsumerRequestJob);
                    interpolationCalculations.Remove(job as InterpolationRequestJob);
                }

                workingDir.Remove(timeStamp);
                RemoveDataPoint(timeStamp);
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns false for a null link, or when the subclass finds no timestamp for it. In
        /// single-value mode the whole timestamp is cleared; in multiple-value mode only the jobs
        /// matching the link go.
        /// </summary>
        public bool RemoveLink(TBaseLink link)
        {
            bool returnValue = false;
            if (link != null)
            {
                var timeStamp = GetInnerTimeStampForLink(link);
                if (timeStamp != null)
                {
                    if (allowMultipleValues)
                    {
                        returnValue = RemoveLinkMultiple(link, timeStamp.Value);
                    }
                    else
                    {
                        returnValue = Remove(timeStamp.Value);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Walks a copy, because matched jobs are removed from the live list. After each removal
        /// the point is rebuilt from the remaining jobs, or deleted when none remain; the emptied
        /// list stays in the dictionary. If none of the remaining jobs has a value, the point keeps
        /// its previous values.
        /// </summary>
        private bool RemoveLinkMultiple(TBaseLink link, DateTime timeStamp)
        {
            bool returnValue = false;
            List<RequestJob> allJobsAtTimestamp;
            if (workingDir.TryGetValue(timeStamp, out allJobsAtTimestamp))
            {
                foreach (var jobToRemove in allJobsAtTimestamp.ToArray())
                {
                    if (jobToRemove.EqualsLink(timeStamp, link))
                    {
                        returnValue = true;
                        RemoveJobFromData(allJobsAtTimestamp, jobToRemove);
                        allJobsAtTimestamp.Remove(jobToRemove);
                        if (allJobsAtTimestamp.Count > 0)
                        {
                            UpdateDataPoint(timeStamp);
                        }
                        else
                        {
                            RemoveDataPoint(timeStamp);
                        }
                    }
                }
            }
            return returnValue;
        }

        protected abstract DateTime? GetInnerTimeStampForLink(TBaseLink link);

        /// <summary>
        /// Decrements the instrument count. The consumer is unsubscribed only when the count
        /// reaches zero or the key is missing, and only while a field is requested. The job's own
        /// spelling of the instrument is passed to the consumer.
        /// </summary>
        private void RemoveJobFromFieldsConsumer(FieldsConsumerRequestJob fieldsConsumerRequestJob)
        {
            if (fieldsConsumerRequestJob != null)
            {
                bool removeFromFieldconsumer = true;
                int instrumentCount;
                var instrumentKey = fieldsConsumerRequestJob.Instrument.ToUpperInvariant();
                if (fieldsConsumerInstruments.TryGetValue(instrumentKey, out instrumentCount))
                {
                    --instrumentCount;
                    if (instrumentCount <= 0)
                    {
                        fieldsConsumerInstruments.Remove(instrumentKey);
                    }
                    else
                    {
                        fieldsConsumerInstruments[instrumentKey] = instrumentCount;
                        removeFromFieldconsumer = false;
                    }
                }

                if (removeFromFieldconsumer && IsRequesting)
                {
                    fieldsConsumer.Remove(fieldsConsumerRequestJob.Instrument, runningFieldId);
                }
            }
        }

        /// <summary>
        /// Requesting the same field id again does nothing and returns the current series. A
        /// different id, including null, runs a full Refresh.
        /// </summary>
        public IDataSeries Request(string fieldId)
        {
            if (this.runningFieldId != fieldId)
            {
                this.runningFieldId = fieldId;
                Refresh();
            }
            return managedDataSeries;
        }

        /// <summary>
        /// Clears the series, restores the editor points, then resubscribes all instruments with
        /// request processing suspended on the field server. suspended blocks callbacks meanwhile,
        /// and recapRunning stays set until the recap arrives.
        /// </summary>
        private void Refresh()
        {
            suspended = true;
            recapRunning = true;

            managedDataSeries.Clear();
            // Editor values do not come from the consumer, so their points are rebuilt here,
            // directly after clearing.
            ResetEditableFields();

            dataContext.DataCore.FieldServer.SuspendRequestProcessing();
            try
            {
                fieldsConsumer.Clear();

                if (!string.IsNullOrEmpty(runningFieldId))
                {
                    var requestInstruments = CreateFields();
                    if (requestInstruments.Count > 0)
                    {
                        fieldsConsumer.SuspendAddRemove();
                        foreach (string instrument in requestInstruments)
                        {
                            fieldsConsumer.Add(instrument, runningFieldId);
                        }
                        fieldsConsumer.ResumeAddRemove();
                    }
                    else
                    {
                        interpolationCalculations.CalculateInterpolationRequests();
                        recapRunning = false;
                    }
                }
            }
            finally
            {
                dataContext.DataCore.FieldServer.ResumeRequestProcessing();
                suspended = false;
            }
        }

        /// <summary>
        /// Lists one instrument per field job, so an instrument used at several timestamps appears
        /// several times.
        /// </summary>
        private IList<string> CreateFields()
        {
            List<string> instruments = new List<string>();
            foreach (var jobsAtTimestamp in workingDir.Values)
            {
                foreach (var job in jobsAtTimestamp)
                {
                    var fieldsConsumerJob = job as FieldsConsumerRequestJob;
                    if (fieldsConsumerJob != null && !string.IsNullOrEmpty(fieldsConsumerJob.Instrument))
                    {
                        instruments.Add(fieldsConsumerJob.Instrument);
                    }
                }
            }
            return instruments;
        }

        /// <summary>
        /// Field changes and recaps from the consumer come back through OnFieldChanged and
        /// RecapReceivedHandler.
        /// </summary>
        private void InitFieldsConsumer()
        {
            this.fieldsConsumer = new FieldsConsumer(this.dataContext, this, new Field.ChangedEventHandler(OnFieldChanged), RecapReceivedHandler, null);
        }


        /// <summary>
        /// Single updates are applied only outside Refresh and after the recap, and only while the
        /// series is not disposed. The whole change, including interpolation, is published as one
        /// update.
        /// </summary>
        private void OnFieldChanged(Field field)
        {
            if (!suspended && !recapRunning && (managedDataSeries == null || !managedDataSeries.IsDisposed))
            {
                ManagedDataSeries.BeginUpdate();
                var calculateInterpolationRequest = UpdateManagedSeries(field);
                if (calculateInterpolationRequest)
                {
                    interpolationCalculations.CalculateInterpolationRequests();
                }
                ManagedDataSeries.EndUpdate();
            }
        }

        /// <summary>
        /// Runs only for a pending recap while live. It reads the current field for every field
        /// job, rebuilds the points, runs at most one interpolation pass, and then clears
        /// recapRunning and notifies listeners.
        /// </summary>
        private void RecapReceivedHandler()
        {
            if (!suspended && IsRequesting && recapRunning)
            {
                ManagedDataSeries.BeginUpdate();

                bool calculateInterpolation = false;
                foreach (var jobsAtTimestamp in workingDir.Values)
                {
                    foreach (var job in jobsAtTimestamp)
                    {
                        var fieldsConsumerJob = job as FieldsConsumerRequestJob;
                        if (fieldsConsumerJob != null)
                        {
                            Field field;
                            if (fieldsConsumer.TryGetField(fieldsConsumerJob.Instrument, runningFieldId, out field))
                            {
                                if (UpdateManagedSeries(field))
                                {
                                    calculateInterpolation = true;
                                }
                            }
                        }
                    }
                }
                if (calculateInterpolation)
                {
                    interpolationCalculations.CalculateInterpolationRequests();
                }

                ManagedDataSeries.EndUpdate();

                recapRunning = false;
                OnRecapReceived();
            }
        }

        /// <summary>
        /// Returns true when points may have changed, so the caller reruns interpolation. Set
        /// rebuilds every timestamp that uses the instrument, reading values through GetFieldValue
        /// rather than from the passed field. Remove deletes those points, dropping the values of
        /// other jobs at the same timestamp. Ignore does nothing.
        /// </summary>
        private bool UpdateManagedSeries(Field field)
        {
            bool returnValue = false;
            var filterAction = GetFilterAction(field);
            switch (filterAction)
            {
                case DataPointFilterAction.Set:
                    foreach (var job in GetFieldsConsumerJobsForInstrument(field.Instrument))
                    {
                        UpdateDataPoint(job.TimeStamp);
                        returnValue = true;
                    }
                    break;
                case DataPointFilterAction.Remove:
                    foreach (var fieldsConsumerJob in GetFieldsConsumerJobsForInstrument(field.Instrument))
                    {
                        var dataPoint = managedDataSeries[fieldsConsumerJob.TimeStamp, DataSeriesAccessMode.Raw];
                        if (dataPoint != null)
                        {
                            this.managedDataSeries.Remove(dataPoint);
                            returnValue = true;
                        }
                    }
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// A lazy iterator over the live dictionary. Callers may rebuild points while walking it,
        /// but must not add or remove jobs. Instruments are compared case-insensitively.
        /// </summary>
        private IEnumerable<FieldsConsumerRequestJob> GetFieldsConsumerJobsForInstrument(string instrument)
        {
            var instrumentUpper = instrument.ToUpperInvariant();
            foreach (var jobsAtTimestamp in workingDir)
            {
                foreach (var job in jobsAtTimestamp.Value)
                {
                    var fieldsConsumerJob = job as FieldsConsumerRequestJob;
                    if (fieldsConsumerJob != null && fieldsConsumerJob.Instrument.ToUpperInvariant() == instrumentUpper)
                    {
                        yield return fieldsConsumerJob;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with a null field once the consumer has been disposed.
        /// </summary>
        public bool TryGetField(string instrument, string fieldId, out Field field)
        {
            if (fieldsConsumer != null)
            {
                return fieldsConsumer.TryGetField(instrument, fieldId, out field);
            }
            field = null;
            return false;
        }

        /// <summary>
        /// A disconnect puts the provider back into recap mode, so later single field changes are
        /// ignored until the recap handler runs again.
        /// </summary>
        private void DataContextConnectionStatusChanged(object sender, DataContext.ConnectionStatusChangedEventArgs e)
        {
            MarketManager.Data.DataContext.ConnectionStatus status = e.Status;
            if (status == DataContext.ConnectionStatus.Disconnected)
            {
                recapRunning = true;
            }
        }

        /// <summary>
        /// Only timestamps with an editable job are rebuilt. Field jobs there read from the
        /// consumer, which Refresh clears right afterwards.
        /// </summary>
        private void ResetEditableFields()
        {
            foreach (var pair in this.workingDir)
            {
                if (pair.Value.Any(j => j is EditableRequestJob))
                {
                    UpdateDataPoint(pair.Key);
                }
            }
        }

        /// <summary>
        /// Returns true with a new point holding zero in every mapped slot when the timestamp has
        /// no point yet. Otherwise it returns false with a copy of the existing point, so the
        /// series point itself is changed only through Update.
        /// </summary>
        private bool DataPointAdded(DateTime timeStamp, out IDataPoint dataPoint)
        {
            bool result;
            var existingPoint = this.managedDataSeries[timeStamp, DataSeriesAccessMode.Raw];
            if (existingPoint == null)
            {
                var values = new double[this.managedDataSeries.InnerValueMapping.Count];
                dataPoint = new DataPoint(timeStamp, values, 0);

                result = true;
            }
            else
            {
                result = false;
                dataPoint = existingPoint.Clone(timeStamp);
            }

            return result;
        }

        /// <summary>
        /// The interpolation pass runs inside the same update bracket as the removal, so the series
        /// publishes both together.
        /// </summary>
        private void RemoveDataPoint(DateTime timeStamp)
        {
            var dataPoint = this.managedDataSeries[timeStamp, DataSeriesAccessMode.Raw];
            ManagedDataSeries.BeginUpdate();
            if (dataPoint != null)
            {
                this.managedDataSeries.Remove(dataPoint);
            }
            if (IsRequesting && !recapRunning)
            {
                this.interpolationCalculations.CalculateInterpolationRequests();
            }
            ManagedDataSeries.EndUpdate();
        }

        /// <summary>
        /// The update bracket may nest inside the caller's own bracket.
        /// </summary>
        private void UpdateDataPoint(DateTime timeStamp)
        {
            ManagedDataSeries.BeginUpdate();

            List<RequestJob> allJobs;
            if (workingDir.TryGetValue(timeStamp, out allJobs) && allJobs.Count > 0)
            {
                IDataPoint dataPoint;
                var dataPointIsAdded = DataPointAdded(timeStamp, out dataPoint);
                var hasValue = UpdateDataPointValue(allJobs, dataPoint);

                // A new point is added only once a job has a value, so an editor without one
                // leaves no zero point to serve as a base point.
                if (dataPointIsAdded)
                {
                    if (hasValue)
                    {
                        this.managedDataSeries.Add(dataPoint);
                    }
                }
                else
                {
                    managedDataSeries.Update(dataPoint);
                }
            }

            ManagedDataSeries.EndUpdate();
        }

        /// <summary>
        /// Example with multiple values allowed: jobs worth 4, 6 and null give valueCount 2 and sum
        /// 10, so Open and Close are 5, High is 6, Low is 4 and Volume is 0. Mapped values not
        /// handled in the switch keep their previous contents.
        /// </summary>
        private bool UpdateDataPointValue(List<RequestJob> jobs, IDataPoint dataPoint)
        {
            double? sum = null;
            double? max = null;
            double? min = null;
            int valueCount = 0;
            foreach (var j in jobs)
            {
                var value = j.CurrentValue;
                if (value != null)
                {
                    valueCount++;
                    sum = (sum ?? 0) + value.Value;
                    if (max == null || max.Value < value.Value)
                    {
                        max = value;
                    }
                    if (min == null || min.Value > value.Value)
                    {
                        min = value;
                    }
                }

                if (!allowMultipleValues)
                {
                    break;
                }
            }

            // When no job has a value, the point keeps the values it started with: the cloned old
            // values for an existing one; a new point is then not added.
            if (sum != null)
            {
                // The average divides only by the jobs that have a value, so two jobs worth 4 and
                // null give a mid of 4. With allowMultipleValues off the loop stops after the
                // first job.
                sum /= valueCount;
                foreach (DataValue value in ManagedDataSeries.InnerValueMapping.DataValues)
                {
                    var innerValue = ManagedDataSeries.InnerValueMapping[value];
                    switch (value)
                    {
                        case DataValue.Volume:
                            dataPoint.Values[innerValue] = 0.0;
                            break;
                        case DataValue.Close:
                        case DataValue.Open:
                            dataPoint.Values[innerValue] = sum.Value;
                            break;
                        case DataValue.High:
                            dataPoint.Values[innerValue] = max.Value;
                            break;
                        case DataValue.Low:
                            dataPoint.Values[innerValue] = min.Value;
                            break;
                    }
                }
            }
            return sum != null;
        }

        /// <summary>
        /// The value passed by the editor job is ignored, because UpdateDataPoint reads every job
        /// at the timestamp again.
        /// </summary>
        private void EditDataPoint(DateTime timeStamp, double? value)
        {
            ManagedDataSeries.BeginUpdate();

            UpdateDataPoint(timeStamp);

            if (IsRequesting && !recapRunning)
            {
                interpolationCalculations.CalculateInterpolationRequests();
            }

            ManagedDataSeries.EndUpdate();
        }

        /// <summary>
        /// A point is a base point only if its timestamp has jobs and none of them is an
        /// interpolation job. Points at timestamps without jobs, such as ones already in a supplied
        /// series, are never base points.
        /// </summary>
        private bool IsBasePoint(IDataPoint point)
        {
            var timeStamp = point.TimeStamp;
            if (workingDir.ContainsKey(timeStamp))
            {
                return !workingDir[point.TimeStamp].Any(j => j is InterpolationRequestJob);
            }
            return false;
        }

        /// <summary>
        /// A null series is replaced by a new one owned by the provider. An empty mapping gets
        /// High, Low, Open and Close with multiple values allowed, or Close alone otherwise. The
        /// interpolation code reads the Close slot.
        /// </summary>
        private void SetDataSeries(IDataSeries dataSeriesToManage)
        {
            this.managedDataSeries = dataSeriesToManage;
            if (managedDataSeries == null)
            {
                managedDataSeries = new DataSeries();
                this.ownsSeries = true;
            }

            if (managedDataSeries.InnerValueMapping.Count == 0)
            {
                if (allowMultipleValues)
                {
                    managedDataSeries.InnerValueMapping.Add(
                        DataValue.High,
                        DataValue.Low,
                        DataValue.Open,
                        DataValue.Close);
                }
                else
                {
                    managedDataSeries.InnerValueMapping.Add(DataValue.Close);
                }
            }
        }

        /// <summary>
        /// The series type can only change while the series is empty. Otherwise it stays as it is
        /// and an info message is logged.
        /// </summary>
        private void TypeSeries()
        {
            if (ManagedDataSeries.DataSeriesBaseType != DataSeriesBaseType && ManagedDataSeries.Count == 0)
            {
                ManagedDataSeries.TypeSeries(DataSeriesBaseType);
            }
            else if (ManagedDataSeries.DataSeriesBaseType != DataSeriesBaseType)
            {
                AppUtils.Logger.Info("ChainDataSeriesProvider.TypeTimestamps: DataSeries kann nicht typisiert werden, weil sie bereits Daten enthält.");
            }
        }

        /// <summary>
        /// With no filter, or when the filter returns Default, the default rule decides.
        /// </summary>
        private DataPointFilterAction GetFilterAction(Field field)
        {
            var action = this.filterFunction?.Invoke(field) ?? DataPointFilterAction.Default;
            if (action == DataPointFilterAction.Default)
            {
                action = GetDefaultFilterAction(field);
            }
            return action;
        }

        /// <summary>
        /// The default never returns Remove: anything but a valid, non-NaN double value is ignored.
        /// </summary>
        private DataPointFilterAction GetDefaultFilterAction(Field field)
        {
            var action = DataPointFilterAction.Ignore;
            if (field != null && field.IsDoubleValue && field.HasValidValue && !double.IsNaN(field.DoubleValue))
            {
                action = DataPointFilterAction.Set;
            }
            return action;
        }

        /// <summary>
        /// Returns null while no field is requested or when the consumer has no field for the
        /// instrument.
        /// </summary>
        private double? GetFieldValue(string instrument)
        {
            double? returnValue = null;
            Field field;
            // A field that is invalid or not a double gives null. That job then adds nothing to
            // the sum and does not count in the divisor.
            if (!string.IsNullOrEmpty(this.runningFieldId) && fieldsConsumer.TryGetField(instrument, this.runningFieldId, out field) &&
                field != null && field.HasValidValue && field.IsDoubleValue)
            {
                returnValue = field.DoubleValue;
            }
            return returnValue;
        }

        #region IDisposable Members

        /// <summary>
        /// suspended is set first, so consumer callbacks arriving during teardown are ignored.
        /// Every job is disposed, which detaches editor handlers. The series is disposed only when
        /// the provider created it.
        /// </summary>
        public void Dispose()
        {
            suspended = true;
            if (fieldsConsumer != null)
            {
                fieldsConsumer.Dispose();
            }
            if (dataContext != null)
            {
                this.dataContext.ConnectionStatusChanged -= new EventHandler<DataContext.ConnectionStatusChangedEventArgs>(DataContextConnectionStatusChanged);
                dataContext = null;
            }
            fieldsConsumer = null;

            foreach (var jobs in workingDir.Values.ToList())
            {
                foreach (var job in jobs)
                {
                    job.Dispose();
                }
            }
            workingDir.Clear();

            if (interpolationCalculations != null)
            {
                interpolationCalculations.Dispose();
                interpolationCalculations = null;
            }

            if (ownsSeries && managedDataSeries != null)
            {
                managedDataSeries.Dispose();
                managedDataSeries = null;
            }
            this.filterFunction = null;
        }

        #endregion
    }
}
