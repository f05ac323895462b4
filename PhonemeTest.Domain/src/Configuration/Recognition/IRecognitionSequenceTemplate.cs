/*
 * Keeps intro and main logatome entries in two observable collections and offers lookups of either
 * set by PhonemeType.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    public interface IRecognitionSequenceTemplate : IXmlSerializable, ICloneable
    {
        /// <summary>
        /// The interface declares no property notifications, so observers rely on these
        /// collections' CollectionChanged events.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<IRecognitionLogatomeInfo> IntroLogatomes { get; }
        System.Collections.ObjectModel.ObservableCollection<IRecognitionLogatomeInfo> Logatomes { get; }

        List<IRecognitionLogatomeInfo> GetItems(PhonemeType phonemeType);
        List<IRecognitionLogatomeInfo> GetIntroItems(PhonemeType phonemeType);
    }
}
