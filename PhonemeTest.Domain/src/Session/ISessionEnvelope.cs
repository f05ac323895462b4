/*
 * Wraps a session with its id, creation date, owning patient and linked fitting and audiogram
 * groups, and offers Save and FinalSave.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface ISessionEnvelope : IXmlSerializable, INotifyPropertyChanged
    {
        int Id { get; set; }
        DateTime CreationDate { get; set; }
        ISession Session { get; set; }
        IPatient Patient { get; }
        Fitting.IFittingGroup FittingGroup { get; set; }
        Audiogram.IAudiogramGroup AudiogramGroup { get; set; }

        /// <summary>
        /// These mirror ISessionRepository's Save and FinalSave, which additionally take a patient
        /// id.
        /// </summary>
        void Save();
        void FinalSave();
    }
}
