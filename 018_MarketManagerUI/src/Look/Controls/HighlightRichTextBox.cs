namespace MarketManager.Ui.Look.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using static MarketManager.Core.AppUtils;

    /// <summary>
    /// Rich text box that turns passages wrapped in &lt;h&gt;...&lt;/h&gt; into coloured selections
    /// and can defer ContentsResized notifications.
    /// </summary>
    public class HighlightRichTextBox : ThemeRichTextBox
    {
        /// <summary>
        /// Lazy match so two marked passages on one line stay separate matches instead of one
        /// spanning both.
        /// </summary>
        private const string REGEX = @"<h>(.*?)</h>";

        private string lastTextWithHighlightPattern = string.Empty;

        /// <summary>
        /// Counter rather than flag, so nested suspend/resume pairs work; only the outermost resume
        /// raises the event.
        /// </summary>
        private int suspendContentsResizedEvent = 0;

        /// <summary>
        /// Only the latest deferred resize is kept; earlier ones are dropped.
        /// </summary>
        private ContentsResizedEventArgs pendingContentsResizedEvent = null;

        private bool IsContentsResizedEventSuspended
        {
            get { return this.suspendContentsResizedEvent > 0; }
        }

        private bool HasPendingContentsResizedEvent
        {
            get { return this.pendingContentsResizedEvent != null; }
        }

        public HighlightRichTextBox() :
            base()
        {
            this.HasMonospacedFont = true;
        }

        public void SuspendContentsResizedEvent()
        {
            this.suspendContentsResizedEvent++;
        }

        public void ResumeContentsResizedEvent()
        {
            // Calls must pair with SuspendContentsResizedEvent; an extra resume drives the counter
            // negative and later suspends no longer defer.
            this.suspendContentsResizedEvent--;
            if (false == this.IsContentsResizedEventSuspended && this.HasPendingContentsResizedEvent)
            {
                this.OnContentsResized(this.pendingContentsResizedEvent);
            }
        }

        /// <summary>
        /// This method reset the text and heighlights the new pattern while keeping the last text from highlight.
        /// </summary>
        /// <param name="Options"></param>
        /// <param name="HighLightBackColor"></param>
        /// <param name="HighLightForeColor"></param>
        public void ChangeHighlightColor(RegexOptions Options, Color HighLightBackColor, Color HighLightForeColor)
        {
            // Restores the text still holding the <h> markers, since the previous pass removed
            // them and the positions cannot be found otherwise.
            this.Text = this.lastTextWithHighlightPattern;
            this.Highlight(Options, HighLightBackColor, HighLightForeColor);
        }

        /// <summary>
        /// Highlights every text part of the RichTextBox, which is between the patterns " &lt;h&gt;"
        /// and "&lt;/h&gt;".
        /// </summary>
        /// <param name="Options">Options with which the Regex should be highlighted.</param>
        /// <param name="HighLightBackColor">Message highlight color back.</param>
        /// <param name="HighLightForeColor">Message highlight color fore.</param>
        /// 
        public void Highlight(RegexOptions Options, Color HighLightBackColor, Color HighLightForeColor)
        {
            // Keep the marked-up text before the markers are stripped, so ChangeHighlightColor can
            // redo the colouring.
            string rtfFiltered = this.Text;

            this.lastTextWithHighlightPattern = rtfFiltered;
            // Clearing first drops any earlier selection colours before the text is set again.
            this.Clear();
            this.Text = rtfFiltered;

            this.HighlightInternal(REGEX, Options, HighLightBackColor, HighLightForeColor);
        }

        /// <summary>
        /// Highlights every text part of the RichTextBox, which is between the patterns " &lt;h&gt;"
        /// and "&lt;/h&gt;".
        /// </summary>
        /// <param name="regularExpression">To highlight</param>
        /// <param name="Options">Options with which the Regex should be highlighted.</param>
        private void HighlightInternal(string regularExpression, RegexOptions Options, Color HighLightBackColor,
            Color HighLightForeColor)
        {
            try
            {
                if (String.IsNullOrEmpty(regularExpression))
                    return;

                Regex r = new Regex(regularExpression, Options);
                Match m = r.Match(this.Text);

                List<IndexAndLengthForHighlight> searchAndSelections = new List<IndexAndLengthForHighlight>();
                {
                    int amountOfSequencesBefore = 0;
                    while (m.Success)
                    {
                        // Shift by the marker characters removed ahead of this match; e.g. the
                        // second match at index 20 lands at 13 once the first "<h></h>" (7 chars)
                        // is gone.
                        int startIndex = m.Index - amountOfSequencesBefore;
                        // "<h>" plus "</h>" is 7 characters per match.
                        amountOfSequencesBefore += 7;
                        // Length without both markers; a match "<h>abc</h>" of 10 gives 3.
                        int length = m.Length - 7;
                        searchAndSelections.Add(new IndexAndLengthForHighlight(startIndex, length));

                        m = m.NextMatch();
                    }
                }
                // Markers are removed only after every position is computed, since the offsets
                // assume the original text.
                this.Text = this.Text.Replace("<h>", "");
                this.Text = this.Text.Replace("</h>", "");

                // Finally we can start the highlighting
                foreach (IndexAndLengthForHighlight indexAndLengthPair in searchAndSelections)
                {
                    // Each pass replaces the selection, so the selection ends on the last
                    // highlighted passage.
                    this.Select(indexAndLengthPair.Index, indexAndLengthPair.Length);
                    this.SelectionBackColor = HighLightBackColor;
                    this.SelectionColor = HighLightForeColor;
                }
            }
            catch (Exception exc)
            {
                // A bad pattern or selection failure is logged and swallowed; the text may be left
                // partly stripped.
                Logger.Info("RichTextBoxEx.HighlightInternal -> Fehler beim Highlighten.");
                Logger.Info(exc.ToString());
            }
        }

        protected override void OnContentsResized(ContentsResizedEventArgs e)
        {
            if (this.IsContentsResizedEventSuspended)
            {
                // Overwrites any earlier pending event, so resume raises just one with the newest
                // size.
                this.pendingContentsResizedEvent = e;
            }
            else
            {
                // Raising directly also drops any stale pending event so resume cannot repeat it.
                this.pendingContentsResizedEvent = null;
                base.OnContentsResized(e);
            }
        }
    }
}
