/*
 * A patient record holding personal data and an observable collection of session envelopes, with
 * add, remove, validity and save operations.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface IPatient : ICloneable, INotifyPropertyChanged
    {
        ObservableCollection<ISessionEnvelope> SessionEnvelopes { get; }
        bool HasSessionEnvelopes { get; }
        
        event EventHandler<SessionEnvelopesChangedEventArgs> SessionEnvelopesChanged;

        /// <summary>
        /// Add and Remove are declared alongside the get-only collection as the interface's own way
        /// to change envelopes.
        /// </summary>
        void Add(ISessionEnvelope sessionEnvelope);
        void Remove(ISessionEnvelope sessionEnvelope);
        
        int Id { get; set; }
        DateTime CreationDate { get; set; }
        IPersonalData PersonalData { get; set; }
   
        bool IsValid { get; }
        
        void Save();
    }
}
