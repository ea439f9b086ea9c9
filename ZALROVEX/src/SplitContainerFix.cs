/*
 * Holds back the second panel's minimum size until Size is first set, then applies it to the base
 * control.
 */
using System.Windows.Forms;

namespace ZALROVEX
{
    /// <summary>
    /// Splitter contianer
    /// </summary>
    class SplitContainerFix : SplitContainer
    {
        private int panel2MinSize;
        private bool isSized;

        public SplitContainerFix()
        {
            panel2MinSize = base.Panel2MinSize;
        }

        /// <summary>
        /// Indica le dimensioni minime del secondo pannello
        /// </summary>
        public new int Panel2MinSize
        {
            get
            {
                if (isSized) return base.Panel2MinSize;
                return panel2MinSize;
            }
            set
            {
                panel2MinSize = value;
                if (isSized) base.Panel2MinSize = panel2MinSize;
            }
        }

        public new System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // Size hides rather than overrides the base member, so only assignments made
                // through a SplitContainerFix reference reach this setter. On the first one, the
                // stored minimum is pushed to the base if it is nonzero; a zero leaves the base
                // default.
                base.Size = value;
                if (isSized == false)
                {
                    isSized = true;
                    if (panel2MinSize != 0) Panel2MinSize = panel2MinSize;
                }
            }
        }
    }
}
