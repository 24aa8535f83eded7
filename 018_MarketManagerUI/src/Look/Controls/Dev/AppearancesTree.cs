/*
 * Shows the values of an EditableAppearances object as a tree: one colored node per value, each
 * with plain child nodes naming its properties and their targets. Setting Appearances to a
 * different object rebuilds all nodes, and the color nodes write edits straight back into the
 * value objects they wrap. AcceptChanges then hands the edited state to appearances.Accept().
 */
using System;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls.Dev
{
    class AppearancesTree : TreeView
    {
        private EditableAppearances appearances;
        public EditableAppearances Appearances
        {
            get { return appearances; }
            set
            {
                // Assigning the same reference again does nothing, so the tree is not rebuilt and
                // no node state is lost.
                if (value != appearances)
                {
                    appearances = value;
                    this.InitializeNodes();
                }
            }
        }
             
        /// <summary>
        /// Maps each value type to its node class; any other ValueBase subtype throws
        /// NotSupportedException.
        /// </summary>
        private static NodeBase CreateValueNode(EditableAppearances.ValueBase value)
        {
            if (value is EditableAppearances.ColorCoupleValue)
                return new ColorCoupleNode((EditableAppearances.ColorCoupleValue)value);
            else
            if (value is EditableAppearances.ColorValue)
                return new ColorNode((EditableAppearances.ColorValue)value);
            else
                throw new NotSupportedException("Invalid value type '" + value.GetType().Name + "' in CreateNode.");
        }

        private EditableAppearances.Values values = null;

        /// <summary>
        /// Clears first, so setting Appearances to null leaves an empty tree; layout is suspended
        /// while nodes are added.
        /// </summary>
        private void InitializeNodes()
        {
            this.SuspendLayout();
            this.Nodes.Clear();

            if (appearances != null)
            {
                // Keeps the fetched values so the collection the nodes wrap stays referenced by
                // the tree.
                this.values = appearances.GetValuesFromInstance();

                foreach (EditableAppearances.ValueBase value in values)
                {
                    NodeBase valueNode = CreateValueNode(value);
                    this.Nodes.Add(valueNode);

                    foreach (EditableAppearances.Property property in value.GetAllProperties())
                        valueNode.Nodes.Add(new TreeNode(property.Name + " (" + property.Target.ToString() + ")"));
                }
            }

            this.ResumeLayout();
        }

        public void AcceptChanges()
        {
            appearances.Accept();
        }

        internal abstract class NodeBase : TreeNode
        {
            protected NodeBase()
            {
            }
        }

        internal class ColorNode : NodeBaseGeneric<EditableAppearances.ColorValue>
        {
            public ColorNode(EditableAppearances.ColorValue value)
                : base(value)
            {
            }

            protected override void Initialize()
            {
                BackColor = value.Color;
                // Picks readable text by HSL lightness: navy (0,0,128) has about 0.25, so it gets
                // white text, while white (1.0) gets black.
                ForeColor = (BackColor.GetBrightness() > 0.5f) ? System.Drawing.Color.Black : System.Drawing.Color.White;                
            }

            public void SetBackColor(System.Drawing.Color color)
            {
                BackColor = color;
                // Updates both the node's display and the wrapped value, so the edit survives a
                // rebuild from the same value.
                value.Color = color;
            }
        }

        internal class ColorCoupleNode : NodeBaseGeneric<EditableAppearances.ColorCoupleValue>
        {
            public ColorCoupleNode(EditableAppearances.ColorCoupleValue value)
                : base(value)
            {
            }

            protected override void Initialize()
            {
                BackColor = value.Color0;
                // Color0 is shown as background and Color1 as text; the two setters below keep
                // each in step with the value.
                ForeColor = value.Color1;
            }

            public void SetBackColor(System.Drawing.Color color)
            {
                BackColor = color;
                value.Color0 = color;
            }

            public void SetForeColor(System.Drawing.Color color)
            {
                ForeColor = color;
                value.Color1 = color;
            }
        }

        internal abstract class NodeBaseGeneric<T> : NodeBase
            where T : EditableAppearances.ValueBase
        {
            protected readonly T value;

            protected abstract void Initialize();

            public NodeBaseGeneric(T value)
            {
                // Checked before Initialize runs, since every override reads value.
                if (value == null)
                    throw new ArgumentNullException("value");

                this.value = value;

                Text = this.value.Name;

                // Called from the base constructor, so overrides run before the derived
                // constructor body and must rely only on value.
                Initialize();
            }
        }
    }
}
