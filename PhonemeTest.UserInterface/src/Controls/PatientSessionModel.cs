/*
 * Supplies a two-level tree: a null parent yields the patient list, a patient yields its session
 * envelopes, and anything else yields null. Only patients report children, and only when
 * HasSessionEnvelopes is true, so envelopes are always leaves. A tree whose root node has a null
 * Tag therefore gets the patients as its top level.
 */
#region Imports

using System.Collections;
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;
#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// A model used to traverse a patient session tree.
    /// </summary>
    public class PatientSessionModel : ITreeModel
    {
        private readonly IEnumerable _patients;
        public PatientSessionModel(IEnumerable<IPatient> patients)
        {
            Guard.ArgumentNotNull(patients, "patients");
            _patients = patients;
        }
        #region ITreeModel Members
        public IEnumerable GetChildren(object parent)
        {
            if (parent == null)
            {
                return _patients;
            }

            var patient = parent as IPatient;
            if (patient != null)
            {
                return patient.SessionEnvelopes;   
            }

            return null;
        }
        public bool HasChildren(object parent)
        {
            var patient = parent as IPatient;
            return patient != null && patient.HasSessionEnvelopes;
        }
        #endregion
    }
}
