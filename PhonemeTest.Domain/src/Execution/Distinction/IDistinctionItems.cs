/*
 * A notifying wrapper around a list of distinction items, used for a sequence's training and test
 * blocks.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public interface IDistinctionItems : INotifyPropertyChanged
    {
        IList<IDistinctionItem> Items { get; }
    }
}
