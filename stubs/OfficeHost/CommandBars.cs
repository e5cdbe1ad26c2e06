// STAND-IN: the host's command bars behind the Microsoft.Office.Core interfaces (called members only).
// Each button the add-in adds is a real ToolStripButton on the host window that raises Click.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace OfficeHost
{
    public class HostCommandBars : CommandBars
    {
        private readonly List<HostCommandBar> bars = new List<HostCommandBar>();

        public HostCommandBars(params HostCommandBar[] bars)
        {
            this.bars.AddRange(bars);
        }

        public CommandBar this[object Index]
        {
            get
            {
                foreach (HostCommandBar bar in bars)
                {
                    // Only a bar's name matches, so a numeric index, which Office accepts as a
                    // position, always throws in this stub.
                    if (bar.Name.Equals(Index))
                    {
                        return bar;
                    }
                }
                throw new ArgumentException("No command bar " + Index);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return bars.GetEnumerator();
        }
    }

    public class HostCommandBar : CommandBar
    {
        public readonly string Name;
        public readonly ToolStrip Strip;
        private readonly HostControls controls;

        public HostCommandBar(string name, ToolStrip strip)
        {
            Name = name;
            Strip = strip;
            controls = new HostControls(this);
        }

        public CommandBarControls Controls
        {
            get { return controls; }
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            foreach (HostButton button in controls.Buttons)
            {
                // Id, Visible and Recursive are ignored, unlike Office, which also matches the
                // control ID.
                if ((Type is System.Reflection.Missing || (MsoControlType)Type == MsoControlType.msoControlButton) && (Tag is System.Reflection.Missing || button.Tag == (string)Tag))
                {
                    return button;
                }
            }
            return null;
        }
    }

    public class HostControls : CommandBarControls
    {
        public readonly List<HostButton> Buttons = new List<HostButton>();
        private readonly HostCommandBar bar;

        public HostControls(HostCommandBar bar)
        {
            this.bar = bar;
        }

        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            // Office can also add popups, edit boxes and combo boxes; this stub throws for any
            // type but a button.
            if (!(Type is MsoControlType) || (MsoControlType)Type != MsoControlType.msoControlButton)
            {
                throw new NotSupportedException("The Office stand-in makes buttons only");
            }
            HostButton button = new HostButton(this);
            Buttons.Add(button);
            bar.Strip.Items.Add(button.Item);
            return button;
        }

        public CommandBarControl this[object Index]
        {
            get { return Buttons[(int)Index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return Buttons.GetEnumerator();
        }

        internal void Remove(HostButton button)
        {
            Buttons.Remove(button);
            bar.Strip.Items.Remove(button.Item);
        }
    }

    public class HostButton : CommandBarButton
    {
        public readonly ToolStripButton Item = new ToolStripButton();
        private readonly HostControls owner;

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public HostButton(HostControls owner)
        {
            this.owner = owner;
            Item.Click += (s, e) =>
            {
                bool cancel = false;
                try
                {
                    if (Click != null)
                    {
                        Click(this, ref cancel);
                    }
                }
                catch (Exception ex)
                {
                    // COM would swallow what the add-in's handler throws
                    Console.WriteLine("add-in handler threw: " + ex);
                }
            };
        }

        public string Caption
        {
            get { return Item.Text; }
            set { Item.Text = value; }
        }

        public string OnAction { get; set; }

        public string Tag { get; set; }

        public bool Visible
        {
            get { return Item.Available; }
            set { Item.Available = value; }
        }

        public MsoButtonStyle Style
        {
            get { return Item.DisplayStyle == ToolStripItemDisplayStyle.Text ? MsoButtonStyle.msoButtonCaption : MsoButtonStyle.msoButtonAutomatic; }
            set { Item.DisplayStyle = value == MsoButtonStyle.msoButtonCaption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText; }
        }

        public void Delete(object Temporary)
        {
            owner.Remove(this);
        }

        public void PasteFace()
        {
            // Office pastes the clipboard image onto the button; this stub always throws.
            throw new NotSupportedException("The Office stand-in has no button faces");
        }
    }
}
