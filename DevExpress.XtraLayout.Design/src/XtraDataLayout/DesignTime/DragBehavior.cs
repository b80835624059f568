/*
 * Turns a left-button press on a DragWidgetGlyph into a layout drag operation once the pointer has
 * moved more than one pixel. OnMouseDown records the press point, OnMouseMove starts the drag on
 * the first move past that threshold, and later moves are forwarded to the drag-drop dispatcher as
 * plain MouseMove events. startDragging and mouseDownPoint are shared by all three handlers, so
 * they rely on the down, move, up order. OnMouseUp clears both for the next press.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Handlers;

namespace DevExpress.XtraDataLayout.DesignTime {
    public class DragBehavior : VisualizersBehavior
    {
        /// <summary>
        /// True only after the drag has been started in OnMouseMove, so later moves skip the
        /// start-up sequence.
        /// </summary>
        private bool startDragging;
        /// <summary>
        /// Press point in the same coordinates as mouseLoc, used both for the movement threshold
        /// and as the drag's MouseDown location.
        /// </summary>
        private Point mouseDownPoint = Point.Empty;
        public DragBehavior(DevExpress.XtraLayout.DesignTime.LayoutControlDesigner owner)
            : base(owner)
        {
        }
        public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
        {
            DevExpress.XtraLayout.DesignTime.DragWidgetGlyph glyph = g as DevExpress.XtraLayout.DesignTime.DragWidgetGlyph;
            if (glyph != null && button == MouseButtons.Left)
            {
                // Only arms the drag; nothing is sent to the layout control until the pointer
                // actually moves.
                mouseDownPoint = mouseLoc;
                startDragging = false;
                return true;
            }
            return base.OnMouseDown(g, button, mouseLoc);
        }
        public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
        {
            // Without a component there is nothing to dispatch to, so any half-started drag is
            // dropped and the base handles the move.
            if (owner == null || owner.Component == null)
            {
                startDragging = false;
                return base.OnMouseMove(g, button, mouseLoc);
            }

            if (button == MouseButtons.Left)
            {
                // This origin is subtracted from points below to express them relative to the
                // layout control before they are dispatched.
                var origin = ConvertToScreen(Point.Empty);

                if (startDragging)
                {
                    mouseLoc = new Point(mouseLoc.X - origin.X, mouseLoc.Y - origin.Y);

                    DevExpress.XtraLayout.Handlers.DragDropDispatcherFactory.Default.ProcessMouseEvent(((IDragDropDispatcherClient)owner.Component).ClientDescriptor,
                          new DevExpress.Utils.Controls.ProcessEventEventArgs(DevExpress.Utils.Controls.EventType.MouseMove, new MouseEventArgs(MouseButtons.Left, 0, mouseLoc.X, mouseLoc.Y, 0)));
                    return true;
                }

                // Threshold check: a press at (100,50) moving to (101,51) gives differences of 1
                // and does not start a drag, while (102,50) gives 2 and does.
                if (Math.Abs(mouseDownPoint.X - mouseLoc.X) > 1 || Math.Abs(mouseDownPoint.Y - mouseLoc.Y) > 1)
                {
                    mouseLoc = new Point(mouseLoc.X - origin.X, mouseLoc.Y - origin.Y);
                    var mouseDown = new Point(mouseDownPoint.X - origin.X, mouseDownPoint.Y - origin.Y);
                    // The first forwarded move is shifted by 10 pixels on each axis, so a pointer
                    // at (40,30) is sent as (50,40).
                    mouseLoc.Offset(10, 10);
                    owner.Component.Capture = true;
                    ((DevExpress.XtraLayout.ILayoutControl)owner.Component).ActiveHandler.ProcessMessage(DevExpress.Utils.Controls.EventType.MouseDown, new MouseEventArgs(MouseButtons.Left, 0, mouseDown.X, mouseDown.Y, 0));
                    owner.DoSelectionChanged();
                    owner.selectionTimer.Stop();
                    // Adorners stay disabled while the synthetic MouseDown and MouseMove are
                    // dispatched and are re-enabled straight afterwards.
                    foreach (Adorner item in BehaviorService.Adorners)
                    {
                        item.Enabled = false;
                    }

                    DevExpress.XtraLayout.Handlers.DragDropDispatcherFactory.Default.ProcessMouseEvent(((IDragDropDispatcherClient)owner.Component).ClientDescriptor,
                        new DevExpress.Utils.Controls.ProcessEventEventArgs(DevExpress.Utils.Controls.EventType.MouseDown, new MouseEventArgs(MouseButtons.Left, 0, mouseDown.X, mouseDown.Y, 0)));

                    DevExpress.XtraLayout.Handlers.DragDropDispatcherFactory.Default.ProcessMouseEvent(((IDragDropDispatcherClient)owner.Component).ClientDescriptor,
                        new DevExpress.Utils.Controls.ProcessEventEventArgs(DevExpress.Utils.Controls.EventType.MouseMove, new MouseEventArgs(MouseButtons.Left, 0, mouseLoc.X, mouseLoc.Y, 0)));

                    foreach (Adorner item in BehaviorService.Adorners)
                    {
                        item.Enabled = true;
                    }

                    startDragging = true;
                    return true;
                }
            }
            // Reached by moves with no left button or below the threshold. A move without the left
            // button ends any drag in progress.
            startDragging = false;
            return base.OnMouseMove(g, button, mouseLoc);
        }
        public override bool OnMouseUp(Glyph g, MouseButtons button)
        {
            // Always returns true, so the base behavior never receives the mouse-up, whichever
            // glyph it hit.
            mouseDownPoint = Point.Empty;
            startDragging = false;
            return true;
        }
    }
}
