/*
 * Supplies a two-level tree to the tree control. Patients form the roots and each patient's
 * session envelopes are its children. HasChildren reports false for anything that is not a
 * patient, so sessions are leaves and GetChildren is asked only for null or a patient.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.Controls;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Internal
{
    public class PatientModel : ITreeModel
    {
        private readonly IEnumerable<IPatient> _patients;

        public PatientModel(IEnumerable<IPatient> patient)
        {
            // The collection is held, not copied, so the roots reflect later changes to it.
            _patients = Guard.ArgumentNotNull(patient, "patient");
        }

        public IEnumerable GetChildren(object parent)
        {
            // If parent is null, return all root patients
            if (parent == null)
            {
                return _patients;
            }

            // If parent is a patient, return sessions
            var patient = (IPatient)parent;
            // Any non-null parent is cast to IPatient, so a parent of another type throws here.
            return patient.SessionEnvelopes;
        }

        public bool HasChildren(object parent)
        {
            if (parent is IPatient)
            {
                var patient = (IPatient)parent;
                return patient.SessionEnvelopes.Any();
            }
            return false;
        }
    }
}
