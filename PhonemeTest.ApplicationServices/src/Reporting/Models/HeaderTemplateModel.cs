/*
 * Model for a report page header, holding the patient and the culture used to draw it; both are
 * set once in the constructor.
 */
using System.Globalization;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Reporting.Models
{
    public class HeaderTemplateModel : IHeaderTemplateModel
    {
        #region Properties
        public IPatient Patient { get; private set; }

        public CultureInfo Language { get; private set; }
        #endregion

        #region Init
        public HeaderTemplateModel(IPatient patient, CultureInfo language)
        {
            Language = language;
            Patient = patient;
        }
        #endregion
    }
}
