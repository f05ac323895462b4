using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.Domain
{
    /// <summary>
	/// Provides the realm where patients and sessions defined.
	/// </summary>
    public sealed class PhonemeTestRealm : IPhonemeTestRealm
	{
	    /// <summary>
	    /// Filled lazily from the repository on first use and then kept as the in-memory view; Add
	    /// and Remove keep it in step with the repository.
	    /// </summary>
	    private HashSet<IPatient> _patients;
	    private readonly IPatientRepository _repository;
        private readonly ISessionRepository _sessionRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhonemeTestRealm" /> class.
        /// </summary>
        /// <param name="repository">The repository (guaranteed to be not null).</param>
        /// <param name="sessionRepository">The session repository (guaranteed to be not null).</param>
        public PhonemeTestRealm(IPatientRepository repository, ISessionRepository sessionRepository)
        {
            Guard.ArgumentNotNull(repository, "repository");
            Guard.ArgumentNotNull(sessionRepository, "sessionRepository");

            _repository = repository;
            _sessionRepository = sessionRepository;
        }

	    /// <summary>
	    /// Gets the patients.
	    /// </summary>
	    [NotNull]
	    public IEnumerable<IPatient> Patients
	    {
	        get
	        {
	            if (_patients == null)
	            {
                    // The repository is read at most once per realm instance; later repository
                    // changes made elsewhere are not picked up.
                    var patients = _repository.FindAll();
                    _patients = new HashSet<IPatient>(patients);
	            }

	            // A copy is returned so callers cannot change the cached set, and enumerating it
	            // stays valid while patients are added or removed.
	            return (new List<IPatient>(_patients));
	        }
	    }

	    /// <summary>
		/// Adds a patient.
		/// </summary>
		/// <param name="patient">The patient (guaranteed to be not null).</param>
	    public void Add([NotNull] IPatient patient)
	    {
            Guard.ArgumentNotNull(patient, "patient");
            EnsurePatientsLoaded();
            // Duplicates are decided by the patient's equality, as the hash set uses it, not by
            // comparing ids.
            if (_patients.Contains(patient))
            {
                throw new ArgumentException(Format.Invariant("The given patient with id {0} has already been added.", patient.Id), "patient");
            }

            // The patient is saved before it joins the set, so a failing save leaves the list
            // unchanged; a failure while saving sessions afterwards leaves the patient in both.
            _repository.Save(patient);
	        _patients.Add(patient);
            foreach (ISessionEnvelope session in patient.SessionEnvelopes)
            {
                // Sessions are stored under the patient's id, which is why they are saved only
                // after the patient itself.
                _sessionRepository.Save(session, patient.Id);
            }

            OnPatientsChanged(new PatientsChangedEventArgs(new[] { patient }, Enumerable.Empty<IPatient>()));
	    }

        /// <summary>
        /// Removes a patient.
        /// </summary>
        /// <param name="patient">The patient (guaranteed to be not null).</param>
        public void Remove([NotNull] IPatient patient)
        {
            Guard.ArgumentNotNull(patient, "patient");
            EnsurePatientsLoaded();
            if (!_patients.Contains(patient))
            {
                throw new ArgumentException(Format.Invariant("The given patient with id {0} cannot be removed as it is not part of the list.", patient.Id), "patient");
            }

            // Only the patient is deleted here; its sessions are not passed to the session
            // repository.
            _repository.Delete(patient);
            _patients.Remove(patient);

            OnPatientsChanged(new PatientsChangedEventArgs(Enumerable.Empty<IPatient>(), new[] { patient }));
        }

        /// <summary>
        /// Same lazy load as the Patients getter, so Add and Remove work before anyone has read
        /// Patients.
        /// </summary>
        private void EnsurePatientsLoaded()
        {
            if (_patients == null)
            {
                _patients = new HashSet<IPatient>(_repository.FindAll());
            }
        }

	    private void OnPatientsChanged(PatientsChangedEventArgs eventArgs)
	    {
            PatientsChanged.Notify(this, eventArgs);
	    }

	    /// <summary>
	    /// Raised when patients were added or deleted.
	    /// </summary>
	    public event EventHandler<PatientsChangedEventArgs> PatientsChanged;
	}
}
