/*
 * Shows a theme's public properties as an owner-drawn tree, and lets one shared editor control
 * change the selected property's value in place. Setting Theme or UseThemeHelper clears the tree
 * and rebuilds it by reflection. Only properties marked with ThemeEditorAttribute are used,
 * ordered by its Index, and nested ThemeElementBase properties become branches. Each node reads
 * and writes its property through PropertyInfo on the owning object, so edits land directly in the
 * theme. Selecting a node loads its value into the matching editor and publishes that editor
 * through EditControlChanged, and leaving the node writes the editor's value back. GetCode walks
 * the nodes and emits C# assignment statements that reproduce the current values.
 */
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Look.Controls.Editors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls.Dev
{
  internal class ThemeTree : TreeView
  {
    /// <summary>
    /// When true and the theme has Values, the tree lists theme.Values instead of the theme's own
    /// properties.
    /// </summary>
    private bool useThemeValues = false;
    private Theme theme = null;

    /// <summary>
    /// Each editor is created once and reused for every node of its type; the handlers wired in the
    /// constructor tell whether an editor is live by comparing their sender with editControl.
    /// </summary>
    private ColorEditor colorEditor = new ColorEditor();
    private Editors.GradientEditor gradientEditor = new Editors.GradientEditor();
    private IntEditor intEditor = new IntEditor();
    private BoolEditor boolEditor = new BoolEditor();
    private FontControl fontEditor = new FontControl();
    
    /// <summary>
    /// The editor shown for the selected node, or null when that node has no editor or the tree has
    /// just been cleared.
    /// </summary>
    private System.Windows.Forms.Control editControl = null;

    public event Raldator.Util.EventDelegate<ThemeTree, System.Windows.Forms.Control> EditControlChanged;
    private void OnEditControlChanged(System.Windows.Forms.Control editControl)
    {
      if (this.EditControlChanged != null)
        this.EditControlChanged(this, editControl);
    }

    public ThemeTree()
    : base()
    {
      // OwnerDrawText makes the tree call OnDrawNode for every node, which hands all painting to
      // the node's own DrawText.
      DrawMode = TreeViewDrawMode.OwnerDrawText;
      this.colorEditor.ColorChanged += new Raldator.Util.EventDelegate<ColorEditor, Color>(this.colorEditor_ColorChanged);
      this.gradientEditor.GradientChanged += new Raldator.Util.EventDelegate<Editors.GradientEditor, Gradient>(this.gradientEditor_GradientChanged);
      this.intEditor.IntChanged += new Raldator.Util.EventDelegate<IntEditor, int>(this.intEditor_IntChanged);
      this.boolEditor.BoolChanged += new Raldator.Util.EventDelegate<BoolEditor, bool>(this.boolEditor_BoolChanged);
      this.fontEditor.FontInfoChanged += new Raldator.Util.EventDelegate<FontControl, FontInfo>(this.fontEditor_FontInfoChanged);
    }

    public bool UseThemeHelper
    {
      get
      {
        return this.useThemeValues;
      }
      set
      {
        // An unchanged flag returns early, so reassigning it neither rebuilds the tree nor drops
        // the current editor.
        if (value == this.useThemeValues)
          return;
        // Nodes are cleared before the field changes and rebuilt after it, so the tree never mixes
        // nodes from the two sources.
        this.ClearNodes();
        this.useThemeValues = value;
        this.InitializeNodes();
      }
    }

    public Theme Theme
    {
      get
      {
        return this.theme;
      }
      set
      {
        if (value == this.theme)
          return;
        this.ClearNodes();
        this.theme = value;
        this.InitializeNodes();
      }
    }

    public Control EditControl
    {
      get { return this.editControl; }
      private set
      {
        // Only a real change raises EditControlChanged, so clearing twice in a row notifies
        // listeners once.
        if (value == this.editControl)
          return;
        editControl = value;
        this.OnEditControlChanged(editControl);
      }
    }

    /// <summary>
    /// Maps a property's type to the node class that can show and edit it. ThemeElementBase uses
    /// IsAssignableFrom so subclasses match, while the other types must match exactly. Any other
    /// type, such as string or float, returns false and the property is left out of the tree.
    /// </summary>
    private static bool TryCreateNode(object @object, PropertyInfo propertyInfo, out TreeNode node)
    {
      node = null;

      var propertyType = propertyInfo.PropertyType;

      if (typeof(ThemeElementBase).IsAssignableFrom(propertyType))
        node = new ThemeElementTreeNode(@object, propertyInfo);
      else if (propertyType == typeof(Color))
        node = new ColorTreeNode(@object, propertyInfo);
      else if (propertyType == typeof(FontInfo))
        node = new FontInfoTreeNode(@object, propertyInfo);
      else if (propertyType == typeof(Gradient))
        node = new GradientTreeNode(@object, propertyInfo);
      else if (propertyType == typeof(bool))
        node = new BoolTreeNode(@object, propertyInfo);
      else if (propertyType == typeof(int))
        node = new IntTreeNode(@object, propertyInfo);

      return node != null;
    }

    private class BoolTreeNode : CustomTreeNode<bool>
    {
      public BoolTreeNode(object @object, PropertyInfo propertyInfo)
      : base(@object, propertyInfo)
      {
      }

      protected override void UpdateText()
      {
        var value = this.Value;
        var text = this.propertyInfo.Name + " ";

        // bool.ToString gives "True" or "False" for display, while CreateCode writes the lowercase
        // C# literals.
        text += value.ToString();

        this.Text = text;
      }

      public override void CreateCode(string prefix, StringBuilder code)
      {
        var value = this.Value;

        // For a property named Flag holding true under prefix "this.Panel.", this appends
        // "this.Panel.Flag = true;".
        code.AppendLine(prefix + this.propertyInfo.Name + " = " + (value ? "true" : "false") + ";");
      }
    }

    private class IntTreeNode : CustomTreeNode<int>
    {
      public IntTreeNode(object @object, PropertyInfo propertyInfo)
      : base(@object, propertyInfo)
      {
      }

      protected override void UpdateText()
      {
        var value = this.Value;
        var text = this.propertyInfo.Name + " ";

        text += value.ToString();

        this.Text = text;
      }

      public override void CreateCode(string prefix, StringBuilder code)
      {
        var value = this.Value;

        code.AppendLine(prefix + this.propertyInfo.Name + " = " + value.ToString() + ";");
      }
    }

    private class GradientTreeNode : CustomTreeNode<Gradient>
    {
      public GradientTreeNode(object @object, PropertyInfo propertyInfo)
      : base(@object, propertyInfo)
      {
      }

      protected override void UpdateText()
      {
        var gradient = this.Value;
        var text = this.propertyInfo.Name;

        // An empty gradient shows only the property name. Otherwise the text lists the type, the
        // color text from GetText and the angle, formatted with the invariant culture so it does
        // not vary with the user's locale.
        if (gradient != Gradient.Empty)
          text += " " + gradient.Type.ToString() + " " + GetText(gradient.Color) + " " + gradient.Angle.ToString(CultureInfo.InvariantCulture);

        this.Text = text;
      }

      public override void DrawText(Graphics graphics)
      {
        var gradient = this.Value;
        var color = gradient.Color;

        // An empty color is painted as black, so the fill and the brightness test below both have
        // a concrete color.
        if (color == Color.Empty)
          color = System.Drawing.Color.Black;

        using (Brush brush = new SolidBrush(color))
          graphics.FillRectangle(brush, this.Bounds);

        var textColor = System.Drawing.Color.Black;
        // Dark fills get white text. For example, RGB (30, 30, 30) has a brightness of about 0.12,
        // which is below 0.5, so the text is white.
        if (color.GetBrightness() < 0.5f)
          textColor = System.Drawing.Color.White;

        TextRenderer.DrawText(graphics, this.Text, this.Font, this.Bounds, textColor);

        // The selection outline uses the inverted RGB of the fill, so it stays visible against it;
        // (200, 50, 0) gives (55, 205, 255).
        var selectionColor = System.Drawing.Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
        this.DrawSelection(graphics, selectionColor);
      }

      public override void CreateCode(string prefix, StringBuilder code)
      {
        string gradient;

        var gr = this.Value;
        // An empty gradient is written as Gradient.Empty. Any other gradient becomes a constructor
        // call with color, type and angle, such as "new Gradient(Color.FromArgb(255, 0, 0),
        // GradientType.X, 90)".
        if (gr == Gradient.Empty)
        {
          gradient = "Gradient.Empty";
        }
        else
        {
          gradient = "new Gradient(" + CreateCode(gr.Color) + ", "
            + "GradientType." + gr.Type.ToString() + ", " + gr.Angle.ToString(CultureInfo.InvariantCulture) + ")";
        }

        code.AppendLine(prefix + this.propertyInfo.Name + " = " + gradient + ";");
      }
    }

    private class FontInfoTreeNode : CustomTreeNode<FontInfo>
    {
      public FontInfoTreeNode(object @object, PropertyInfo propertyInfo)
      : base(@object, propertyInfo)
      {
      }

      protected override void UpdateText()
      {
        var fontInfo = this.Value;
        var text = this.propertyInfo.Name + " ";

        text += fontInfo.Name + " " + fontInfo.Size.ToString(CultureInfo.InvariantCulture) + " " + fontInfo.Style.ToString();

        this.Text = text;
      }

      public override void CreateCode(string prefix, StringBuilder code)
      {
        var fontInfo = this.Value;

        // A FontInfo with name Arial, size 9.75 and style Bold emits "Panel = new
        // FontInfo("Arial", 9.75f, FontStyle.Bold);" after the prefix; the invariant culture keeps
        // the decimal point a dot.
        code.AppendLine(prefix + this.propertyInfo.Name + " = new FontInfo(\"" + fontInfo.Name + "\", "
          + fontInfo.Size.ToString(CultureInfo.InvariantCulture) + "f, FontStyle." + fontInfo.Style.ToString() + ");");
      }
    }

    private class ColorTreeNode : CustomTreeNode<Color>
    {
      public ColorTreeNode(object @object, PropertyInfo propertyInfo)
      : base(@object, propertyInfo)
      {
      }

      protected override void UpdateText()
      {
        string text = this.propertyInfo.Name;

        var color = this.Value;
        
        // GetText returns an empty string for Color.Empty, so such a node shows only the property
        // name.
        var colorText = GetText(color);
        if (!string.IsNullOrEmpty(colorText))
          text += " " + colorText;

        this.Text = text;
      }

      public override void DrawText(Graphics graphics)
      {
        var color = this.Value;

        if (color == System.Drawing.Color.Empty)
          color = System.Drawing.Color.Black;

        using (Brush brush = new SolidBrush(color))
          graphics.FillRectangle(brush, this.Bounds);

        var textColor = System.Drawing.Color.Black;
        if (color.GetBrightness() < 0.5f)
          textColor = System.Drawing.Color.White;

        TextRenderer.DrawText(graphics, this.Text, this.Font, this.Bounds, textColor);

        var selectionColor = System.Drawing.Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
        this.DrawSelection(graphics, selectionColor);
      }

      public override void CreateCode(string prefix, StringBuilder code)
      {
        code.AppendLine(prefix + this.propertyInfo.Name + " = " + CreateCode(this.Value) + ";");
      }
    }

    private class ThemeElementTreeNode : CustomTreeNode<ThemeElementBase>
    {
      public ThemeElementTreeNode(object @object, PropertyInfo propertyInfo)
      : base(@object, propertyInfo)
      {
      }

      protected override void UpdateText()
      {
        // Branch nodes show only the name; their child nodes carry the values.
        this.Text = this.propertyInfo.Name;
      }

      public override void DrawText(Graphics graphics)
      {
        var color = System.Drawing.Color.White;

        using (Brush brush = new SolidBrush(color))
          graphics.FillRectangle(brush, this.Bounds);

        var textColor = System.Drawing.Color.Black;

        TextRenderer.DrawText(graphics, this.Text, this.Font, this.Bounds, textColor);

        this.DrawSelection(graphics);
      }

      public override void CreateCode(string prefix, StringBuilder code)
      {
        // The prefix grows with the property path. The root "this." plus a property Panel gives
        // "this.Panel.", so a child emits "this.Panel.Color = ...;".
        prefix = prefix + this.propertyInfo.Name + ".";

        // Every child was built by TryCreateNode, so each one derives from CustomTreeNodeBase and
        // the cast holds.
        foreach (CustomTreeNodeBase node in this.Nodes)
          node.CreateCode(prefix, code);
      }
    }

    private abstract class CustomTreeNode<T> : CustomTreeNodeBase
    {
      public CustomTreeNode(object @object, PropertyInfo propertyInfo)
      : base(@object, propertyInfo)
      {
      }

      /// <summary>
      /// The value is read from the property on every access rather than cached, so the node always
      /// reflects the object's current state.
      /// </summary>
      public T Value
      {
        get { return (T)this.propertyInfo.GetValue(this.@object, null); }
        set 
        { 
          this.propertyInfo.SetValue(this.@object, value, null);
          // Writing the value repaints the node at once, without waiting for the tree to
          // invalidate it.
          this.Update();
        }
      }

      /// <summary>
      /// Recomputes the text, then draws directly with CreateGraphics. A node not yet added to a
      /// tree has no TreeView, so only its text is updated.
      /// </summary>
      private void Update()
      {
        this.UpdateText();

        var treeView = this.TreeView;

        if (treeView != null)
        {
          using (var graphics = treeView.CreateGraphics())
            this.DrawText(graphics);
        }
      }
    }

    /// <summary>
    /// Holds the owning object and property for a node, and supplies the shared color formatting,
    /// code helpers and painting.
    /// </summary>
    private abstract class CustomTreeNodeBase : TreeNode
    {
      protected readonly object @object;
      protected readonly PropertyInfo propertyInfo;

      public CustomTreeNodeBase(object @object, PropertyInfo propertyInfo)
      : base()
      {
        this.@object = @object;
        this.propertyInfo = propertyInfo;
        // Calling the abstract UpdateText here works because the fields it reads are assigned just
        // above and the derived constructors have empty bodies.
        this.UpdateText();
      }

      protected System.Drawing.Font Font
      {
        get
        {
          // Falls back to the tree's font when the node has no font of its own.
          return this.NodeFont != null ? this.NodeFont : this.TreeView.Font;
        }
      }

      protected abstract void UpdateText();

      public abstract void CreateCode(string prefix, StringBuilder code);

      /// <summary>
      /// Formats a color for display. Opaque (255, 128, 0) gives "(255 128 0)", and with alpha 128
      /// it gives "(255 128 0 -&gt; 128 &lt;-)". Color.Empty gives an empty string.
      /// </summary>
      protected static string GetText(Color color)
      {
        if (color == Color.Empty)
          return String.Empty;

        var text = color.R.ToString() + " " + color.G.ToString() + " " + color.B.ToString();

        if (color.A != 255)
          text += " -> " + color.A.ToString() + " <-";

        return "(" + text + ")";
      }

      /// <summary>
      /// Emits a Color expression. Opaque colors use the three-argument FromArgb, as in
      /// "Color.FromArgb(255, 128, 0)", and others put alpha first, as in "Color.FromArgb(128, 255,
      /// 128, 0)".
      /// </summary>
      protected static string CreateCode(Color color)
      {
        if (color == Color.Empty)
          return "Color.Empty";

        var a = string.Empty;
        if (color.A != 255)
          a = color.A.ToString() + ", ";

        return "Color.FromArgb(" + a + color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString() + ")";
      }

      protected void DrawSelection(Graphics graphics, Color color)
      {
        if (this.IsSelected)
        {
          // DrawRectangle covers width + 1 by height + 1 pixels, so the size is reduced by one to
          // keep the right and bottom edges inside the node's bounds.
          var rect = new Rectangle(this.Bounds.Location, new Size(this.Bounds.Width - 1, this.Bounds.Height - 1));
          using (Pen pen = new Pen(color))
            graphics.DrawRectangle(pen, rect);
        }
      }

      protected void DrawSelection(Graphics graphics)
      {
        this.DrawSelection(graphics, Color.Red);
      }

      /// <summary>
      /// Default painting, used by nodes that do not override it: a white background, black text
      /// and a red selection outline.
      /// </summary>
      public virtual void DrawText(Graphics graphics)
      {
        var color = Color.White;

        using (Brush brush = new SolidBrush(color))
          graphics.FillRectangle(brush, this.Bounds);

        var textColor = Color.Black;

        TextRenderer.DrawText(graphics, this.Text, this.Font, this.Bounds, textColor);

        this.DrawSelection(graphics);
      }
    }

    private void ClearNodes()
    {
      // BeginUpdate and EndUpdate suppress repainting while the node collection is emptied.
      this.BeginUpdate();
      this.Nodes.Clear();
      // Clearing EditControl lets listeners drop an editor whose node no longer exists.
      this.EditControl = null;
      this.EndUpdate();
    }

    private static void CreateNodes(TreeNodeCollection nodes, ThemeElementBase element)
    {
      // Properties without ThemeEditorAttribute get index -1 and are filtered out, and only the
      // first attribute is read. OrderBy is stable, so equal indexes keep the order GetProperties
      // returned.
      var propertyInfos = element.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Select((propertyInfo) =>
      {
        var index = -1;
        var customAttributes = propertyInfo.GetCustomAttributes(typeof(ThemeEditorAttribute), false);
        if (customAttributes != null && customAttributes.Length > 0)
        {
          var themeEditorAttribute = (ThemeEditorAttribute)customAttributes[0];
          index = themeEditorAttribute.Index;
        }

        return new KeyValuePair<PropertyInfo, int>(propertyInfo, index);
      }).Where(pair => pair.Value >= 0).OrderBy(pair => pair.Value).Select(pair => pair.Key);

      foreach (var propertyInfo in propertyInfos)
      {
        TreeNode node;

        // A property whose type has no node class is skipped along with everything beneath it.
        if (TryCreateNode(element, propertyInfo, out node))
        {
          nodes.Add(node);

          // A nested element gets its own child nodes, built recursively from the value the
          // property holds now.
          if (typeof(ThemeElementBase).IsAssignableFrom(propertyInfo.PropertyType))
            CreateNodes(node.Nodes, (ThemeElementBase)propertyInfo.GetValue(element, null));
        }
      }
    }

    /// <summary>
    /// Same selection and ordering as the element overload, but with no recursion: a nested
    /// ThemeElementBase property here appears as a node without children.
    /// </summary>
    private static void CreateNodes(TreeNodeCollection nodes, ThemeValuesBase themeValues)
    {
      var propertyInfos = themeValues.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Select((propertyInfo) =>
      {
        var index = -1;

        var themeEditorAttribute = propertyInfo.GetCustomAttributes(typeof(ThemeEditorAttribute), false).Cast<ThemeEditorAttribute>().FirstOrDefault();
        if (themeEditorAttribute != null)
          index = themeEditorAttribute.Index;

        return new KeyValuePair<PropertyInfo, int>(propertyInfo, index);
      }).Where(pair => pair.Value >= 0).OrderBy(pair => pair.Value).Select(pair => pair.Key);

      foreach (var propertyInfo in propertyInfos)
      {
        TreeNode node;

        if (TryCreateNode(themeValues, propertyInfo, out node))
        {
          nodes.Add(node);
        }
      }
    }

    private void InitializeNodes()
    {
      this.BeginUpdate();

      if (this.theme != null)
      {
        // Values is used only when the flag is set and Values is non-null; otherwise the theme
        // itself is listed through the element overload.
        if (this.useThemeValues && this.theme.Values != null)
          CreateNodes(this.Nodes, this.theme.Values);
        else
          CreateNodes(this.Nodes, this.theme);
      }

      // Expanding everything makes every property visible without manual navigation.
      this.ExpandAll();

      this.EndUpdate();
    }

    protected override void OnDrawNode(DrawTreeNodeEventArgs e)
    {
      ((CustomTreeNodeBase)e.Node).DrawText(e.Graphics);

      base.OnDrawNode(e);
    }

    /// <summary>
    /// The sender check ignores changes from an editor that is not currently shown. When the check
    /// passes, SetEditControl chose this editor because of the selected node's type, so the cast to
    /// ColorTreeNode holds. The same reasoning applies to the four handlers below.
    /// </summary>
    private void colorEditor_ColorChanged(ColorEditor sender, Color color)
    {
      if (sender == this.editControl)
      {
        var node = (ColorTreeNode)this.SelectedNode;
        node.Value = color;
      }
    }

    private void gradientEditor_GradientChanged(Editors.GradientEditor sender, Gradient gradient)
    {
      if (sender == this.editControl)
      {
        var node = (GradientTreeNode)this.SelectedNode;
        node.Value = gradient;
      }
    }

    private void intEditor_IntChanged(IntEditor sender, int value)
    {
      if (sender == this.editControl)
      {
        var node = (IntTreeNode)this.SelectedNode;
        node.Value = value;
      }
    }

    private void boolEditor_BoolChanged(BoolEditor sender, bool value)
    {
      if (sender == this.editControl)
      {
        var node = (BoolTreeNode)this.SelectedNode;
        node.Value = value;
      }
    }

    private void fontEditor_FontInfoChanged(FontControl sender, FontInfo value)
    {
      if (sender == this.editControl)
      {
        var node = (FontInfoTreeNode)this.SelectedNode;
        node.Value = value;
      }
    }

    /// <summary>
    /// Writes the editor's final value back to the node being left, then clears the shown editor.
    /// Branch nodes match no case and only clear the editor.
    /// </summary>
    private void RemoveEditControl(CustomTreeNodeBase node)
    {
      if (node is ColorTreeNode)
        ((ColorTreeNode)node).Value = this.colorEditor.Color;
      else if (node is GradientTreeNode)
        ((GradientTreeNode)node).Value = this.gradientEditor.Gradient;
      else if (node is IntTreeNode)
        ((IntTreeNode)node).Value = this.intEditor.Value;
      else if (node is BoolTreeNode)
        ((BoolTreeNode)node).Value = this.boolEditor.Value;
      else if (node is FontInfoTreeNode)
        ((FontInfoTreeNode)node).Value = this.fontEditor.FontInfo;

      this.EditControl = null;
    }

    /// <summary>
    /// This runs while SelectedNode is still the old node, which lets its edit be committed before
    /// selection moves.
    /// </summary>
    protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
    {
      var node = this.SelectedNode;
      if (node != null && node is CustomTreeNodeBase)
        this.RemoveEditControl((CustomTreeNodeBase)node);

      base.OnBeforeSelect(e);
    }

    /// <summary>
    /// Loads the node's value into the matching editor before publishing it. Because EditControl is
    /// still null at that point, any change event fired during loading fails the sender check and
    /// cannot write to a node. Branch nodes leave EditControl null.
    /// </summary>
    private void SetEditControl(CustomTreeNodeBase node)
    {
      if (node is ColorTreeNode)
      {
        this.colorEditor.Color = ((ColorTreeNode)node).Value;
        this.EditControl = this.colorEditor;
      }
      else if (node is GradientTreeNode)
      {
        this.gradientEditor.Gradient = ((GradientTreeNode)node).Value;
        this.EditControl = this.gradientEditor;
      }
      else if (node is IntTreeNode)
      {
        this.intEditor.Value = ((IntTreeNode)node).Value;
        this.EditControl = this.intEditor;
      }
      else if (node is BoolTreeNode)
      {
        this.boolEditor.Value = ((BoolTreeNode)node).Value;
        this.EditControl = this.boolEditor;
      }
      else if (node is FontInfoTreeNode)
      {
        this.fontEditor.FontInfo = ((FontInfoTreeNode)node).Value;
        this.EditControl = this.fontEditor;
      }
    }

    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      // Every node here is a CustomTreeNodeBase, so the cast holds.
      var node = (CustomTreeNodeBase)e.Node;

      this.SetEditControl(node);

      base.OnAfterSelect(e);
    }

    /// <summary>
    /// Emits one assignment line per leaf property, starting each root with "this.", such as
    /// "this.Panel.Color = Color.FromArgb(255, 128, 0);".
    /// </summary>
    internal string GetCode()
    {
      StringBuilder builder = new StringBuilder();

      foreach (CustomTreeNodeBase rootNode in this.Nodes)
        rootNode.CreateCode("this.", builder);

      return builder.ToString();
    }
  }
}
