/*
 * Tracks the position, size and visibility of one rectangular table area and raises an event when
 * any of these changes. Subclasses override the protected change hooks and Refresh(GdiGraphics) to
 * react and draw. The parameterless Refresh hands this instance back to its TableContainer, so
 * ParentContainer must be set before calling it.
 */
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;


namespace MarketManager.Ui.Matrix
{
  public class TableManager : System.IDisposable
  {
    private bool visible;
    private Size size = new Size(0, 0);
    private Point location = new Point(0, 0);
    private TableContainer parentContainer = null;


    //
    // Constructors
    //
    public TableManager()
    {
    }
    public TableManager(Point location, Size size)
    {
      this.location = location;
      this.size = size;
    }


    //
    // Events
    //
    public delegate void HandlerLocationChanged(TableManager tableManager);
    public delegate void HandlerSizeChanged(TableManager tableManager);
    public delegate void HandlerVisibleChanged(TableManager tableManager);
    public event HandlerSizeChanged OnSizeChanged;
    public event HandlerLocationChanged OnLocationChanged;
    public event HandlerVisibleChanged OnVisibleChanged;


    //
    // Properties
    //
    public TableContainer ParentContainer
    {
      get { return parentContainer; }
      // Attaching a container makes the table visible and detaching one (null) hides it; the field
      // is written directly, so OnVisibleChanged is not raised here.
      set { parentContainer = value; visible = (parentContainer != null); ParentContainerChanged(); }
    }
    public Size Size
    {
      get { return size; }
      set 
      {
        // The event fires only when the value actually changes; Width and Height go through this
        // setter, so they behave the same way.
        if (size != value)
        {
          size = value;
          SizeChanged();
        }
      }
    }
    public Point Location
    {
      get { return location; }
      set 
      { 
        // Unlike Size and Visible, every assignment raises OnLocationChanged, even when the point
        // is unchanged.
        location = value;
        LocationChanged();
      }
    }
    public Rectangle Bounds
    {
      get { return new Rectangle(location, size); }
    }
    public int Width
    {
      get { return size.Width; }
      set { Size = new Size(value, size.Height); }
    }
    public int Height
    {
      get { return size.Height; }
      set { Size = new Size(size.Width, value); }
    }
    public int Left
    {
      get { return location.X; }
    }
    public int Right
    {
      // Right and Bottom lie one past the last covered pixel: X 10 with width 5 gives Right 15.
      get { return location.X + Width; }
    }
    public int Top
    {
      get { return location.Y; }
    }
    public int Bottom
    {
      get { return location.Y + Height; }
    }
    public bool Visible
    {
      get { return visible; }
      set
      {
        if (visible != value)
        {
          visible = value;
          VisibleChanged();
        }
      }
    }


    //
    // Methods
    //
    protected virtual void SizeChanged()
    {
      if (OnSizeChanged != null)
        OnSizeChanged(this);
    }
    protected virtual void LocationChanged()
    {
      if (OnLocationChanged != null)
        OnLocationChanged(this);
    }
    protected virtual void VisibleChanged()
    {
      if (OnVisibleChanged != null)
        OnVisibleChanged(this);
    }
    public virtual void Refresh(GdiGraphics graphics)
    {
    }
    public void Refresh()
    {
      // With no parent container this dereferences null and throws NullReferenceException.
      ParentContainer.Refresh(this);
    }
    protected virtual void ParentContainerChanged()
    {
    }
    public virtual void Dispose()
    {
      // Only drops the container reference; ParentContainerChanged is not called and Visible keeps
      // its value.
      parentContainer = null;
    }
  }
}
