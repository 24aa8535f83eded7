/*
 * Draws an analog clock face and hands for a time pushed in from outside, shown in a chosen time
 * zone. The face, border and twelve tick marks are painted once into a cached bitmap, which is
 * rebuilt whenever the size or a face colour changes. Each paint copies that bitmap, then draws
 * the second, minute and hour hands on a transparent overlay, placing their tips with sine and
 * cosine per quarter of the dial. When enabled and the zone is W. Europe Standard Time, a coloured
 * wedge or a text label also shows how far the shown time is from the local system clock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;
using MarketManager.Ui.Look;
using MarketManager.Ui.Tools;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Core;
using MarketManager.Data;
using System.Drawing.Drawing2D;

namespace MarketManager.Ui.Controls
{

    /// <summary>
    /// Displays a clock in a resizable window.
    /// </summary>
    public class Clock : UserControl
    {
        /// <summary>
        /// Shared by every Clock instance. It is the smallest difference in seconds, either way,
        /// that still draws a wedge. With 0, any difference under a minute draws one, except
        /// exactly zero.
        /// </summary>
        public static int timeGapValue = 0;
        /// <summary>
        /// Pixels taken off the smaller side of the control when sizing the square dial.
        /// </summary>
        private const int margin = 5;
        private const int rightAngle = 90;
        private const int straightAngle = 180;
        private const int reflexAngle = 270;
        
        /// <summary>
        /// Square box of the dial, rebuilt by CalculateRectangle. Ticks, hands, wedge and label are
        /// all placed relative to it.
        /// </summary>
        private System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle();

        
        /// <summary>
        /// Cached face image. It is redrawn only on resize or a border or dial colour change.
        /// OnPaint only copies it.
        /// </summary>
        private Bitmap dial;
        /// <summary>
        /// Raw time as set through Time. DisplayTime converts it into timeZone on every read.
        /// </summary>
        private DateTime time;
        /// <summary>
        /// Default zone, resolved by Windows ID through the TimeZoneConverter library. OnPaint
        /// compares against this same ID to decide whether the difference wedge may be drawn.
        /// </summary>
        private TimeZoneInfo timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo("W. Europe Standard Time");
        /// <summary>
        /// Centre of the control in pixels. It must be set before CalculateRectangle, which centres
        /// the dial on it.
        /// </summary>
        private Point dialCenter = new Point();
        private bool showTimeDifference;
        /// <summary>
        /// Used when the shown time is ahead of the system clock. runSlowTimeDifference is used
        /// when it is behind.
        /// </summary>
        private System.Drawing.Color runFastTimeDifference = System.Drawing.Color.IndianRed;
        private System.Drawing.Color runSlowTimeDifference = System.Drawing.Color.GreenYellow;
        private System.Drawing.Color borderColor = System.Drawing.Color.Black;
        private System.Drawing.Color dialColor = System.Drawing.Color.White;
        private System.Drawing.Color hourAndMinHand = System.Drawing.Color.Black;
        private System.Drawing.Color secHand = System.Drawing.Color.Red;
        private System.Drawing.Color textColor = System.Drawing.Color.Blue;
        /// <summary>
        /// Two legs of the right triangle formed by a hand, measured inside one quarter of the
        /// dial. CalculateHandCoordinate maps them onto X and Y by quarter.
        /// </summary>
        private struct Legs
        {
            private double adjacentLeg;
            private double oppositeLeg;
            public double AdjacentLeg
            {
                get { return adjacentLeg; }
                set { adjacentLeg = value; }
            }
            public double OppositeLeg
            {
                get { return oppositeLeg; }
                set { oppositeLeg = value; }
            }
        }

        public Clock()
        {
            // Runs first so the 60x60 size exists before the dial bitmap is built from Width and
            // Height.
            InitializeComponent();

            CreateDialImage();
            // Double buffering avoids flicker from the repaints triggered on every time change.
            DoubleBuffered = true;
        }

        /// <summary>
        /// Order matters: the centre, then the rectangle, then the tick lines, because each step
        /// uses the previous one.
        /// </summary>
        void CreateDialImage()
        {
            List<PointF[]> lines = new List<PointF[]>();

            // With zero width or height no new bitmap is made, and the existing one is drawn over.
            if (Width > 0 && Height > 0)
            {
                dial = new Bitmap(this.Width, this.Height);
            }

            Graphics graphics = Graphics.FromImage((Image)dial);

            // Integer division of 360 by 12 gives exactly 30 degrees between hour ticks.
            float angle = 360 / 12;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // For a 60x60 control the centre is (30,30).
            dialCenter.X = this.Width / 2;
            dialCenter.Y = this.Height / 2;

            CalculateRectangle();

            // Draws dial.
            using (SolidBrush fillBrush = new SolidBrush(this.DialColor))
            {
                // Width and height are reduced by 1 so the right and bottom edges of the ellipse
                // stay inside the square.
                graphics.FillEllipse(fillBrush, this.rectangle.X,
                    this.rectangle.Y, this.rectangle.Width - 1, this.rectangle.Height - 1);
            }
            using (Pen pen = new Pen(this.BorderColor))
            {
                // Draws border.
                pen.Width = 2;
                graphics.DrawEllipse(pen, this.rectangle.X,
                    this.rectangle.Y, this.rectangle.Width - 1, rectangle.Height - 1);
            }

            // Calculate the dial lines of the vertical and horizontal lines in X, Y ,-X, and -Y directions.
            lines = CreateDialLines();

            // Draws vertical and horizontal lines.
            using (Pen pen = new Pen(this.BorderColor))
            {
                // The four main ticks are drawn at width 2. The rotated copies keep the pen's
                // default width 1.
                pen.Width = 2;

                for (int i = 0; i < lines.Count; i++)
                {
                    graphics.DrawLines(pen, lines[i]);
                }
            }

            // The transform accumulates on the same Graphics, so two 30° turns redraw the four
            // ticks at 30° and then 60°. That gives all twelve hour marks.
            using (Pen pen = new Pen(this.BorderColor))
            {
                // Draws the lines that rotated 30°.
                for (int i = 0; i < 2; i++)
                {
                    graphics = RotateImage(graphics, angle, dial.Width, dial.Height);

                    for (int j = 0; j < lines.Count; j++)
                    {
                        graphics.DrawLines(pen, lines[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the dial a square whose side is the smaller control dimension minus margin,
        /// centred on dialCenter. For 60x60: side 55, top-left (30-27, 30-27) = (3,3).
        /// </summary>
        void CalculateRectangle()
        {
            if (this.Width < this.Height)
            {
                this.rectangle.Width = this.Width - margin;
                this.rectangle.Height = this.Width - margin;
            }
            else if (this.Width > this.Height)
            {
                this.rectangle.Width = this.Height - margin;
                this.rectangle.Height = this.Height - margin;
            }
            else    // If they are the same then (this.Width == this.Height).
            {
                this.rectangle.Width = this.Width - margin;
                this.rectangle.Height = this.Width - margin;
            }
            this.rectangle.Width = Convert.ToInt32(this.rectangle.Width);
            this.rectangle.Height = Convert.ToInt32(this.rectangle.Height);

            Point rectangleLocation = new Point(this.dialCenter.X - this.rectangle.Width / 2,
                this.dialCenter.Y - this.rectangle.Height / 2);
            rectangleLocation.X = Convert.ToInt32(rectangleLocation.X);
            rectangleLocation.Y = Convert.ToInt32(rectangleLocation.Y);
            rectangle.Location = rectangleLocation;
        }

        /// <summary>
        /// Builds four tick segments pointing inward from the top, right, bottom and left of the
        /// dial rim. Each tick is a quarter of the radius long. With a 55 px dial, Radius is 27, so
        /// each tick is 6.75 px.
        /// </summary>
        List<PointF[]> CreateDialLines()
        {
            List<PointF[]> lines = new List<PointF[]>();
            float offset = (float)Radius * 0.25f;

            PointF location = new Point(this.dialCenter.X, this.dialCenter.Y - rectangle.Height / 2);
            PointF location2 = new PointF(this.dialCenter.X, 
                location.Y + offset);
            lines.Add(new PointF[] { location, location2 });

            location = new Point(this.dialCenter.X + this.rectangle.Width / 2, this.dialCenter.Y);
            location2 = new PointF(location.X - offset, 
                this.dialCenter.Y);
            lines.Add(new PointF[] { location, location2 });

            location = new Point(this.dialCenter.X, this.dialCenter.Y + this.rectangle.Height / 2);
            location2 = new PointF(this.dialCenter.X, location.Y - offset);
            lines.Add(new PointF[] { location, location2 });

            location = new Point(this.dialCenter.X - this.rectangle.Width / 2, this.dialCenter.Y);
            location2 = new PointF(location.X + offset, this.dialCenter.Y);
            lines.Add(new PointF[] { location, location2 });

            return lines;
        }

        /// <summary>
        /// Translating to the centre, rotating, then translating back turns later drawing about the
        /// bitmap centre instead of its top-left corner.
        /// </summary>
        Graphics RotateImage(Graphics g, float angle, float bitmapWidth, float bitmapHeight)
        {
            // Rotates the dial.
            g.TranslateTransform(bitmapWidth / 2, bitmapHeight / 2);
            g.RotateTransform(angle);
            g.TranslateTransform(-bitmapWidth / 2, -bitmapHeight / 2);

            return g;
        }

        /// <summary>
        /// The dial bitmap goes down first, then any difference wedge or label, then the hand
        /// overlay, so the hands are drawn on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Draw the dial image.
            e.Graphics.DrawImage(dial, System.Drawing.Point.Empty);

            // Holds the clock hand image. This image will be placed onto the dial later.
            Bitmap handImage = new Bitmap(dial.Width, dial.Height);

            System.Drawing.Pen handPen = new Pen(this.HourAndMinHand);
            System.Drawing.Point location = new System.Drawing.Point();

            using (Graphics handG = Graphics.FromImage(handImage))
            {
                handPen.StartCap = LineCap.Round;
                handPen.EndCap = LineCap.RoundAnchor;
                handG.SmoothingMode = SmoothingMode.AntiAlias;

                //Draws the seconds hand.
                location = CalculateHandCoordinate(this.DisplayTime.Second * 6, Radius * 0.7);
                handPen.Color = this.SecHand;
                handG.DrawLine(handPen, location, this.dialCenter);

                // The short tail points the opposite way. Adding or subtracting 180 keeps the
                // angle within 0..359, so CalculateHandCoordinate always gets a quarter from 0 to
                // 3.
                if (this.DisplayTime.Second * 6 < straightAngle)
                {
                    location = CalculateHandCoordinate((this.DisplayTime.Second * 6 + straightAngle), Radius * 0.2);
                }
                else
                {
                    location = CalculateHandCoordinate((this.DisplayTime.Second * 6 - straightAngle), Radius * 0.2);
                }
                handG.DrawLine(handPen, location, this.dialCenter);

                // Draws pie when time zone is CET.
                if (showTimeDifference && timeZone.Id == TimeZoneConverter.TZConvert.GetTimeZoneInfo("W. Europe Standard Time").Id)
                {
                    // Drawn straight onto the control surface before the overlay is copied, so the
                    // hands cover the wedge.
                    DrawTimeDifferencePieAndLabelText(e);
                }

                // Draws the minutes hand.
                location = CalculateHandCoordinate(this.DisplayTime.Minute * 6, Radius * 0.7);
                handPen.Color = this.HourAndMinHand;
                handPen.Width = 2;
                handG.DrawLine(handPen, location, this.dialCenter);

                // Draws the hour hand.
                int handPosition = CalculateHourHandPosition();

                // The hour hand is shorter, at half the radius.
                location = CalculateHandCoordinate(handPosition, Radius * 0.5);
                handPen.Color = this.HourAndMinHand;
                handPen.Width = 2;
                handG.DrawLine(handPen, location, this.dialCenter);
            }

                e.Graphics.DrawImage(handImage, new Point(0, 0));
                handPen.Dispose();
                handImage.Dispose();
        }

        /// <summary>
        /// Compares the shown time with the local clock. A difference of at least a minute is
        /// written as text near the top of the dial. A smaller one is drawn as a wedge starting at
        /// the second hand.
        /// </summary>
        void DrawTimeDifferencePieAndLabelText(PaintEventArgs e)
        {
            double timeDifferenceSec = CheckTimeDifference();

            // Values with magnitude of at least 60 seconds take the text branch and never draw a
            // wedge.
            if (timeDifferenceSec >= 60 || timeDifferenceSec <= -60)
            {
                PointF m_topLeft = new PointF();
                string messageString = "";
                SolidBrush sb2 = new SolidBrush(textColor);

                // Between one and five minutes the seconds value is printed. Beyond five minutes a
                // fixed "> 5 Min." text is printed.
                if (timeDifferenceSec < 300 && timeDifferenceSec > -300)
                {
                    // The text starts 14 px left of the dial centre, or 17 px for values of 100 or
                    // more. Negative values always take the first branch.
                    if (timeDifferenceSec < 100)
                    {
                        m_topLeft.X = rectangle.X + rectangle.Width / 2 - 14;
                    }
                    else if (timeDifferenceSec >= 100)
                    {
                        m_topLeft.X = rectangle.X + rectangle.Width / 2 - 17;
                    }
                    messageString = timeDifferenceSec.ToString() + " sec.";
                }
                else
                {
                    m_topLeft.X = rectangle.X + rectangle.Width / 2 - 18;
                    messageString = "> 5 Min.";
                }

                // The text sits one fifth of the way down the dial.
                m_topLeft.Y = rectangle.Y + rectangle.Height / 5;

                using (Font font = new Font(new FontFamily("Tahoma"), 6, FontStyle.Bold))
                    e.Graphics.DrawString(messageString, font, sb2, m_topLeft);
                sb2.Dispose();
            }
            else
            {
                // The wedge occupies a half-size square centred in the dial.
                Rectangle r = new Rectangle();
                r.X = rectangle.X + rectangle.Width / 4;
                r.Y = rectangle.Y + rectangle.Height / 4;
                r.Width = rectangle.Width / 2;
                r.Height = rectangle.Height / 2;

                // The first parameter is the the start angle. In our case it's the angle of second hand, 
                // which will be changed every second. The second parameter is making the pie slice shrinked 
                // or growing depending on the time difference.
                if (timeDifferenceSec >= timeGapValue || timeDifferenceSec <= -timeGapValue)
                {
                    if (timeDifferenceSec < 0)  // If we are slow.
                    {
                        SolidBrush sb = new SolidBrush(RunSlowTimeDifference);
                        // GDI+ measures angles clockwise from 3 o'clock, so Second*6+270 (the same
                        // as -90) points along the second hand. The sweep is negative here, so the
                        // wedge grows counterclockwise. Example: at 10 s and 4 s slow, the wedge
                        // starts at 330° and sweeps -24°, back to where the hand was at 6 s.
                        e.Graphics.FillPie(sb, r, this.DisplayTime.Second * 6 + 270, (float)timeDifferenceSec * 6);
                        sb.Dispose();
                    }
                    else if (timeDifferenceSec > 0)  // If we run fast.
                    {
                        SolidBrush sb = new SolidBrush(RunFastTimeDifference);
                        // When ahead, the sweep is positive, so the wedge extends clockwise past
                        // the hand by 6 degrees per second.
                        e.Graphics.FillPie(sb, r, this.DisplayTime.Second * 6 - 90, (float)timeDifferenceSec * 6);
                        sb.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Hours are folded onto 0..11 at 30° each. Minutes add 6° for each full 12 minutes,
        /// through integer division. Example: 15:45 gives 3*30 + 3*6 = 108°.
        /// </summary>
        int CalculateHourHandPosition()
        {
            int position = 0;
            int hour = this.DisplayTime.Hour;
            if (this.DisplayTime.Hour >= 12)
            {
                hour = this.DisplayTime.Hour - 12;
            }

            position = hour * 30 + this.DisplayTime.Minute / 12 * 6;

            return position;
        }

        /// <summary>
        /// Angle is clockwise from 12 o'clock, and its quarter selects which leg becomes X and
        /// which becomes Y and their signs. Example: 30° at radius 20 is quarter 0, with legs 17.3
        /// and 10, giving (cx+10, cy-17). Angles of 360 or more match no quarter and return (0,0).
        /// </summary>
        Point CalculateHandCoordinate(int angle, double radius)
        {
            Legs legs = new Legs();
            Point location = new Point();
            int sector = angle / 90;
            legs = CalculateLegs(angle, sector, radius);

            if (sector == 0)
            {
                location.X = this.dialCenter.X + (int)legs.OppositeLeg;
                location.Y = this.dialCenter.Y - (int)legs.AdjacentLeg;
            }
            else if (sector == 1)
            {
                location.X = this.dialCenter.X + (int)legs.AdjacentLeg;
                location.Y = this.dialCenter.Y + (int)legs.OppositeLeg;
            }
            else if (sector == 2)
            {
                location.X = this.dialCenter.X - (int)legs.OppositeLeg;
                location.Y = this.dialCenter.Y + (int)legs.AdjacentLeg;
            }
            else if (sector == 3)
            {
                location.X = this.dialCenter.X - (int)legs.AdjacentLeg;
                location.Y = this.dialCenter.Y - (int)legs.OppositeLeg;
            }

            return location;
        }

        /// <summary>
        /// Reduces the angle to 0..89 within its quarter. Cosine then gives the leg along the
        /// quarter's starting direction and sine the leg across it.
        /// </summary>
        Legs CalculateLegs(int angle, int sector, double radius)
        {
            Legs legs = new Legs();
            if (sector == 1)
            {
                angle -= 90;
            }
            else if (sector == 2)
            {
                angle -= 180;
            }
            else if (sector == 3)
            {
                angle -= 270;
            }

            double angleInRadians = angle * Math.PI / 180;  // Calculate angle to radians.
            legs.AdjacentLeg = Math.Cos(angleInRadians) * radius;
            legs.OppositeLeg = Math.Sin(angleInRadians) * radius;

            return legs;
        }

        /// <summary>
        /// Returns shown time minus local time in seconds. A positive value means the shown time is
        /// ahead.
        /// </summary>
        double CheckTimeDifference()
        {
            if (DisplayTime != DateTime.Now)
            {
                TimeSpan timeGap = DisplayTime - DateTime.Now;
                double timeGapInSec = timeGap.TotalSeconds;

                return timeGapInSec;
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// The cached face depends on size, so it is rebuilt before the repaint is requested.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Recreate the dial image.
            CreateDialImage();
            this.Invalidate();
        }
        
        /// <summary>
        /// Refresh repaints at once, but only when the value actually changes.
        /// </summary>
        public DateTime Time
        {
            get
            { 
                return this.time; 
            }
            set
            {
                if (time != value)
                {
                    time = value;
                    this.Refresh();
                }
            }
        }

        public TimeZoneInfo TimeZone
        {
            get
            {
                return this.timeZone;
            }
            set
            {
                timeZone = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Converted on every read, so a new TimeZone takes effect on the next paint without
        /// touching time.
        /// </summary>
        public DateTime DisplayTime
        {
            get
            {
                return TimeZoneInfo.ConvertTime(this.time, this.timeZone);
            }
        }

        /// <summary>
        /// No repaint is requested. The change shows on the next paint.
        /// </summary>
        public bool ShowTimeDifference
        {
            get 
            { 
                return showTimeDifference; 
            }
            set 
            {
                showTimeDifference = value;
            }
        }

        /// <summary>
        /// The height is halved with integer division before conversion, so a 55 px dial has radius
        /// 27.
        /// </summary>
        double Radius
        {
            get { return rectangle.Height / 2; }
        }

        public System.Drawing.Color RunFastTimeDifference
        {
            get
            {
                return this.runFastTimeDifference;
            }
            set
            {
                if (runFastTimeDifference != value)
                {
                    runFastTimeDifference = value;
                    this.Invalidate();
                }
            }
        }

        public System.Drawing.Color RunSlowTimeDifference
        {
            get
            {
                return this.runSlowTimeDifference;
            }
            set
            {
                if (runSlowTimeDifference != value)
                {
                    runSlowTimeDifference = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Border and dial colours are baked into the cached bitmap, so changing either rebuilds
        /// it. Hand and text colours only need a repaint.
        /// </summary>
        public System.Drawing.Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    CreateDialImage();
                    this.Invalidate();
                }
            }
        }

        public System.Drawing.Color DialColor
        {
            get
            {
                return this.dialColor;
            }
            set
            {
                if (value != dialColor)
                {
                    dialColor = value;
                    CreateDialImage();
                    this.Invalidate();
                }
            }
        }

        public System.Drawing.Color HourAndMinHand
        {
            get
            {
                return this.hourAndMinHand;
            }
            set
            {
                if (hourAndMinHand != value)
                {
                    hourAndMinHand = value;
                    this.Invalidate();
                }
            }
        }

        public System.Drawing.Color SecHand
        {
            get
            {
                return this.secHand;
            }
            set
            {
                if (secHand != value)
                {
                    secHand = value;
                    this.Invalidate();
                }
            }
        }

        public System.Drawing.Color TextColor
        {
            get
            {
                return this.textColor;
            }
            set
            {
                if (textColor != value)
                {
                    textColor = value;
                    this.Invalidate();
                }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Clock
            // 
            this.Name = "Clock";
            this.Size = new System.Drawing.Size(60, 60);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
