/*
 * Pairs an index with a LoopingSelector; the constructor sets both, and both stay writable through
 * public setters.
 */
using Microsoft.Phone.Controls.Primitives;
using System;

namespace BudgetBox.Mobile.UI.UserControls
{
    public class Tuple
    {
        public int Index { get; set; }
        public LoopingSelector LoopingSelector { get; set; }

        public Tuple(int index, LoopingSelector loopingSelector)
        {
            Index = index;
            LoopingSelector = loopingSelector;
        }
    }
}
