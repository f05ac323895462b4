/*
 * Serves the Noah current patient as this repository's only patient. The patient is built on first
 * use from the module server's current patient through the patient factory, then cached for the
 * repository's lifetime. Saving and deleting are refused.
 */
using System;
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class NoahPatientRepository : IPatientRepository
    {
        private readonly INoahModuleSever _moduleSever;
        private readonly IPatientFactory _patientFactory;
        private readonly Lazy<IPatient> _currentPatient;

        public NoahPatientRepository(INoahModuleSever moduleSever, IPatientFactory patientFactory)
        {
            _patientFactory = Guard.ArgumentNotNull(patientFactory, "patientFactory");
            _moduleSever = Guard.ArgumentNotNull(moduleSever, "moduleSever");
            _currentPatient = new Lazy<IPatient>(LoadCurrentPatient);
        }

        public IEnumerable<IPatient> FindAll()
        {
            // Always yields exactly one patient, even when the server has none.
            yield return _currentPatient.Value;
        }

        public IPatient Find(int patientId)
        {
            // Any id other than the cached patient's returns null. When the server has no current
            // patient, the cached one has Id 0, so Find(0) returns that blank patient.
            if (_currentPatient.Value.Id != patientId)
            {
                return null;
            }
            return _currentPatient.Value;
        }

        public void Save(IPatient patient)
        {
            throw new NotSupportedException("Saving a patient under Noah is not supported!");
        }

        public void Delete(IPatient patient)
        {
            throw new NotSupportedException("Deleting a patient under Noah is not supported!");
        }

        private IPatient LoadCurrentPatient()
        {
            IPatient patient = _patientFactory.CreateNew();
            INoahPatient noahNoahPatient = _moduleSever.CurrentPatient;
            if (noahNoahPatient == null)
            {
                // Without a Noah patient, the factory's new patient is returned with only Id set,
                // to 0.
                patient.Id = 0;
                return patient;
            }
            patient.Id = noahNoahPatient.Id;
            patient.CreationDate = noahNoahPatient.CreateDate;
            FillPersonalData(noahNoahPatient, patient.PersonalData);
            return patient;
        }

        private void FillPersonalData(INoahPatient noahNoahPatient, IPersonalData personalData)
        {
            personalData.CreationDate = noahNoahPatient.CreateDate;
            personalData.FirstName = noahNoahPatient.FirstName;
            personalData.LastName = noahNoahPatient.LastName;
            personalData.DateOfBirth = noahNoahPatient.BirthDate;
        }
    }
}
