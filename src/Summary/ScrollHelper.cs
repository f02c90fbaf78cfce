/*
 * Makes a DevExpress scrollable panel move one page per mouse-wheel notch, whichever child control
 * is under the pointer. EnableScrollOnMouseWheel only hooks VisibleChanged. Each time visibility
 * changes, the panel takes focus and every descendant control, at any depth, is wired to one
 * shared wheel handler. That handler marks the event handled and sets the vertical scroll value
 * itself. DisableScrollOnMouseWheel removes the VisibleChanged hook and all child subscriptions.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace PELDEBEX.Client.Entity.Summary
{
    public class ScrollHelper
    {
        private readonly XtraScrollableControl _scrollableControl;

        public ScrollHelper(XtraScrollableControl scrollableControl)
        {
            this._scrollableControl = scrollableControl;
        }

        public void EnableScrollOnMouseWheel()
        {
            _scrollableControl.VisibleChanged += ScrollableControlVisibleChanged;
        }

        private  void ScrollableControlVisibleChanged(object _o, EventArgs _e)
        {
            _scrollableControl.Select();
            // Removing before adding keeps each control at one subscription when VisibleChanged
            // fires repeatedly, while controls added since the last change still get wired.
            UnsubscribeAll(_scrollableControl.Controls);
            SubscribeAll(_scrollableControl.Controls);
        }

        private void SubscribeAll(Control.ControlCollection _collection)
        {
            foreach (Control _control in _collection)
            {
                _control.MouseWheel += ScrollControlOnMouseWheel;
                SubscribeAll(_control.Controls);
            }
        }

        private void UnsubscribeAll(Control.ControlCollection _collection)
        {
            foreach (Control _control in _collection)
            {
                _control.MouseWheel -= ScrollControlOnMouseWheel;
                UnsubscribeAll(_control.Controls);
            }
        }

        private  void ScrollControlOnMouseWheel(object _o, MouseEventArgs _e)
        {
            DXMouseEventArgs.GetMouseArgs(_e).Handled = true;

            // The step is always LargeChange, a full page, whatever the size of the wheel delta.
            int _wheelDelta = _scrollableControl.VerticalScroll.Value;
            int _wheelRange = _scrollableControl.VerticalScroll.LargeChange;

            // A negative Delta means the wheel turned down. With Maximum 500, LargeChange 100 and
            // Value 350, the new value is min(450, 401) = 401.
            if (_e.Delta < 0)
            {
                // Clamps to the bottom, the last value that still shows a whole page.
                _scrollableControl.VerticalScroll.Value = Math.Min(_wheelDelta + _wheelRange, _scrollableControl.VerticalScroll.Maximum - _wheelRange + 1);
                return;
            }

            // With Value 30 and LargeChange 100, scrolling up lands on 0 instead of -70.
            if (_wheelDelta < _wheelRange)
            {
                _scrollableControl.VerticalScroll.Value = 0;
                return;
            }

            _scrollableControl.VerticalScroll.Value -= _wheelRange;
        }

        public void DisableScrollOnMouseWheel()
        {
            _scrollableControl.VisibleChanged -= ScrollableControlVisibleChanged;
            UnsubscribeAll(_scrollableControl.Controls);
        }
    }
}
